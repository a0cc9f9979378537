/*
 * Lets the stand accept finished items. CanInteraction allows an interaction while fewer than
 * three boxes are full, and GainInteraction hands a JiLiu_ShuaJiang or JiPai_ShuaJiang object to
 * Logic_Container_Object_ChenLieZhuo for packaging. The remaining interaction callbacks do
 * nothing.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.ChenLieZhuo
{
    public class Logic_Interaction_Object_ChenLieZhuo : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        /// <summary>
        /// 组件
        /// </summary>
        [Header("组件")]
        [SerializeField] private GameObject mainObject;

        /// <summary>
        /// 逻辑
        /// </summary>
        [Header("逻辑")]
        [SerializeField] private Logic_Container_Object_ChenLieZhuo logic_ContainerMono;

        /// <summary>
        /// 属性
        /// </summary>
        private IAttribute_GameObjects attribute_ContainerBoxs;

        private void Awake()
        {
        }

        public bool CanInteraction(GameObject _obj)
        {
            // Example: two full boxes give 2, which is below 3, so the stand accepts; with three
            // full boxes it refuses.
            if (logic_ContainerMono.GetContainerCount() < 3)
            {
                return true;
            }
            return false;
        }

        public void InteractionIng(GameObject _obj)
        {

        }

        public void GainInteraction(GameObject _obj)
        {
            AttributeCom attributeCom = _obj.GetComponent<AttributeCom>();
            IAttribute_ObjectType objectTypeAtt = attributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");

            // Objects of any other type fall to default and are ignored, so no packaged item is
            // made.
            switch (objectTypeAtt.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_ShuaJiang:
                    logic_ContainerMono.Container_JiLiu_DaiZi(_obj);
                    break;

                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_ShuaJiang:
                    logic_ContainerMono.Container_JiPai_DaiZi(_obj);
                    break;

                default:
                    break;
            }

        }

        public void LostInteraction(GameObject _obj)
        {

        }

        public void InInteraction(GameObject _obj)
        {

        }

        public void OutInteraction(GameObject _obj)
        {

        }
    }
}
