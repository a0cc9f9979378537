// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, coroutines, time and the frame loop.
// Not Unity's code; written from how the game calls it. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's per-frame cycle: Engine.Step advances the clock, runs fixed steps, starts
    /// new behaviours, sends Update, resumes each coroutine's stack of nested routines, then sends
    /// LateUpdate and runs queued destroys.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield, then once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(_routine);
            coroutines.Add(coroutine);
            coroutine.Step(this);
            return coroutine;
        }

        public void StopCoroutine(Coroutine _coroutine)
        {
            if (_coroutine == null) return;
            _coroutine.done = true;
            coroutines.Remove(_coroutine);
        }

        public void StopAllCoroutines()
        {
            foreach (var coroutine in coroutines) coroutine.done = true;
            coroutines.Clear();
        }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float _seconds) { seconds = _seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object waitFor;
        private float waited;

        internal Coroutine(IEnumerator _routine) { stack.Push(_routine); }

        /// <summary>Resumes the routine if what it waits for is over.</summary>
        internal void Step(MonoBehaviour _owner)
        {
            switch (waitFor)
            {
                case WaitForSeconds wait:
                    waited += Time.deltaTime;
                    if (waited < wait.seconds) return;
                    break;
                case Coroutine other when !other.done:
                    return;
                case SceneManagement.AsyncOperation operation when !operation.isDone:
                    return;
            }
            while (!done)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) { Finish(_owner); return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = top.Current;
                waited = 0;
                return;
            }
        }

        private void Finish(MonoBehaviour _owner)
        {
            done = true;
            _owner.coroutines.Remove(this);
        }
    }

    public static class Time
    {
        internal static bool inFixedUpdate;
        private static float frameDeltaTime;
        public static float timeScale { get; set; } = 1;
        public static float unscaledDeltaTime { get; private set; }
        public static float deltaTime => inFixedUpdate ? fixedDeltaTime : frameDeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void Advance(float _unscaled)
        {
            unscaledDeltaTime = _unscaled;
            // No cap is applied, unlike Unity, which limits a frame's delta to
            // Time.maximumDeltaTime, so one long step here runs every pending fixed step.
            frameDeltaTime = _unscaled * timeScale;
        }
    }

    /// <summary>
    /// The stand-in's host side: the frame loop that the real engine runs by itself. A host calls
    /// Engine.Step (or Engine.Run) to advance frames.
    /// </summary>
    public static class Engine
    {
        private static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static float fixedTime;

        internal static void Register(Behaviour _behaviour) => behaviours.Add(_behaviour);

        internal static IEnumerable<T> Live<T>() where T : Behaviour
        {
            foreach (var behaviour in behaviours)
            {
                if (behaviour is T result && !behaviour.IsDestroyed) yield return result;
            }
        }

        /// <summary>Calls a life-cycle message by name, private ones included, as Unity does.</summary>
        internal static void Call(Behaviour _behaviour, string _message)
        {
            var method = Find(_behaviour.GetType(), _message);
            method?.Invoke(_behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        private static MethodInfo Find(Type _type, string _message)
        {
            if (methods.TryGetValue((_type, _message), out var found)) return found;
            for (Type t = _type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methods[(_type, _message)] = found;
            return found;
        }

        /// <summary>Host side: runs one frame of _deltaTime unscaled seconds.</summary>
        public static void Step(float _deltaTime = 1f / 60f)
        {
            Time.Advance(_deltaTime);
            Input.BeginFrame();
            SceneManagement.SceneManager.CompleteLoads();
            behaviours.RemoveAll(behaviour => behaviour.IsDestroyed);
            var live = behaviours.ToArray();
            fixedTime += Time.deltaTime;
            Time.inFixedUpdate = true;
            // A behaviour not yet started gets no FixedUpdate in its first frame, because Start is
            // sent after this loop; Unity sends Start before the first FixedUpdate.
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Each(live, "FixedUpdate");
            }
            Time.inFixedUpdate = false;
            foreach (var behaviour in live)
            {
                if (behaviour is MonoBehaviour mono && !mono.started && mono.isActiveAndEnabled && !mono.IsDestroyed)
                {
                    mono.started = true;
                    Call(mono, "Start");
                }
            }
            Each(live, "Update");
            foreach (var behaviour in live)
            {
                if (!(behaviour is MonoBehaviour mono) || mono.IsDestroyed) continue;
                foreach (var coroutine in mono.coroutines.ToArray())
                {
                    // An inactive game object only pauses its coroutines here; Unity stops them
                    // when the object is deactivated, so they never resume.
                    if (!coroutine.done && mono.gameObject.activeInHierarchy) coroutine.Step(mono);
                }
            }
            foreach (var behaviour in live)
            {
                if (!behaviour.IsDestroyed) behaviour.Advance(_deltaTime);
            }
            Each(live, "LateUpdate");
            var queue = destroyQueue.ToArray();
            destroyQueue.Clear();
            foreach (var item in queue) item.DestroyNow();
            Input.EndFrame();
        }

        /// <summary>Host side: destroys every object and scene and restores the clock, for a fresh start.</summary>
        public static void Reset()
        {
            SceneManagement.SceneManager.Reset();
            behaviours.Clear();
            destroyQueue.Clear();
            Time.timeScale = 1;
            Input.SetMouse(Vector3.zero, false);
            Input.EndFrame();
        }

        /// <summary>Host side: runs frames until _seconds of unscaled time have passed.</summary>
        public static void Run(float _seconds, float _deltaTime = 1f / 60f)
        {
            for (float t = 0; t < _seconds; t += _deltaTime) Step(_deltaTime);
        }

        private static void Each(Behaviour[] _live, string _message)
        {
            foreach (var behaviour in _live)
            {
                if (behaviour.IsDestroyed || !behaviour.isActiveAndEnabled) continue;
                if (behaviour is MonoBehaviour mono && !mono.started) continue;
                var method = Find(behaviour.GetType(), _message);
                method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }
}
