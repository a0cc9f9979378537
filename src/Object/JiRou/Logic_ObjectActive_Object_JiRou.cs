/*
 * Resets an object's attributes when ObjectGetFree is called: it sets its own type back to JiRou,
 * clears its container parent and sets that parent's type to None. ObjectActive does nothing.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_ObjectActive_Object_JiRou : MonoBehaviour, ILogicElement, IObjectActiveCom
    {
        #region 属性
        [Header("属性")]
        [SerializeField] MonoBehaviour attribute_ObjectTypeMono;
        [SerializeField] MonoBehaviour attribute_ContainerParentMono;
        [SerializeField] MonoBehaviour attribute_ContainerParent_ObjectTypeMono;
        IAttribute_ObjectType attribute_ObjectType;
        IAttribute_GameObject attribute_ContainerParent;
        IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        #endregion

        #region 公有
        #endregion

        #region 私有
        #endregion

        #region 事件
        #endregion

        private void Awake()
        {
            // ObjectGetFree writes through these casts without checks, so each serialized field
            // must hold a component implementing the matching attribute interface.
            attribute_ObjectType = attribute_ObjectTypeMono as IAttribute_ObjectType;
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
        }

        #region IObjectActiveCom继承
        public void ObjectActive()
        {

        }

        public void ObjectGetFree()
        {
            attribute_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.JiRou;
            attribute_ContainerParent.Value = null;
            // The parent type is reset together with the parent reference, so no stale container
            // type outlives the cleared link.
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
        }
        #endregion
    }
}
