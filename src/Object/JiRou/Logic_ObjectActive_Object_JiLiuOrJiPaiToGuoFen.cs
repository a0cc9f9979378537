/*
 * Returns a pooled object to its starting state when it is freed. ObjectGetFree moves the body
 * back to the local origin and re-enables the collider's GameObject. It also clears the container
 * parent, sets the parent type to None and resets the interaction progress to 0. ObjectActive does
 * nothing, so no visual state is rebuilt on activation.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 激浏->裹粉 或 激拍->裹粉
    /// </summary>
    public class Logic_ObjectActive_Object_JiLiuOrJiPaiToGuoFen : MonoBehaviour, ILogicElement, IObjectActiveCom
    {
        #region SerializeField
        [Header("组件")]
        [SerializeField]
        private Transform bodyTransform;
        [SerializeField]
        private Collider2D colliderCom;

        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField]
        private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        [SerializeField]
        private MonoBehaviour attribute_InteractionProgressMono;
        #endregion

        #region 组件和属性
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        private IAttribute_Float attribute_InteractionProgress;
        #endregion
        private void Awake()
        {
            //属性
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
            attribute_InteractionProgress = attribute_InteractionProgressMono as IAttribute_Float;
        }

        public void ObjectActive()
        {

        }

        /// <summary>
        /// Resets everything that interaction sets on this object. After this runs, the object has
        /// no holder, no holder type and no progress.
        /// </summary>
        public void ObjectGetFree()
        {
            bodyTransform.localPosition = Vector3.zero;
            // The collider sits on its own GameObject, so the object becomes hittable by
            // re-activating that GameObject rather than by enabling the component.
            colliderCom.gameObject.SetActive(true);
            attribute_ContainerParent.Value = null;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
            // Progress goes back to 0, so the next use starts from an unprocessed state. A check
            // such as "progress >= 1" would otherwise keep refusing the object.
            attribute_InteractionProgress.Value = 0f;
        }
    }
}
