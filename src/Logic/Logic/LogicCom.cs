/*
 * Collects the ILogicElement components on the direct children of logicParent and lets callers
 * fetch one by type or by element name. The list is filled in Awake and again on each
 * RefreshAttribute call, so elements added to the hierarchy later are not found until a refresh.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class LogicCom : MonoBehaviour
    {
        [SerializeField]
        private GameObject logicParent;

        private List<ILogicElement> _logicElements = new List<ILogicElement>();

        private void Awake()
        {
            RefreshAttribute();
        }

        /// <summary>
        /// Returns the first element, in child order, that is a T, or null if none is.
        /// </summary>
        public T GetLogic<T>() where T : class, ILogicElement
        {
            foreach (var item in _logicElements)
            {
                if (item is T)
                {
                    return item as T;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on LogicElementName only; if the first element with that name is not a T, the
        /// as-cast returns null rather than searching further.
        /// </summary>
        public T GetLogic<T>(string _logicElementName) where T : class, ILogicElement
        {
            foreach (var item in _logicElements)
            {
                var logicElementName = item as ILogicElementName;
                if (logicElementName != null)
                {
                    if (logicElementName.LogicElementName == _logicElementName)
                    {
                        return item as T;
                    }
                }
            }
            return null;
        }

        public void RefreshAttribute()
        {
            _logicElements.Clear();
            for (int i = 0; i < logicParent.transform.childCount; i++)
            {
                // GetComponent yields one ILogicElement per child, and grandchildren are not
                // scanned.
                var tempLogicElement = logicParent.transform.GetChild(i).GetComponent<ILogicElement>();
                if (tempLogicElement != null)
                {
                    _logicElements.Add(tempLogicElement);
                }
            }
        }
    }
}
