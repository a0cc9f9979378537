/*
 * Checks scene flow and the systems around it. That covers the event manager's dispatch order,
 * loading Menu, Update and Battle, the staged callbacks of SceneSystem.LoadScene, the end-of-day
 * clock, pause, achievements, and what the save keeps through a second Boot. Probe appends an
 * object's name to a shared static log whenever the object is switched on. SlowSceneObject delays
 * its activation callback by two frames, so Probe.log shows the order in which a load activates
 * things. Scene contents are read back by name through SceneManager. Calling Boot again starts the
 * engine over on the test's save folder, so anything still present afterwards was read back from
 * there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MelriRo.Common.Event;
using MelriRo.Common.SceneModule;
using MelriRo.Logic.BattleTime;
using MelriRo.Logic.Mervel;
using MelriRo.Logic.Save;
using MelriRo.Logic.Score;
using MelriRo.Play;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static MelriRo.Play.Build;
using static MelriRo.Play.Player;

namespace MelriRo.Tests
{
    /// <summary>Records when it is switched on.</summary>
    public class Probe : MonoBehaviour
    {
        /// <summary>
        /// Static so every Probe in every scene writes to one list; Job02 clears it before each
        /// sequence it checks.
        /// </summary>
        public static List<string> log = new List<string>();
        /// <summary>
        /// OnEnable runs each time the object becomes active, so the log records activation order,
        /// not creation order.
        /// </summary>
        private void OnEnable() => log.Add(name);
    }

    /// <summary>A scene object that reports itself active a few frames after it is asked.</summary>
    public class SlowSceneObject : MonoBehaviour, ISceneObject
    {
        public void Active(Action _callBack)
        {
            // The "asked" entry is added before SetActive, so it comes ahead of the Probe's own
            // OnEnable entry.
            Probe.log.Add(name + " asked");
            gameObject.SetActive(true);
            StartCoroutine(Wait());
            System.Collections.IEnumerator Wait()
            {
                // Two yielded frames pass before the callback. Job02 shows Plain activating only
                // after Slow's callback.
                yield return null;
                yield return null;
                _callBack();
            }
        }
    }

    public class SceneFlowTests : GameTest
    {
        private static T Find<T>(string _sceneName) where T : Component
        {
            // Searches every root of the named scene, inactive children included, and returns the
            // first match. It returns null when nothing is found, as Job02 relies on after
            // unloading.
            foreach (var root in SceneManager.GetSceneByName(_sceneName).GetRootGameObjects())
            {
                var found = root.GetComponentInChildren<T>(true);
                if (found != null) return found;
            }
            return null;
        }

        private static string Text(string _sceneName, string _objectName)
        {
            // Looks only one level below each root, matching by name and requiring a TMP_Text;
            // returns null when no child fits.
            foreach (var root in SceneManager.GetSceneByName(_sceneName).GetRootGameObjects())
            {
                for (int i = 0; i < root.transform.childCount; i++)
                {
                    var child = root.transform.GetChild(i);
                    if (child.name == _objectName && child.GetComponent<TMP_Text>() != null) return child.GetComponent<TMP_Text>().text;
                }
            }
            return null;
        }

        private static bool Loaded(string _sceneName) => SceneManager.GetSceneByName(_sceneName).isLoaded;

        /// <summary>Starts a day and runs it to its end.</summary>
        private static void PlayDay(int _likes = 0)
        {
            Scenes.menuUI.MouseClick_StartButton();
            Frames(30);
            // Likes are added only after Battle has started.
            ScoreManager.Instance.AddScore(_likes);
            // Runs the day's length at 60 frames per second plus 5, so Boot(2) gives 125 frames
            // and the run ends just past zero.
            Frames((int)(Scenes.battleSeconds * 60) + 5);
        }

        [Fact]
        public void Events_RunInRegistrationOrderWhileHandlersUnregisterAndTriggerOthers()
        {
            var events = Make("Managers").AddComponent<EventManager>();
            var seen = new List<string>();
            Action<IEventArgs> first = null, second = null, third = null;
            // first unregisters itself and fires Tock during dispatch; second removes third before
            // third's turn.
            first = _ => { seen.Add("first"); events.UnRegister_Event("Tick", first); events.Trigger_Event("Tock", null); };
            second = _ => { seen.Add("second"); events.UnRegister_Event("Tick", third); };
            third = _ => seen.Add("third");
            events.Register_Event("Tick", first);
            events.Register_Event("Tick", second);
            events.Register_Event("Tick", third);
            events.Register_Event("Tock", args => seen.Add("tock"));

            events.Trigger_Event("Tick", null);
            events.Trigger_Event("Tick", null);
            events.Trigger_Event("Nobody", null);

            // Tock runs inside first. third is skipped even on the first Tick because second
            // removed it, and the second Tick runs only second. An event with no handlers does
            // nothing.
            Assert.Equal(new[] { "first", "tock", "second", "second" }, seen);
        }

        [Fact]
        public void Job01_StartLoadsMenuWithTheSavedVolumesAndMenuLeadsOn()
        {
            Boot();
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            // A fresh save gives both volumes 0.5; a second later the BGM clip plays at that
            // volume.
            Assert.Equal(0.5f, AudioSystem.single.BGMVolume);
            Assert.Equal(0.5f, AudioSystem.single.AudioVolume);
            var music = AudioSystem.single.GetComponent<AudioSource>();
            Frames(60);
            Assert.True(music.isPlaying);
            Assert.Equal(("BGM", 0.5f), (music.clip.name, music.volume));

            // Going to Update unloads Menu.
            Scenes.menuUI.MouseClick_UpdateButton();
            Frames(30);
            Assert.Equal("Update", SceneManager.GetActiveScene().name);
            Assert.False(Loaded("Menu"));

            // Boot again returns to Menu before starting; Battle then replaces Menu, and Date
            // shows the save's first day.
            Boot();
            Scenes.menuUI.MouseClick_StartButton();
            Frames(30);
            Assert.Equal("Battle", SceneManager.GetActiveScene().name);
            Assert.False(Loaded("Menu"));
            Assert.Equal("第1天", Text("Battle", "Date"));
        }

        [Fact]
        public void Job02_ALoadCreatesThenActivatesInOrderAndCallsItsStagesInOrder()
        {
            Boot();
            Probe.log.Clear();
            // Reads SceneSystem's transitionObj so each stage can record whether the cover was
            // showing.
            var cover = Get<GameObject>(SceneSystem.Instance, "transitionObj");
            SceneManager.RegisterScene("Test", () =>
            {
                var prefabs = Make("Prefabs", null, false);
                Make("Created", prefabs, false).AddComponent<Probe>();
                var slow = Make("Slow", null, false);
                slow.AddComponent<SlowSceneObject>();
                slow.AddComponent<Probe>();
                var plain = Make("Plain", null, false);
                plain.AddComponent<Probe>();
                // Builds the scene in code. Created is one prefab to clone, and Slow and Plain are
                // the default objects; every one of them is inactive until the loader switches it
                // on.
                Add<SceneCom>(Make("SceneCom"), "sceneName", "Test", "createSceneObjectPrefabs", new[] { prefabs.transform.GetChild(0).gameObject }, "defaultSceneObjects", new[] { slow, plain });
            });
            Action Stage(string _name) => () => Probe.log.Add($"{_name} {SceneManager.GetActiveScene().name} cover {cover.activeSelf}");

            SceneSystem.Instance.LoadScene("Test", Stage("start"), Stage("shown"), Stage("loaded"), Stage("created"), Stage("actived"), Stage("finish"));
            Frames(20);

            // The cover shows before the load, and Test becomes active under it. Default objects
            // activate in listed order, with Plain waiting for Slow, and the clone comes after
            // them. finish runs once the cover hides.
            Assert.Equal(new[] { "start Menu cover False", "shown Menu cover True", "loaded Test cover True", "created Test cover True",
                "Slow asked", "Slow", "Plain", "Created(Clone)", "actived Test cover True", "finish Test cover False" }, Probe.log);

            Probe.log.Clear();
            // LoadSceneNoTransition has no shown stage and never raises the cover; unloading Test
            // removes it and its objects.
            SceneSystem.Instance.LoadSceneNoTransition("None", Stage("start"), Stage("loaded"), Stage("created"), Stage("actived"));
            SceneSystem.Instance.UnLoadScene("Test");
            Frames(5);
            Assert.Equal(new[] { "start Test cover False", "loaded None cover False", "created None cover False", "actived None cover False" }, Probe.log);
            Assert.False(Loaded("Test"));
            Assert.Null(Find<SlowSceneObject>("Test"));
        }

        [Fact]
        public void Job23_TheClockEndsTheDayAddsTheLikesToTheMoneyAndSaves()
        {
            // A six-second day; 3 likes are added right after it starts.
            Boot(6);
            Scenes.menuUI.MouseClick_StartButton();
            Frames(30);
            var time = Find<BattleTimeManager>("Battle");
            ScoreManager.Instance.AddScore(3);
            Assert.Equal("3", Text("Battle", "Score"));
            Assert.Equal("00:05", Text("Battle", "Time"));
            // TimeQuick is not playing at 00:05 but is after 40 more frames, at 00:04.
            Assert.DoesNotContain(AudioSources(), source => source.clip.name == "TimeQuick" && source.isPlaying);
            Frames(40);
            Assert.Equal("00:04", Text("Battle", "Time"));
            Assert.Contains(AudioSources(), source => source.clip.name == "TimeQuick" && source.isPlaying);
            Frames(300);

            // Once time runs out the clock is disabled, time is frozen, and the finish dialog
            // shows the likes. The 3 likes become money and the date moves to 2.
            Assert.False(time.enabled);
            Assert.Equal(0, Time.timeScale);
            Assert.True(Get<GameObject>(Scenes.battleUI, "battleTimerFinishDialog").activeSelf);
            Assert.Equal("今天你获得3点赞哦！", Get<TMP_Text>(Scenes.battleUI, "battleTimerFinishDialog_ContentTextCom").text);
            Assert.Equal(3, SaveInfoSystem.Instance.SaveInfo_Money.moeny);
            Assert.Equal(2, SaveInfoSystem.Instance.SaveInfo_Date.date);
            // Both values are still there after Boot, so the end of the day saved them.
            Boot();
            Assert.Equal(3, SaveInfoSystem.Instance.SaveInfo_Money.moeny);
            Assert.Equal(2, SaveInfoSystem.Instance.SaveInfo_Date.date);
        }

        private static List<AudioSource> AudioSources()
        {
            var sources = new List<AudioSource>();
            // Takes the AudioSource of each child of the AudioSystem object and drops those
            // without a clip, so the callers can read clip.name.
            for (int i = 0; i < AudioSystem.single.transform.childCount; i++) sources.Add(AudioSystem.single.transform.GetChild(i).GetComponent<AudioSource>());
            sources.RemoveAll(source => source.clip == null);
            return sources;
        }

        [Fact]
        public void Job24_ContinueStartsOneFreshBattleAndMenuLeavesIt()
        {
            Boot(2);
            PlayDay(5);
            var oldScore = ScoreManager.Instance;

            // Continue unfreezes time and reloads Battle with a new ScoreManager at 0 and day 2,
            // leaving two scenes loaded and no None scene.
            Scenes.battleUI.MouseClick_BattleTimerFinish_ContinueButton();
            Frames(60);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("Battle", SceneManager.GetActiveScene().name);
            Assert.Equal(2, SceneManager.sceneCount);
            Assert.False(Loaded("None"));
            Assert.NotSame(oldScore, ScoreManager.Instance);
            Assert.Equal(0, ScoreManager.Instance.score);
            Assert.Equal("第2天", Text("Battle", "Date"));

            // 130 frames outlast the two-second day again; the Menu button unfreezes time, unloads
            // Battle, and the date has reached 3.
            Frames(130);
            Assert.Equal(0, Time.timeScale);
            Scenes.battleUI.MouseClick_BattleTimerFinish_MenuButton();
            Frames(30);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(Loaded("Battle"));
            Assert.Equal(3, SaveInfoSystem.Instance.SaveInfo_Date.date);
        }

        [Fact]
        public void Job25_PauseStopsTimeAndSavesTheVolumesSetWhilePaused()
        {
            Boot();
            Scenes.menuUI.MouseClick_StartButton();
            Frames(30);
            var ui = Scenes.battleUI;
            var bgmSlider = Get<UnityEngine.UI.Slider>(ui, "bgmVolumeSliderCom");

            // Pausing freezes time and opens the menu dialog, whose slider shows the current BGM
            // volume.
            ui.MouseClick_MenuButton();
            Assert.Equal(0, Time.timeScale);
            Assert.True(Get<GameObject>(ui, "menuDialogObj").activeSelf);
            Assert.Equal(0.5f, bgmSlider.value);
            bgmSlider.value = 0.25f;
            ui.OnValueChange_BGM(0.25f);
            Assert.Equal(0.25f, AudioSystem.single.BGMVolume);
            ui.MouseClick_MenuDialog_ContinueButton();
            Assert.Equal(1, Time.timeScale);
            Assert.False(Get<GameObject>(ui, "menuDialogObj").activeSelf);

            // Exiting from the pause dialog restores time and returns to Menu; the volume set
            // while paused is still there after Boot.
            ui.MouseClick_MenuButton();
            ui.MouseClick_MenuDialog_ExitButton();
            Frames(30);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.False(Loaded("Battle"));
            Boot();
            Assert.Equal(0.25f, AudioSystem.single.BGMVolume);
        }

        [Fact]
        public void Job26_TheDayNumberShows()
        {
            Boot();
            // A date changed in the save after Boot is what Battle shows, with no SaveData call in
            // between.
            SaveInfoSystem.Instance.SaveInfo_Date.date = 7;
            Scenes.menuUI.MouseClick_StartButton();
            Frames(30);
            Assert.Equal("第7天", Text("Battle", "Date"));
        }

        [Fact]
        public void Job27_AchievementsUnlockOnceWithTheirDayAndPopUp()
        {
            Boot(2);
            // With 7990 money, the 10 likes bring it to 8000 at day end.
            SaveInfoSystem.Instance.SaveInfo_Money.moeny = 7990;
            PlayDay(10);

            var mervel = SaveInfoSystem.Instance.SaveInfo_Mervel;
            // Four achievements finish on day 1 with their day text, Mervel_5 stays unfinished,
            // and Mervel_9 marks index 0 of dateFinishs.
            foreach (var id in new[] { "Mervel_1", "Mervel_2", "Mervel_3", "Mervel_7" })
            {
                Assert.True(mervel.GetMervelInfo(id).curFinish, id);
                Assert.Equal("第1天达成", mervel.GetMervelInfo(id).curFinishText);
            }
            Assert.False(mervel.GetMervelInfo("Mervel_5").curFinish);
            Assert.True(((SaveInfo_Mervel.MervelInfo_Mervel_9)mervel.GetMervelInfo("Mervel_9")).dateFinishs[0]);
            var pool = Get<ObjectPoolManager>(Find<MervelManager>("Battle"), "mervelInfoPool");
            // Four popups show at once and are gone 200 frames later, and their dialogs are back
            // in mervelInfoPool.
            Assert.Equal(4, Popups());
            Frames(200);
            Assert.Equal(0, Popups());
            Assert.Equal(4, pool.transform.childCount);
            Boot();
            Assert.True(SaveInfoSystem.Instance.SaveInfo_Mervel.GetMervelInfo("Mervel_7").curFinish);
        }

        private static int Popups()
        {
            // Counts only active UI_MervelInfoDialog children of mainAreaTransform, skipping other
            // children and hidden ones.
            var area = Get<Transform>(Find<MervelManager>("Battle"), "mainAreaTransform");
            int count = 0;
            for (int i = 0; i < area.childCount; i++)
            {
                if (area.GetChild(i).GetComponent<UI_MervelInfoDialog>() != null && area.GetChild(i).gameObject.activeSelf) count++;
            }
            return count;
        }

        [Fact]
        public void Job30_SavedDataSurvivesARestart()
        {
            Boot();
            var save = SaveInfoSystem.Instance;
            save.SaveInfo_Money.moeny = 321;
            save.SaveInfo_ObjectLevel.youGuo2Level = 1;
            save.SaveInfo_Date.date = 4;
            save.SaveInfo_SystemSetting.audioVolume = 0.75f;
            var streak = (SaveInfo_Mervel.MervelInfo_Mervel_5)save.SaveInfo_Mervel.GetMervelInfo("Mervel_5");
            streak.dateFinish_1 = true;
            ((SaveInfo_Mervel.MervelInfo_Mervel_6)save.SaveInfo_Mervel.GetMervelInfo("Mervel_6")).dateFinishs[9] = true;
            // SaveData writes every value set above before the second Boot reads them.
            save.SaveData();

            Boot();
            save = SaveInfoSystem.Instance;
            Assert.Equal(321, save.SaveInfo_Money.moeny);
            Assert.Equal(1, save.SaveInfo_ObjectLevel.youGuo2Level);
            // rouHe_JiPaiLevel is never set, so -1 is its fresh-save value.
            Assert.Equal(-1, save.SaveInfo_ObjectLevel.rouHe_JiPaiLevel);
            Assert.Equal(4, save.SaveInfo_Date.date);
            // audioVolume from the saved settings is applied to AudioSystem on Boot.
            Assert.Equal(0.75f, AudioSystem.single.AudioVolume);
            Assert.True(((SaveInfo_Mervel.MervelInfo_Mervel_5)save.SaveInfo_Mervel.GetMervelInfo("Mervel_5")).dateFinish_1);
            Assert.True(((SaveInfo_Mervel.MervelInfo_Mervel_6)save.SaveInfo_Mervel.GetMervelInfo("Mervel_6")).dateFinishs[9]);
            // titleName is never set here, yet Mervel_1 still has it after the reload.
            Assert.Equal("鸡排哥", save.SaveInfo_Mervel.GetMervelInfo("Mervel_1").titleName);
        }
    }
}
