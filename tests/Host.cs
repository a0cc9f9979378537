using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelriRo.Tests
{
    /// <summary>
    /// What a scene file would hold, built in code: each test starts from an empty engine with its
    /// own save folder.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "MelriRoTests", Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Engine.Reset();
            Application.persistentDataPath = dataPath;
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }

        /// <summary>A new object; built inactive where fields must be set before its Awake.</summary>
        public static GameObject Make(string _name, GameObject _parent = null, bool _active = true)
        {
            var go = new GameObject(_name);
            go.SetActive(_active);
            if (_parent != null) go.transform.SetParent(_parent.transform, false);
            return go;
        }

        /// <summary>Sets a serialized field, as the inspector does.</summary>
        public static T Set<T>(T _target, string _field, object _value)
        {
            for (Type type = _target.GetType(); type != null; type = type.BaseType)
            {
                var field = type.GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (field == null) continue;
                field.SetValue(_target, _value);
                return _target;
            }
            throw new ArgumentException($"{_target.GetType().Name} has no field {_field}");
        }

        public static T Add<T>(GameObject _go, params object[] _fields) where T : Component
        {
            var component = _go.AddComponent<T>();
            for (int i = 0; i < _fields.Length; i += 2) Set(component, (string)_fields[i], _fields[i + 1]);
            return component;
        }

        public static object Call(object _target, string _method, params object[] _args)
        {
            var method = _target.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, _args, null);
        }

        public static void Frames(int _count = 1, float _deltaTime = 1f / 60f)
        {
            for (int i = 0; i < _count; i++) Engine.Step(_deltaTime);
        }

        /// <summary>The camera, event system and input managers that every scene with input holds.</summary>
        public static GameObject MakeInput()
        {
            var root = Make("Input", null, false);
            var camera = Make("Main Camera", root);
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>();
            root.AddComponent<EventSystem>();
            root.AddComponent<InputManager>();
            Add<InputDetectionManager>(root, "gameLayerMask", (LayerMask)1);
            root.SetActive(true);
            return root;
        }

        /// <summary>The screen point over a world point, for the default 1920×1080 screen and camera size 5.</summary>
        public static Vector2 Screen(float _worldX, float _worldY) => new Vector2(960 + _worldX * 108, 540 + _worldY * 108);

        public static void Touch(int _finger, TouchPhase _phase, Vector2 _screen)
        {
            Input.SetTouches(new UnityEngine.Touch { fingerId = _finger, phase = _phase, position = _screen });
            Engine.Step();
        }

        /// <summary>An object with a collider, a LogicCom and an AttributeCom on its root, and holders for its logic and attribute children.</summary>
        public static GameObject MakeObject(string _name, GameObject _parent = null, float _x = 0, float _y = 0)
        {
            var go = Make(_name, _parent, false);
            go.transform.position = new Vector3(_x, _y, 0);
            go.AddComponent<BoxCollider2D>();
            Add<LogicCom>(go, "logicParent", Make("Logic", go));
            Add<MelriRo.Logic.Attribute.AttributeCom>(go, "attributeParent", Make("Attribute", go));
            return go;
        }

        public static T AddLogic<T>(GameObject _object, params object[] _fields) where T : Component
            => Add<T>(Make(typeof(T).Name, _object.transform.Find("Logic").gameObject), _fields);

        public static T AddAttribute<T>(GameObject _object, string _name, params object[] _fields) where T : Component
            => Add<T>(Make(_name, _object.transform.Find("Attribute").gameObject), _fields);

        public static Logic_InputDetection Detection(GameObject _object) => AddLogic<Logic_InputDetection>(_object);
    }
}
