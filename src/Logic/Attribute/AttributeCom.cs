/*
 * Collects the attribute components found on the direct children of attributeParent and lets other
 * code fetch them by type or by name. Awake fills the list once through RefreshAttribute. Both
 * getters then scan it in child order and return the first match, or null when nothing fits. Names
 * come from each element's AttributeElementName, which the attribute classes here return as their
 * GameObject's name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MelriRo.Logic.Attribute
{
    /// <summary>
    /// 属性组件
    /// </summary>
    public class AttributeCom: MonoBehaviour
    {
        [SerializeField] private GameObject attributeParent;
        private bool isInit = false;

        private void Awake()
        {
            RefreshAttribute();
        }

        /// <summary>
        /// 属性组件类
        /// 保存属性元素
        /// </summary>
        private List<IAttributeElement> _attributes = new List<IAttributeElement>();
        /// <summary>
        /// 获取属性元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetAttribute<T>() where T : class, IAttributeElement
        {
            foreach (var attribute in _attributes)
            {
                // 通过“as”强转
                if (attribute is T result)
                    return result;
            }
            return null;
        }
        /// <summary>
        /// 通过"属性名（唯一）"获得属性元素
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="_attributeElementName"></param>
        /// <returns></returns>
        public T GetAttribute<T>(string _attributeElementName)
            where T : class
        {
            // A name match is cast straight to T, so asking for a type the named element does not
            // have throws InvalidCastException instead of returning null.
            foreach (var attribute in _attributes)
            {
                // 判断“IAttributeElementName”在该属性身上，同时判断名字对应
                if (attribute is IAttributeElementName getName && getName.AttributeElementName == _attributeElementName)
                    return (T)attribute;
            }
            return null;
        }

        /// <summary>
        /// 添加前需要清除自身上“IAttributeElement”集合
        /// </summary>
        public void RefreshAttribute()
        {
            // Clearing first lets RefreshAttribute run again after the children change without
            // duplicating entries.
            _attributes.Clear();
            // 将自己下面挂载的Attribute获取，并添加到_attributes
            for (int i = 0; i < attributeParent.transform.childCount; i++)
            {
                // Only direct children are read, and only the first IAttributeElement component on
                // each; grandchildren are not searched.
                var attributeElement = attributeParent.transform.GetChild(i).GetComponent<IAttributeElement>();
                if (attributeElement != null)
                {
                    _attributes.Add(attributeElement);
                }
            }
        }
    }
}
