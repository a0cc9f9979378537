/*
 * Clears an object's container link and progress when ObjectGetFree is called. The container
 * parent becomes null, its type becomes None and the interaction progress goes back to 0, while
 * the object's own type is left unchanged. ObjectActive does nothing.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_ObjectActive_Object_JiRouToJiLiuOrJiPai : MonoBehaviour, ILogicElement, IObjectActiveCom
    {
        #region 属性
        [Header("属性")]
        [SerializeField] MonoBehaviour attribute_ContainerParentMono;
        [SerializeField] MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        [SerializeField] MonoBehaviour attribute_InteractionProgressMono;

        IAttribute_GameObject attribute_ContainerParent;
        IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        IAttribute_Float attribute_InteractionProgress;
        #endregion

        #region 公有
        #endregion

        #region 私有
        #endregion

        #region 事件
        #endregion

        private void Awake()
        {
            // ObjectGetFree writes through these casts directly, so each inspector field must
            // reference a component that implements the matching attribute interface.
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;
        }

        #region IObjectActiveCom继承
        public void ObjectActive()
        {

        }

        public void ObjectGetFree()
        {
            attribute_ContainerParent.Value = null;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
            // Progress restarts at 0, so any later interaction builds it up again from scratch.
            attribute_InteractionProgress.Value = 0f;
        }
        #endregion
    }
}
