/*
 * Decides whether an object dropped on the pan is accepted, and passes accepted objects to the
 * container logic. CanInteraction refuses null, refuses when every slot is occupied, and accepts
 * only four object types. GainInteraction forwards to ContainerChild, and hover calls colour the
 * outline by the same check.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using UnityEngine;
using UnityEngine.Serialization;

namespace MelriRo.Object.ShuaJiangPan
{
    public class Logic_Interaction_Object_ShuaJiangPan : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerParentMono;
        
        [Header("逻辑")]
        [SerializeField] private Logic_Container_Object_ShuaJiangPan logic_ContainerMono;
        [SerializeField] private MonoBehaviour logic_RendererOutlineMono;
        
        [Header("私有")]
        [SerializeField] private LayerMask gameLayerMask;
        
        
        private IAttribute_GameObjects attribute_ContainerParent;
        private ILogic_RendererOutline logic_RendererOutline;

        #region  获取属性
        private void Awake()
        {
            attribute_ContainerParent =  attribute_ContainerParentMono as IAttribute_GameObjects;
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
        }
        #endregion

        #region 逻辑
        public bool CanInteraction(GameObject _obj)
        {
            if(_obj == null)
            {
                return false;
            }

            // The pan is full when the number of occupied slots reaches the slot count. With 3
            // slots all holding a child, the drop is refused.
            if (logic_ContainerMono.GetContainerCount() >= attribute_ContainerParent.Value.Length)
            {
                return false;
            }
            
            // Requires the object to have an AttributeCom with an object type attribute. Any type
            // other than the four cases below is refused.
            var _attribute = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>();
            switch (_attribute.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha:
                    return true;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha:
                    return true;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Perfect:
                    return true;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Perfect:
                    return true;
            }

            return false;
        }

        public void InteractionIng(GameObject _obj)
        {}

        public void EndInteraction(GameObject _obj)
        {}

        public void GainInteraction(GameObject _obj)
        {
            // Placement happens entirely in ContainerChild, which returns without placing anything
            // when no slot is empty.
            logic_ContainerMono.ContainerChild(_obj);
        }
        public void LostInteraction(GameObject _obj)
        {}

        /// <summary>
        /// The outline shows the interaction colour when CanInteraction accepts the object,
        /// otherwise the non-interaction colour.
        /// </summary>
        public void InInteraction(GameObject _obj)
        {
            if (CanInteraction(_obj))
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.InteractionColor);
            }
            else
            {
                logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.UnInteractionColor);
            }
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
        #endregion
    }
}
