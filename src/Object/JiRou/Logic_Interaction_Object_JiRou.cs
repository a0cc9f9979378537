/*
 * Lets this object accept an interaction only from an object whose type attribute is RouChui or
 * DaoZi. While an interaction is held, it records the other object as its container parent and
 * marks that parent's type as CaiBan. Losing the interaction clears both values. Entering and
 * leaving an interaction switch the outline between its interaction and default colours. Per-frame
 * and end notifications do nothing here, so this object never finishes or recycles itself through
 * interaction.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 蔡板->肉
    /// </summary>
    public class Logic_Interaction_Object_JiRou : MonoBehaviour, ILogic_Interaction, ILogicElement
    {
        #region SerializeField
        [Header("组件")]
        [SerializeField]
        private GameObject mainObject;
        [SerializeField]
        private MonoBehaviour objectRecycleMono;

        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField]
        private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        #endregion

        #region 组件和属性
        private IObjectRecycleCom objectRecycleCom;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private ILogic_RendererOutline logic_RendererOutline;
        #endregion
        /// <summary>
        /// Casts the inspector references to the interfaces the rest of the class calls. A
        /// component that does not implement the interface becomes null here, and the first call
        /// through it throws.
        /// </summary>
        private void Awake()
        {
            //组件
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;

            //属性
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;

            //逻辑
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
        }
        public bool CanInteraction(GameObject _obj)
        {
            if (_obj == null)
            {
                return false;
            }
            // Requires _obj to carry an AttributeCom that supplies an IAttribute_ObjectType.
            // Without an AttributeCom, GetComponent returns null and the chained call throws.
            IAttribute_ObjectType attribute = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>();
            switch (attribute.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.RouChui:
                    return true;
                case IAttribute_ObjectType.ObjectTypeEnum.DaoZi:
                    return true;
                // Any other type, including None, is refused.
                default: return false;
            }
        }

        public void GainInteraction(GameObject _obj)
        {
            // The parent type is set to CaiBan whatever _obj's own type is. LostInteraction puts
            // back null and None, so the two fields always change together.
            attribute_ContainerParent.Value = _obj;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.CaiBan;
        }

        /// <summary>
        /// No per-frame work. Holding a tool on this object never advances any progress.
        /// </summary>
        public void InteractionIng(GameObject _obj)
        {

        }

        public void EndInteraction(GameObject _obj)
        {

        }

        public void LostInteraction(GameObject _obj)
        {
            attribute_ContainerParent.Value = null;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
        }

        public void InInteraction(GameObject _obj)
        {
            // Highlight shown while another object hovers over or targets this one.
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.InteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
