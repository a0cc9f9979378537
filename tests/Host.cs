using System;
using System.IO;
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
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
            UnityEngine.Random.InitState(7);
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

        /// <summary>The screen point over a world point: the scenes' camera shows one unit a pixel.</summary>
        public static Vector2 Screen(float _worldX, float _worldY) => new Vector2(960 + _worldX, 540 + _worldY);

        public static Vector2 Screen(Vector3 _world) => Screen(_world.x, _world.y);

        /// <summary>Starts a day from Menu, with the stall at the saved levels; _levels sets some first.</summary>
        public static void StartDay(Action<MelriRo.Logic.Save.SaveInfo_ObjectLevel> _levels = null, float _seconds = 300)
        {
            Boot(_seconds);
            _levels?.Invoke(MelriRo.Logic.Save.SaveInfoSystem.Instance.SaveInfo_ObjectLevel);
            Scenes.menuUI.MouseClick_StartButton();
            Frames(30);
        }

        public static GameObject Root(string _name) => Array.Find(UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects(), root => root.name == _name);

        /// <summary>The live stall object of that type.</summary>
        public static GameObject Stall(ObjectTypeEnum _type) => MelriRo.Scene.Battle.SceneObject_Objects.Instance.GetObjectByAttribute_ObjectType(_type);

        public static void Tap(GameObject _obj, int _finger = 0)
        {
            Touch(_finger, TouchPhase.Began, Screen(_obj.transform.position));
            Touch(_finger, TouchPhase.Ended, Screen(_obj.transform.position));
        }

        /// <summary>Presses at _from, moves to _to in _steps and releases there.</summary>
        public static void Drag(Vector3 _from, Vector3 _to, int _steps = 3)
        {
            Touch(0, TouchPhase.Began, Screen(_from));
            for (int i = 1; i <= _steps; i++) Touch(0, TouchPhase.Moved, Screen(Vector3.Lerp(_from, _to, (float)i / _steps)));
            Touch(0, TouchPhase.Ended, Screen(_to));
        }

        public static void Drag(GameObject _from, GameObject _to) => Drag(_from.transform.position, _to.transform.position);

        /// <summary>The clip playing on _obj's body reaches the named event.</summary>
        public static void Reach(GameObject _obj, string _event) => _obj.GetComponentInChildren<Animator>().ReachEvent("AnimationEvent", _event);

        public static T Attribute<T>(GameObject _obj, string _name) where T : class => _obj.GetComponent<AttributeCom>().GetAttribute<T>(_name);

        public static ObjectTypeEnum TypeOf(GameObject _obj) => _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>().ObjectType;

        /// <summary>What a container attribute holds.</summary>
        public static GameObject Held(GameObject _obj, string _attribute = "Attribute_Container") => Attribute<IAttribute_GameObject>(_obj, _attribute).Value;

        public static void Touch(int _finger, TouchPhase _phase, Vector2 _screen)
        {
            Input.SetTouches(new UnityEngine.Touch { fingerId = _finger, phase = _phase, position = _screen });
            Engine.Step();
        }
    }
}
