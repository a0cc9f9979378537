using MelriRo.Common.Event;
using MelriRo.Common.SceneModule;
using MelriRo.Logic.BattleTime;
using MelriRo.Logic.GameDate;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Mervel;
using MelriRo.Logic.Save;
using MelriRo.Logic.Score;
using MelriRo.Logic.UI;
using MelriRo.Scene.Battle;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static MelriRo.Logic.Attribute.IAttribute_ObjectType;
using static MelriRo.Play.Build;

namespace MelriRo.Play
{
    /// <summary>
    /// What each scene file holds, built in code when the scene loads; the boot scene starts the game.
    /// Art is blank. The managers a host or test wants to press are kept here once built.
    /// </summary>
    public static class Scenes
    {
        /// <summary>Seconds in a day.</summary>
        public static float battleSeconds = 10;

        public static GameObject prefabs;
        public static Scene.Menu.UIManager menuUI;
        public static Logic.UI.UIManager battleUI;
        public static Scene.Update.UIManager updateUI;
        public static Scene.Update.UI_BuyInfoDialogMono buyDialog;

        public static void Register()
        {
            SceneManager.RegisterScene("Menu", BuildMenu);
            SceneManager.RegisterScene("Battle", BuildBattle);
            SceneManager.RegisterScene("Update", BuildUpdate);
            SceneManager.RegisterScene("None", () => BuildSceneCom("None"));
        }

        /// <summary>The boot scene: the prefabs of the lasting systems and the GameStart that makes them.</summary>
        public static GameStart Boot()
        {
            prefabs = Make("Prefabs", null, false);
            UnityEngine.Object.DontDestroyOnLoad(prefabs);
            var sceneSystem = Make("SceneSystem", prefabs);
            var cover = Panel("TransitionCover", sceneSystem, new Vector2(960, 540), new Vector2(1920, 1080), false);
            Add<SceneSystem>(sceneSystem, "transitionObj", cover.gameObject);
            var saveInfoSystem = Make("SaveInfoSystem", prefabs);
            saveInfoSystem.AddComponent<SaveInfoSystem>();
            var audioSystem = Make("AudioSystem", prefabs);
            Add<AudioSystem>(audioSystem, "uiDialogShowAudioClip", Clip("DialogShow"), "uiDialogHideAudioClip", Clip("DialogHide"),
                "uiButtonEnterAudioClip", Clip("ButtonEnter"), "uiButtonExitAudioClip", Clip("ButtonExit"), "uiButtonInAudioClip", Clip("ButtonIn"), "uiButtonErrorAudioClip", Clip("ButtonError"));
            var objectPoolSystem = Make("ObjectPoolSystem", prefabs);
            objectPoolSystem.AddComponent<ObjectPoolSystem>();
            objectPoolSystem.AddComponent<DontDestroyOnLoadCom>();
            var start = Make("GameStart", null, false);
            var gameStart = Add<GameStart>(start, "systemPrefabs", new[] { sceneSystem, saveInfoSystem, audioSystem, objectPoolSystem }, "bgmAudioClip", Clip("BGM"));
            start.SetActive(true);
            return gameStart;
        }

        /// <summary>The scene's SceneCom, which activates the given roots in order once the scene stands.</summary>
        private static SceneCom BuildSceneCom(string _sceneName, params GameObject[] _defaultSceneObjects)
        {
            return Add<SceneCom>(Make(_sceneName + "SceneCom"), "sceneName", _sceneName, "createSceneObjectPrefabs", new GameObject[0], "defaultSceneObjects", _defaultSceneObjects);
        }

        /// <summary>The camera, the event system and the input managers.</summary>
        public static GameObject BuildInput()
        {
            var input = Make("Input", null, false);
            var camera = Make("Main Camera", input);
            camera.tag = "MainCamera";
            camera.transform.position = new Vector3(0, 0, -10);
            camera.AddComponent<Camera>().orthographicSize = 540;
            input.AddComponent<EventSystem>();
            input.AddComponent<InputManager>();
            Add<InputDetectionManager>(input, "gameLayerMask", (LayerMask)1);
            return input;
        }

        private static void BuildMenu()
        {
            var canvas = Make("Canvas", null, false);
            Text("Title", canvas).text = "鸡排摊";
            menuUI = canvas.AddComponent<Scene.Menu.UIManager>();
            BuildSceneCom("Menu", canvas);
        }

        /// <summary>The day's managers and UI. A popup for achievements and the talk bubbles come from pools.</summary>
        private static void BuildBattle()
        {
            var managers = Make("Managers", null, false);
            var canvas = Make("Canvas", null, false);
            var scenePrefabs = Make("Prefabs", null, false);
            managers.AddComponent<EventManager>();
            Add<ScoreManager>(managers, "scoreTextCom", Text("Score", canvas));
            var timer = Add<BattleTimeManager>(managers, "timer", battleSeconds, "timeTextCom", Text("Time", canvas), "timeQuickAudioClip", Clip("TimeQuick"), "timeFinishAudioClip", Clip("TimeFinish"));
            Add<GameDateManager>(managers, "dateTextCom", Text("Date", canvas));
            BuildMervelManager(managers, canvas, scenePrefabs);

            var menuDialog = Panel("MenuDialog", canvas, new Vector2(960, 540), new Vector2(800, 600), false).gameObject;
            var finishDialog = Panel("FinishDialog", canvas, new Vector2(960, 540), new Vector2(800, 600), false).gameObject;
            var talkPrefab = Make("TalkInfo", scenePrefabs);
            talkPrefab.AddComponent<ObjectRecycleCom>();
            Add<UI_TalkDialog_TalkInfoMono>(talkPrefab, "contentTextCom", Text("Content", talkPrefab));
            var talkDialog = Add<UI_TalkDialogMono>(Make("TalkDialog", canvas), "talkInfoPool", Pool("TalkInfoPool", canvas, talkPrefab), "mainAreaTransform", canvas.transform);
            battleUI = Add<Logic.UI.UIManager>(managers, "battleTimerManagerMono", timer, "menuDialogObj", menuDialog,
                "bgmVolumeSliderCom", Make("BGMSlider", menuDialog).AddComponent<Slider>(), "audioVolumnSliderCom", Make("AudioSlider", menuDialog).AddComponent<Slider>(),
                "battleTimerFinishDialog", finishDialog, "battleTimerFinishDialog_ContentTextCom", Text("Content", finishDialog), "ui_TalkDialogMono", talkDialog);
            BuildSceneCom("Battle", managers, canvas, BuildInput(), BuildStall(scenePrefabs), Units.Build(scenePrefabs));
        }

        /// <summary>
        /// The Battle stall under one root: the object registry, the builder with each object's place
        /// and prefab per level (nothing for -1), and the fixed table, bag box, display table and
        /// money table.
        /// </summary>
        private static GameObject BuildStall(GameObject _prefabs)
        {
            var root = Make("Stall", null, false);
            root.AddComponent<SceneObject_Objects>();
            var stall = new Stall(_prefabs);
            Stall.ZhuoMian(root);
            foreach (var fixedObject in new[] { stall.DaiZiHe(), stall.ChenLieZhuo(), stall.QianZhuo() })
            {
                fixedObject.transform.SetParent(root.transform, false);
                fixedObject.transform.localPosition = Stall.places[fixedObject.name];
            }
            var manager = root.AddComponent<Scene.Update.SceneObjectsManager>();
            GameObject[] Levels(params GameObject[] _prefabsByLevel) => _prefabsByLevel;
            Place(manager, root, "caiBan", "CaiBan", null, stall.CaiBan(0), stall.CaiBan(1));
            Place(manager, root, "daoZi", "DaoZi", null, stall.DaoZi(0), stall.DaoZi(1), stall.DaoZi(2));
            Place(manager, root, "rouChui", "RouChui", null, stall.RouChui(0), stall.RouChui(1), stall.RouChui(2));
            Place(manager, root, "guoFenHe", "GuoFenHe", null, stall.GuoFenHe(0), stall.GuoFenHe(1), stall.GuoFenHe(2));
            var youGuo = Levels(null, stall.YouGuo(0), stall.YouGuo(1));
            Place(manager, root, "youGuo1", "YouGuo1", youGuo);
            Place(manager, root, "youGuo2", "YouGuo2", youGuo);
            Place(manager, root, "rouHe_JiPai", "RouHe_JiPai", null, stall.RouHe(ObjectTypeEnum.RouHe_JiPai));
            Place(manager, root, "rouHe_JiLiu", "RouHe_JiLiu", null, stall.RouHe(ObjectTypeEnum.RouHe_JiLiu));
            Place(manager, root, "tiaoLiao_LaJiao", "TiaoLiao_LaJiao", null, stall.TiaoLiao(ObjectTypeEnum.TiaoLiao_LaJiao, 0), stall.TiaoLiao(ObjectTypeEnum.TiaoLiao_LaJiao, 1));
            Place(manager, root, "tiaoLiao_ZiRan", "TiaoLiao_ZiRan", null, stall.TiaoLiao(ObjectTypeEnum.TiaoLiao_ZiRan, 0), stall.TiaoLiao(ObjectTypeEnum.TiaoLiao_ZiRan, 1));
            Place(manager, root, "jiangHe_FanQieJiang", "JiangHe_FanQieJiang", null, stall.JiangHe(ObjectTypeEnum.JiangHe_FanQieJiang, 0), stall.JiangHe(ObjectTypeEnum.JiangHe_FanQieJiang, 1));
            Place(manager, root, "jiangHe_TianMianJiang", "JiangHe_TianMianJiang", null, stall.JiangHe(ObjectTypeEnum.JiangHe_TianMianJiang, 0), stall.JiangHe(ObjectTypeEnum.JiangHe_TianMianJiang, 1));
            Place(manager, root, "shuaJiangPan", "ShuaJiangPan", null, stall.ShuaJiangPan(0), stall.ShuaJiangPan(1), stall.ShuaJiangPan(2));
            Place(manager, root, "jiPaiGe", "JiPaiGe", null, stall.JiPaiGe(0), stall.JiPaiGe(1));
            return root;
        }

        /// <summary>Sets one SceneObjectsManager entry: a place under _root and its prefabs, index level + 1.</summary>
        private static void Place(Scene.Update.SceneObjectsManager _manager, GameObject _root, string _field, string _place, params GameObject[] _levelPrefabs)
        {
            var place = Make(_place, _root);
            place.transform.localPosition = Stall.places[_place];
            Set(_manager, _field, new Scene.Update.SceneObjectsManager.SceneObjectInfo { parent = place.transform, levelPrefabs = _levelPrefabs });
        }

        /// <summary>The achievement manager and its popup pool; the Battle and Update scenes each hold one.</summary>
        private static void BuildMervelManager(GameObject _managers, GameObject _canvas, GameObject _prefabs)
        {
            var popup = Make("MervelInfoDialog", _prefabs);
            popup.AddComponent<ObjectRecycleCom>();
            var image = Panel("Image", popup, Vector2.zero, new Vector2(400, 100));
            var curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.3f, 1), new Keyframe(2.7f, 1), new Keyframe(3, 0));
            Add<UI_MervelInfoDialog>(popup, "mainImageCom", image, "textCom", Text("Text", popup), "alphaCurve", curve,
                "anchoredPositionCurve", new AnimationCurve(new Keyframe(0, 0)), "gainAudioClip", Clip("Gain"));
            Add<MervelManager>(_managers, "mainAreaTransform", _canvas.transform, "mervelInfoPool", Pool("MervelInfoPool", _canvas, popup));
        }

        private static void BuildUpdate()
        {
            var managers = Make("Managers", null, false);
            var canvas = Make("Canvas", null, false);
            managers.AddComponent<EventManager>();
            Add<Scene.Update.ScoreManager>(managers, "scoreTextCom", Text("Money", canvas));
            BuildMervelManager(managers, canvas, Make("Prefabs", null, false));
            var dialog = Panel("BuyInfoDialog", canvas, new Vector2(960, 540), new Vector2(800, 600), false).gameObject;
            var buyButton = Make("BuyButton", dialog);
            Text("Price", buyButton);
            var unBuyButton = Make("UnBuyButton", dialog);
            Text("Price", unBuyButton);
            buyDialog = Add<Scene.Update.UI_BuyInfoDialogMono>(dialog, "contentTextCom", Text("Content", dialog), "buyButtonObj", buyButton, "unBuyButtonObj", unBuyButton, "maxBuyButtonObj", Make("MaxButton", dialog));
            updateUI = Add<Scene.Update.UIManager>(managers, "ui_BuyInfoDialogMono", buyDialog);
            BuildSceneCom("Update", managers, canvas, BuildInput(), BuildMarkers(Make("Prefabs", null, false)));
        }

        /// <summary>The shop: each object's upgrade marker for its saved level, where the stall would stand.</summary>
        private static GameObject BuildMarkers(GameObject _prefabs)
        {
            var root = Make("Markers", null, false);
            var stall = new Stall(_prefabs);
            var bagBox = stall.Marker<Object.DaiZiHe.Logic_Interaction_Object_DaiZiHe_Update>("DaiZiHe");
            bagBox.transform.SetParent(root.transform, false);
            bagBox.transform.localPosition = Stall.places["DaiZiHe"];
            var manager = root.AddComponent<Scene.Update.SceneObjectsManager>();
            Place(manager, root, "caiBan", "CaiBan", null, stall.Marker<Object.CaiBan.Logic_Interaction_Object_CaiBan_Update>("CaiBan", "updateMoney", 100),
                stall.Marker<Object.CaiBan.Logic_Interaction_Object_CaiBan_Update1>("CaiBan"));
            Place(manager, root, "daoZi", "DaoZi", stall.Markers<Object.DaoZi.Logic_Interaction_Object_DaoZi_Update>("DaoZi", 0, 2));
            Place(manager, root, "rouChui", "RouChui", stall.Markers<Object.RouChui.Logic_Interaction_Object_RouChui_Update>("RouChui", 0, 2));
            Place(manager, root, "guoFenHe", "GuoFenHe", stall.Markers<Object.GuoFenHe.Logic_Interaction_Object_GuoFenHe_Update>("GuoFenHe", 0, 2));
            Place(manager, root, "shuaJiangPan", "ShuaJiangPan", stall.Markers<Object.ShuaJiangPan.Logic_Interaction_Object_ShuaJiangPan_Update>("ShuaJiangPan", 0, 2));
            Place(manager, root, "jiPaiGe", "JiPaiGe", stall.Markers<Object.JiPaiGe.Logic_Interaction_Object_JiPaiGe_Update>("JiPaiGe", 0, 1));
            for (int index = 0; index < 2; index++)
            {
                var youGuo = stall.Markers<Object.YouGuo.Logic_Interaction_Object_YouGuo_Update>("YouGuo", -index, 1, "Attribute_YouGuoIndex", index);
                Place(manager, root, "youGuo" + (index + 1), "YouGuo" + (index + 1), youGuo);
            }
            foreach (var type in new[] { ObjectTypeEnum.RouHe_JiPai, ObjectTypeEnum.RouHe_JiLiu })
                Place(manager, root, "rouHe_" + type.ToString().Substring(6), type.ToString(), stall.Markers<Object.RouHe.JiLiu.Logic_Interaction_Object_RouHe_JiLiuOrJiPai_Update>(type.ToString(), -1, 0, "objectType", type));
            foreach (var type in new[] { ObjectTypeEnum.TiaoLiao_LaJiao, ObjectTypeEnum.TiaoLiao_ZiRan })
                Place(manager, root, "tiaoLiao_" + type.ToString().Substring(9), type.ToString(), stall.Markers<Object.TiaoLiao.Logic_Interaction_Object_TiaoLiao_Update>(type.ToString(), 0, 1, "objectType", type));
            foreach (var type in new[] { ObjectTypeEnum.JiangHe_FanQieJiang, ObjectTypeEnum.JiangHe_TianMianJiang })
                Place(manager, root, "jiangHe_" + type.ToString().Substring(8), type.ToString(), stall.Markers<Object.JiangHe.Logic_Interaction_Object_JiangHe_Update>(type.ToString(), -1, 1, "objectType", type));
            return root;
        }
    }
}
