/*
 * Stores which kind of container this object is, as a serialized enum value with a read/write
 * property, so other code can ask for it through the IAttributeElement attribute system.
 */
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Object.GuoFenHe {
    /// <summary>
    /// 果酚盒容器类型
    /// </summary>
    public class Attribute_Container_ObjectType : MonoBehaviour, IAttributeElement {
        public enum ContainerTypeEnum {
            /// <summary>
            /// Being the first member, None is what the field holds when it was never set in the
            /// inspector.
            /// </summary>
            None,
            JiPaiToGuoFen, //鸡排腌制点到果粉盒的容器
            JiLiuToGuoFen, //鸡柳腌制点到果粉盒的容器
            JiPai_GuoFen, //鸡排果粉盒
            JiLiu_GuoFen, //鸡柳果粉盒
        }
        [SerializeField]
        private ContainerTypeEnum containerType;

        public ContainerTypeEnum ContainerType {
            get {
                return containerType;
            }
            set {
                containerType = value;
            }
        }
    }
}
