// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes by name, built by what the
// host registers for each name. Not Unity's code; written from how the game calls it. See README.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal SceneData data;
        public string name => data?.name;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;

        public GameObject[] GetRootGameObjects()
        {
            var roots = new List<GameObject>();
            foreach (var go in SceneManager.objects)
            {
                if (go.transform.parent == null && go.scene.data == data && !go.IsDestroyed) roots.Add(go);
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene _a, Scene _b) => _a.data == _b.data;
        public static bool operator !=(Scene _a, Scene _b) => _a.data != _b.data;
        public override bool Equals(object _other) => _other is Scene scene && scene == this;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    internal class SceneData
    {
        public string name;
        public bool loaded = true;
    }

    /// <summary>A load or unload; a coroutine that yields it resumes once it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Action complete;
        internal bool isDone;
    }

    /// <summary>A load is done at the next frame: the objects a scene name builds are made then, not in the call.</summary>
    public static class SceneManager
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly List<Scene> scenes = new List<Scene> { new Scene { data = new SceneData { name = "Untitled" } } };
        private static Scene active = scenes[0];
        private static Scene? loading;
        private static readonly List<AsyncOperation> pending = new List<AsyncOperation>();
        internal static readonly Scene dontDestroyOnLoadScene = new Scene { data = new SceneData { name = "DontDestroyOnLoad" } };

        internal static void Reset()
        {
            foreach (var go in objects.ToArray())
            {
                if (go.transform.parent == null) go.DestroyNow();
            }
            objects.Clear();
            pending.Clear();
            scenes.RemoveRange(1, scenes.Count - 1);
            active = scenes[0];
        }

        internal static Scene SceneForNewObjects => loading ?? active;
        internal static void Remember(GameObject _object) => objects.Add(_object);
        internal static void Forget(GameObject _object) => objects.Remove(_object);

        /// <summary>Host side: what loading _sceneName builds, as the scene file would.</summary>
        public static void RegisterScene(string _sceneName, Action _build) => builders[_sceneName] = _build;

        public static int sceneCount => scenes.Count;
        public static Scene GetActiveScene() => active;

        public static Scene GetSceneByName(string _name) => scenes.Find(scene => scene.name == _name);

        public static bool SetActiveScene(Scene _scene)
        {
            if (!_scene.isLoaded) return false;
            active = _scene;
            return true;
        }

        /// <summary>Loads additively, the only way the game loads; the scene is not loaded until the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string _sceneName, LoadSceneMode _mode)
        {
            if (!builders.TryGetValue(_sceneName, out var build)) throw new ArgumentException($"Scene '{_sceneName}' couldn't be loaded: it is not registered.");
            var scene = new Scene { data = new SceneData { name = _sceneName, loaded = false } };
            scenes.Add(scene);
            var operation = new AsyncOperation();
            operation.complete = () =>
            {
                loading = scene;
                try { build(); }
                finally { loading = null; }
                scene.data.loaded = true;
            };
            pending.Add(operation);
            return operation;
        }

        /// <summary>At the start of a frame: builds the scenes whose loads were asked for before it.</summary>
        internal static void CompleteLoads()
        {
            var done = pending.ToArray();
            pending.Clear();
            foreach (var operation in done)
            {
                operation.complete();
                operation.isDone = true;
            }
        }

        public static AsyncOperation UnloadSceneAsync(string _sceneName)
        {
            var scene = GetSceneByName(_sceneName);
            if (!scene.IsValid()) return null;
            foreach (var root in scene.GetRootGameObjects()) root.DestroyNow();
            scene.data.loaded = false;
            scenes.Remove(scene);
            if (active == scene && scenes.Count > 0) active = scenes[0];
            return new AsyncOperation { isDone = true };
        }
    }
}
