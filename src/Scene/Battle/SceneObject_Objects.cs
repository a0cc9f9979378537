using System.Collections.Generic;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Scene.Battle
{
    /// <summary>
    /// 摊位物体：按自身物体类型查找其下的物体
    /// </summary>
    public class SceneObject_Objects : MonoBehaviour
    {
        public static SceneObject_Objects Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// 自身类型为 _objectType 的第一个激活物体，没有则为 null
        /// </summary>
        public GameObject GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum _objectType)
        {
            List<GameObject> objects = GetObjectsByAttribute_ObjectType(_objectType);
            return objects.Count > 0 ? objects[0] : null;
        }

        public List<GameObject> GetObjectsByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum _objectType)
        {
            List<GameObject> objects = new List<GameObject>();
            FindObjects(transform, _objectType, objects);
            return objects;
        }

        private void FindObjects(Transform _parent, IAttribute_ObjectType.ObjectTypeEnum _objectType, List<GameObject> _objects)
        {
            for (int i = 0; i < _parent.childCount; i++)
            {
                Transform child = _parent.GetChild(i);
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                AttributeCom attributeCom = child.GetComponent<AttributeCom>();
                if (attributeCom != null && attributeCom.GetAttribute<IAttribute_ObjectType>()?.ObjectType == _objectType)
                {
                    _objects.Add(child.gameObject);
                }
                FindObjects(child, _objectType, _objects);
            }
        }
    }
}
