using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using MelriRo.Logic.Logic;
using MelriRo.Play;
using static MelriRo.Play.Build;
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

        /// <summary>Starts the game as the host does and runs until Menu stands.</summary>
        public static void Boot(float _battleSeconds = 10)
        {
            Engine.Reset();
            Scenes.battleSeconds = _battleSeconds;
            Scenes.Register();
            Scenes.Boot();
            Frames(30);
        }

        public void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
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

        /// <summary>The camera, event system and input managers of a scene, switched on.</summary>
        public static GameObject MakeInput()
        {
            var input = Scenes.BuildInput();
            input.SetActive(true);
            return input;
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
