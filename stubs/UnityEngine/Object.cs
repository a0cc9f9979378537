// Stand-in for the Unity engine (UnityEngine): the object model. Not Unity's code; written from how
// the game calls it. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's object model: destroyed objects compare equal to null, Destroy queues
    /// objects for the end of the frame loop, and Instantiate clones a hierarchy or
    /// ScriptableObject, then copies serialized fields through SerializedData while remapping
    /// references to the cloned objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string _header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int _minLines, int _maxLines) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; }

    public class Object
    {
        private bool destroyed;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        internal bool IsDestroyed => destroyed;

        /// <summary>A destroyed object compares equal to null, as in Unity.</summary>
        public static bool operator ==(Object _a, Object _b)
        {
            bool aNull = ReferenceEquals(_a, null) || _a.destroyed;
            bool bNull = ReferenceEquals(_b, null) || _b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) => !(_a == _b);

        public static implicit operator bool(Object _object) => _object != null;

        public override bool Equals(object _other) => _other is Object other ? this == other : (_other == null && destroyed);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => $"{name} ({GetType().Name})";

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object _object)
        {
            if (_object == null) return;
            Engine.destroyQueue.Add(_object);
        }

        public static void DontDestroyOnLoad(Object _target)
        {
            GameObject go = _target as GameObject ?? (_target as Component)?.gameObject;
            // Moves the root of the target's whole hierarchy, while Unity acts only on root
            // objects and warns when given a child.
            go.transform.root.gameObject.MoveToScene(SceneManager.dontDestroyOnLoadScene);
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (this is GameObject go) go.DestroyHierarchy();
            else if (this is Component component) component.gameObject.RemoveComponent(component);
            destroyed = true;
        }

        internal void MarkDestroyed() => destroyed = true;

        public static T Instantiate<T>(T _original) where T : Object => Instantiate(_original, null, false);

        public static T Instantiate<T>(T _original, Transform _parent, bool _worldPositionStays) where T : Object
        {
            if (_original is ScriptableObject scriptable)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(scriptable.GetType());
                SerializedData.CopySerialized(scriptable, copy, new Dictionary<Object, Object>());
                copy.name = scriptable.name + "(Clone)";
                return (T)(Object)copy;
            }
            GameObject source = _original as GameObject ?? (_original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = source.CloneHierarchy(map);
            clone.name = source.name + "(Clone)";
            clone.transform.SetParentRaw(_parent);
            if (_worldPositionStays)
            {
                clone.transform.position = source.transform.position;
                clone.transform.rotation = source.transform.rotation;
            }
            foreach (var pair in map)
            {
                if (pair.Key is Component) SerializedData.CopySerialized(pair.Key, pair.Value, map);
            }
            clone.RefreshHierarchyState(true);
            return _original is GameObject ? (T)(Object)clone : (T)map[_original];
        }

    }

    /// <summary>Copies what Unity serializes (public and [SerializeField] fields) from one object to its clone.</summary>
    internal static class SerializedData
    {
        internal static IEnumerable<FieldInfo> SerializedFields(Type _type)
        {
            for (Type t = _type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsNotSerialized) continue;
                    if (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) continue;
                    if (!IsSerializable(field.FieldType)) continue;
                    yield return field;
                }
            }
        }

        private static bool IsSerializable(Type _type)
        {
            // Nested arrays and lists of lists pass this check, while Unity does not serialize
            // them, so such fields are copied on clone here but not in Unity.
            if (_type.IsArray) return IsSerializable(_type.GetElementType());
            if (_type.IsGenericType) return _type.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(_type.GetGenericArguments()[0]);
            return _type.IsPrimitive || _type.IsEnum || _type == typeof(string) || typeof(Object).IsAssignableFrom(_type)
                || (_type.IsValueType && _type.Namespace == "UnityEngine") || (!typeof(Delegate).IsAssignableFrom(_type) && _type.IsSerializable);
        }

        internal static void CopySerialized(object _from, object _to, Dictionary<Object, Object> _map)
        {
            foreach (var field in SerializedFields(_from.GetType()))
            {
                field.SetValue(_to, CopyValue(field.GetValue(_from), _map));
            }
        }

        private static object CopyValue(object _value, Dictionary<Object, Object> _map)
        {
            switch (_value)
            {
                case null:
                    return null;
                case Object unityObject:
                    return _map.TryGetValue(unityObject, out var mapped) ? mapped : unityObject;
                case string _:
                    return _value;
                case Array array:
                    var arrayCopy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) arrayCopy.SetValue(CopyValue(array.GetValue(i), _map), i);
                    return arrayCopy;
                case IList list:
                    var listCopy = (IList)Activator.CreateInstance(list.GetType());
                    foreach (var item in list) listCopy.Add(CopyValue(item, _map));
                    return listCopy;
            }
            Type type = _value.GetType();
            if (type.IsValueType) return _value;
            var copy = Activator.CreateInstance(type);
            CopySerialized(_value, copy, _map);
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = Activator.CreateInstance<T>();
            // Names the instance after its type, whereas Unity's CreateInstance does not set a
            // name.
            instance.name = typeof(T).Name;
            return instance;
        }
    }
}
