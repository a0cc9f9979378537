/*
 * Holds the serialized container state of a board object, which Logic_Container_Object_CaiBan
 * writes each time an item is placed or cleared.
 */
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Object.CaiBan
{
    public class Attribute_ContainerType : MonoBehaviour, IAttributeElement
    {
        //枚举
        public enum ContainerTypeEnum
        {
            /// <summary>
            /// None and WaitContainer are both set while the board holds no object.
            /// </summary>
            None,
            WaitContainer,
            JiRou,
            ToJiPai,
            ToJiLiu,
            JiPai,
            JiLiu
        }

        //指定容器类型
        [SerializeField] private ContainerTypeEnum containerType;

        /// <summary>
        /// 属性
        /// </summary>
        public ContainerTypeEnum ContainerType { get => containerType; set => containerType = value; }
    }
}
