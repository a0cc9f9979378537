using System;
using System.IO;
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using MelriRo.Play;
using static MelriRo.Play.Build;
using static MelriRo.Play.Player;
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

        /// <summary>The camera, event system and input managers of a scene, switched on.</summary>
        public static GameObject MakeInput()
        {
            var input = Scenes.BuildInput();
            input.SetActive(true);
            return input;
        }

        /// <summary>Starts a day from Menu, with the stall at the saved levels; _levels sets some first.</summary>
        public static void StartDay(Action<MelriRo.Logic.Save.SaveInfo_ObjectLevel> _levels = null, float _seconds = 300)
        {
            Boot(_seconds);
            _levels?.Invoke(MelriRo.Logic.Save.SaveInfoSystem.Instance.SaveInfo_ObjectLevel);
            Scenes.menuUI.MouseClick_StartButton();
            Frames(30);
        }



        public static T Attribute<T>(GameObject _obj, string _name) where T : class => _obj.GetComponent<AttributeCom>().GetAttribute<T>(_name);

        public static ObjectTypeEnum TypeOf(GameObject _obj) => _obj.GetComponent<AttributeCom>().GetAttribute<IAttribute_ObjectType>().ObjectType;
    }
}
