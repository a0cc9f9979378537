/*
 * Tracks the processing progress of an object held by a tool of type RouChui or DaoZi, and removes
 * the object once the progress reaches 1. GainInteraction and LostInteraction set and clear the
 * container parent and its CaiBan type. Each InteractionIng call adds the tool's
 * "Attribute_InteractionSpeed" value to the progress and caps the result at 1. At exactly 1, the
 * object tells the parent's interaction logic that it has lost mainObject and then recycles
 * itself. CanInteraction refuses further interaction once the progress reaches 1.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 蔡板->肉丝
    /// </summary>
    public class Logic_Interaction_Object_JiRouToJiLiu : MonoBehaviour, ILogic_Interaction, ILogicElement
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
        [SerializeField]
        private MonoBehaviour attribute_InteractionProgressMono;

        [Header("逻辑")]
        [SerializeField]
        private MonoBehaviour logic_RendererOutlineMono;
        #endregion

        #region 组件和属性
        private IObjectRecycleCom objectRecycleCom;
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        /// <summary>
        /// Progress value, kept between 0 and 1 by InteractionIng. The value 1 means finished.
        /// </summary>
        private IAttribute_Float attribute_InteractionProgress;
        private ILogic_RendererOutline logic_RendererOutline;
        #endregion
        private void Awake()
        {
            //组件
            objectRecycleCom = objectRecycleMono as IObjectRecycleCom;

            //属性
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;

            //逻辑
            logic_RendererOutline = logic_RendererOutlineMono as ILogic_RendererOutline;
        }
        public bool CanInteraction(GameObject _obj)
        {
            if (_obj == null)
            {
                return false;
            }
            IAttribute_ObjectType attribute = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>();
            switch (attribute.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.RouChui:
                    // Refuses an interaction once processing is complete, so a finished object
                    // cannot be worked on again before it is recycled. The DaoZi case below
                    // applies the same rule.
                    if (attribute_InteractionProgress.Value >= 1)
                    {
                        return false;
                    }
                    return true;
                case IAttribute_ObjectType.ObjectTypeEnum.DaoZi:
                    if (attribute_InteractionProgress.Value >= 1)
                    {
                        return false;
                    }
                    return true;
                default: return false;
            }
        }
        public void GainInteraction(GameObject _obj)
        {
            attribute_ContainerParent.Value = _obj;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.CaiBan;
        }

        public void LostInteraction(GameObject _obj)
        {
            attribute_ContainerParent.Value = null;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
        }

        public void InteractionIng(GameObject _obj)
        {
            // _obj must expose a float attribute with exactly this name. The amount added on each
            // call is whatever value that attribute holds, so a speed of 0 never completes the
            // object.
            IAttribute_Float interactionSpeed = _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_Float>("Attribute_InteractionSpeed");
            attribute_InteractionProgress.Value += interactionSpeed.Value;
            // Clamp before the equality test. For example, progress 0.9 plus speed 0.25 gives
            // 1.15, which is set to exactly 1f, so the exact comparison below still matches.
            if (attribute_InteractionProgress.Value > 1f)
            {
                attribute_InteractionProgress.Value = 1f;
            }
            if (attribute_InteractionProgress.Value == 1)
            {
                // Requires GainInteraction to have set the container parent, and requires that
                // parent to have a LogicCom with an ILogic_Interaction; otherwise this line
                // throws. The parent is notified while the field still references it, and only
                // then is the object recycled.
                attribute_ContainerParent.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                objectRecycleCom.Recycle();
            }
        }

        public void EndInteraction(GameObject _obj)
        {

        }

        public void InInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.InteractionColor);
        }

        public void OutInteraction(GameObject _obj)
        {
            logic_RendererOutline.SetOutlineColor(ILogic_RendererOutline.DefaultColor);
        }
    }
}
