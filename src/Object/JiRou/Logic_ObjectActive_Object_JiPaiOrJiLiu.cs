/*
 * Resets a pooled object when it is freed. ObjectGetFree clears the container parent, sets the
 * parent type to None, moves the body back to the local origin and re-enables the collider's
 * GameObject. Unlike the GuoFen reset above, it holds no progress attribute and resets none.
 * ObjectActive does nothing.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 激拍->激浏
    /// </summary>
    public class Logic_ObjectActive_Object_JiPaiOrJiLiu : MonoBehaviour, ILogicElement, IObjectActiveCom
    {
        #region SerializeField
        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_ContainerParentMono;
        [SerializeField]
        private MonoBehaviour attribute_ContainerParent_ObjectTypeMono;

        [SerializeField]
        private Transform bodyTransform;
        [SerializeField]
        private Collider2D colliderCom;
        #endregion

        #region 组件和属性
        private IAttribute_GameObject attribute_ContainerParent;
        private IAttribute_ObjectType attribute_ContainerParent_ObjectType;
        #endregion
        private void Awake()
        {
            //属性
            attribute_ContainerParent = attribute_ContainerParentMono as IAttribute_GameObject;
            attribute_ContainerParent_ObjectType = attribute_ContainerParent_ObjectTypeMono as IAttribute_ObjectType;
        }

        public void ObjectActive()
        {

        }

        public void ObjectGetFree()
        {
            // The holder is cleared first, then its type, so both read as empty together. The body
            // is then put back at the origin and made clickable again.
            attribute_ContainerParent.Value = null;
            attribute_ContainerParent_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
            bodyTransform.localPosition = Vector3.zero;
            colliderCom.gameObject.SetActive(true);
        }
    }
}
