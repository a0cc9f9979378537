using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelriRo.Play
{
    /// <summary>
    /// Starts the game on the engine stand-in and plays one short session as a player would, pressing
    /// the buttons as the UI does, and prints what the game shows and what it saved.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "MelriRo.Play");
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
            Scenes.Register();
            Scenes.Boot();
            Show(1);

            Scenes.menuUI.MouseClick_StartButton();
            Show(1);
            Engine.Run(Scenes.battleSeconds);
            Show(0.1f);

            Scenes.battleUI.MouseClick_BattleTimerFinish_MenuButton();
            Show(1);
            Scenes.menuUI.MouseClick_UpdateButton();
            Show(1);
            Scenes.updateUI.MouseClick_ExitButton();
            Show(1);

            foreach (var file in Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Save"), "SaveInfo_*.json"))
            {
                Console.WriteLine($"saved {Path.GetFileName(file)}: {File.ReadAllText(file)}");
            }
            return 0;
        }

        /// <summary>Runs _seconds of frames, then prints the loaded scenes and every text they show.</summary>
        private static void Show(float _seconds)
        {
            Engine.Run(_seconds);
            var active = SceneManager.GetActiveScene();
            Console.WriteLine($"== {active.name} ({SceneManager.sceneCount} scenes loaded)");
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
