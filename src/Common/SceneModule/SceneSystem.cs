using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelriRo.Common.SceneModule
{
    /// <summary>
    /// 场景系统：常驻，读取场景并由场景的 SceneCom 创建、激活物体
    /// </summary>
    public class SceneSystem : MonoBehaviour
    {
        public static SceneSystem Instance { get; private set; }

        /// <summary>
        /// 过渡遮罩
        /// </summary>
        [SerializeField] private GameObject transitionObj;

        /// <summary>
        /// Filled through AddScene and RemoveScene. Lookup by sceneName takes the first match.
        /// </summary>
        private List<SceneCom> sceneComs = new List<SceneCom>();

        private void Awake()
        {
            // Survives scene loads, so it can drive loading from any scene.
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        public void AddScene(SceneCom _sceneCom)
        {
            sceneComs.Add(_sceneCom);
        }

        public void RemoveScene(SceneCom _sceneCom)
        {
            sceneComs.Remove(_sceneCom);
        }

        /// <summary>
        /// 带过渡读取场景
        /// </summary>
        /// <param name="_onStart">遮罩显示前</param>
        /// <param name="_onTransitionShow">遮罩显示后、读取前</param>
        /// <param name="_onLoaded">新场景已读取并激活</param>
        /// <param name="_onCreated">场景物体已创建</param>
        /// <param name="_onActived">场景物体已激活</param>
        /// <param name="_onFinish">遮罩关闭后</param>
        public void LoadScene(string _sceneName, Action _onStart, Action _onTransitionShow, Action _onLoaded, Action _onCreated, Action _onActived, Action _onFinish)
        {
            // The coroutine runs on this persistent object, so it keeps going if the calling scene
            // is unloaded.
            StartCoroutine(LoadSceneInCoroutine());

            IEnumerator LoadSceneInCoroutine()
            {
                _onStart?.Invoke();
                transitionObj.SetActive(true);
                // Wait one frame so the mask is drawn before loading starts.
                yield return null;
                _onTransitionShow?.Invoke();
                // The mask stays up until objects are created and activated.
                yield return LoadSceneObjects(_sceneName, _onLoaded, _onCreated, _onActived);
                transitionObj.SetActive(false);
                _onFinish?.Invoke();
            }
        }

        /// <summary>
        /// 不带过渡读取场景
        /// </summary>
        public void LoadSceneNoTransition(string _sceneName, Action _onStart, Action _onLoaded, Action _onCreated, Action _onActived)
        {
            StartCoroutine(LoadSceneInCoroutine());

            IEnumerator LoadSceneInCoroutine()
            {
                _onStart?.Invoke();
                yield return LoadSceneObjects(_sceneName, _onLoaded, _onCreated, _onActived);
            }
        }

        private IEnumerator LoadSceneObjects(string _sceneName, Action _onLoaded, Action _onCreated, Action _onActived)
        {
            // Additive load: scenes already loaded stay loaded until UnLoadScene is called.
            yield return SceneManager.LoadSceneAsync(_sceneName, LoadSceneMode.Additive);
            // Instantiated objects go to the active scene, so the new scene must be active before
            // objects are created.
            SceneManager.SetActiveScene(SceneManager.GetSceneByName(_sceneName));
            _onLoaded?.Invoke();
            // The loaded scene's SceneCom must already be registered. If none matches, Find
            // returns null and the next line throws.
            SceneCom sceneCom = sceneComs.Find(item => item.sceneName == _sceneName);
            // Poll each frame until the callback clears the flag. Creation must finish before
            // activation starts.
            bool isWait = true;
            sceneCom.CreateSceneObjects(() => isWait = false);
            while (isWait)
            {
                yield return null;
            }
            _onCreated?.Invoke();
            isWait = true;
            sceneCom.ActiveSceneObjects(() => isWait = false);
            while (isWait)
            {
                yield return null;
            }
            _onActived?.Invoke();
        }

        public void UnLoadScene(string _sceneName)
        {
            // Not awaited, so the scene is still present for some frames after this returns.
            SceneManager.UnloadSceneAsync(_sceneName);
        }
    }
}
