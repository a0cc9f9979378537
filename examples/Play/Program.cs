using System;
using System.IO;
using MelriRo.Logic.Attribute;
using MelriRo.Object.Role;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using static MelriRo.Play.Player;

namespace MelriRo.Play
{
    /// <summary>
    /// Starts the game on the engine stand-in and plays one short session as a player would: a day
    /// in which the first customer with an order is served and its coins collected, the finish
    /// dialog, a look at the shop, and back to the menu. It prints what the game shows and what it
    /// saved, and stops by itself.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MelriRo.Play");
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
            UnityEngine.Random.InitState(1);
            Scenes.battleSeconds = 60;
            Scenes.Register();
            Scenes.Boot();
            Show(1);

            Scenes.menuUI.MouseClick_StartButton();
            Show(1);
            Logic_Task customer = null;
            for (int i = 0; i < 60 * 20 && customer == null; i++)
            {
                Frames();
                customer = WaitingCustomer();
            }
            foreach (var task in Tasks(customer))
            {
                var bag = Cook(task.taskObjectType);
                while (customer.GetComponent<MelriRo.Logic.Logic.Logic_Move>().enabled) Frames();
                Drag(bag, customer.gameObject);
                Console.WriteLine($"-- served {bag.name} to {customer.name} at {customer.transform.position}: done {task.isFinish}, reward {task.reward}");
            }
            Show(1.5f);
            Touch(0, TouchPhase.Began, Screen(-590, -30));
            for (int x = -590; x <= 990; x += 20) Touch(0, TouchPhase.Moved, Screen(x, -30));
            Touch(0, TouchPhase.Ended, Screen(990, -30));
            Show(1);
            while (Time.timeScale > 0) Frames();
            Show(0.1f);

            Scenes.battleUI.MouseClick_BattleTimerFinish_MenuButton();
            Show(1);
            Scenes.menuUI.MouseClick_UpdateButton();
            Show(1);
            Tap(Build.Find(Root("Markers"), "DaoZi").transform.GetChild(0).gameObject);
            Show(0.1f);
            Scenes.buyDialog.MouseClick_ExitButton();
            Scenes.updateUI.MouseClick_ExitButton();
            Show(1);

            foreach (var file in Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Save"), "SaveInfo_*.json"))
            {
                Console.WriteLine($"saved {Path.GetFileName(file)}: {File.ReadAllText(file)}");
            }
            return 0;
        }

        private static SO_TaskInfo[] Tasks(Logic_Task _task) => Build.Get<SO_TaskInfo[]>(_task, "so_TaskInfos");

        /// <summary>A customer who stands at the stall with an order of one item.</summary>
        private static Logic_Task WaitingCustomer()
        {
            var units = Root("Units").transform;
            for (int i = 0; i < units.childCount; i++)
            {
                foreach (var role in units.GetChild(i).GetComponent<ObjectPoolManager>().GetBusyObjects)
                {
                    var task = role.GetComponent<Logic_Task>();
                    if (task != null && task.hasTask && Tasks(task)?.Length == 1 && Build.Find(role, "Collider").activeSelf) return task;
                }
            }
            return null;
        }

        /// <summary>Runs _seconds of frames, then prints the loaded scenes, the music and every text they show.</summary>
        private static void Show(float _seconds)
        {
            Engine.Run(_seconds);
            var active = SceneManager.GetActiveScene();
            var music = AudioSystem.single.GetComponent<AudioSource>();
            Console.WriteLine($"== {active.name} ({SceneManager.sceneCount} scenes loaded, music {music.clip?.name} {(music.isPlaying ? "playing" : "stopped")} at {music.volume})");
            foreach (var root in active.GetRootGameObjects()) PrintTexts(root.transform);
        }

        private static void PrintTexts(Transform _transform)
        {
            if (!_transform.gameObject.activeInHierarchy) return;
            var text = _transform.GetComponent<TMP_Text>();
            if (text != null) Console.WriteLine($"   {_transform.parent?.name}/{text.name}: {text.text}");
            for (int i = 0; i < _transform.childCount; i++) PrintTexts(_transform.GetChild(i));
        }
    }
}
