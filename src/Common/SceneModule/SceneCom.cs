/*
 * Spawns a configured list of prefabs under this object, then activates a list of preplaced
 * objects and the spawned ones, one at a time, reporting completion through callbacks. The
 * component registers itself with SceneSystem in Awake and unregisters in OnDestroy. Callers run
 * CreateSceneObjects first and call ActiveSceneObjects from its callback, because activation reads
 * the sceneObjects array that creation fills. GetSceneObject searches that same array by name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using MelriRo.Common.SceneModule;

namespace MelriRo.Common.SceneModule
{
    public class SceneCom : MonoBehaviour
    {
        [SerializeField] public string sceneName;
        /// <summary>
        /// Prefabs spawned by CreateSceneObjects. A null entry is logged and leaves a null slot at
        /// the same index in sceneObjects.
        /// </summary>
        [SerializeField] GameObject[] createSceneObjectPrefabs;
        /// <summary>
        /// Objects already in the scene that ActiveSceneObjects turns on before the spawned ones.
        /// Entries are used without a null check.
        /// </summary>
        [SerializeField] GameObject[] defaultSceneObjects;
        /// <summary>
        /// Spawned instances, at the same indices as createSceneObjectPrefabs. It stays null until
        /// CreateSceneObjects is first called.
        /// </summary>
        private GameObject[] sceneObjects;

        private void Awake()
        {
            SceneSystem.Instance.AddScene(this);
        }

        private void OnDestroy()
        {
            SceneSystem.Instance.RemoveScene(this);
        }

        public void CreateSceneObjects(Action _callBack)
        {
            // The array is allocated before any instance exists. A call to ActiveSceneObjects made
            // before the callback therefore passes its null check but finds empty slots, which it
            // logs and skips.
            sceneObjects = new GameObject[createSceneObjectPrefabs.Length];
            StartCoroutine(CreateSceneObjectsInCoroutine());
            
            IEnumerator CreateSceneObjectsInCoroutine()
            {
                for (int i = 0; i < createSceneObjectPrefabs.Length; i++)
                {
                    var prefab = createSceneObjectPrefabs[i];
                    
                    if (prefab == null)
                    {
                        Debug.LogError($"CreateSceneObjectsInCoroutine:索引为{i}的预制体为null，跳过创建该物体");
                        continue; // 继续创建下一个
                    }   
                    //存储
                    sceneObjects[i] = Instantiate(prefab,transform,false);
                    // One instance is created per frame, so N non-null prefabs take N frames
                    // before the callback runs. A skipped prefab costs no frame.
                    yield return null;
                }
                
                //回调执行
                _callBack?.Invoke();
            }
        }

        public void ActiveSceneObjects(Action _callBack)
        {
            StartCoroutine(ActiveSceneObjectsInCoroutine());
            // Activates the default objects first, then the spawned ones, strictly one after
            // another. The callback never fires if sceneObjects was never allocated.
            IEnumerator ActiveSceneObjectsInCoroutine()
            {
                // 0. 前置校验：确保动态数组不为null
                if (sceneObjects == null)
                {
                    Debug.LogError($"ActiveSceneObjects: sceneObjects数组为null，无法执行激活逻辑");
                    yield break;
                }

                // ===== 第一步：激活静态预制体（defaultSceneObjects）=====
                for (int i = 0; i < defaultSceneObjects.Length; i++)
                {
                    GameObject sceneObj = defaultSceneObjects[i];
                    var sceneObjInterface = sceneObj.GetComponent<ISceneObject>();
                    
                    if (sceneObjInterface != null)
                    {
                        // An object implementing ISceneObject controls its own activation and
                        // reports completion through the callback, and the coroutine waits for
                        // that before moving on. If Active calls the callback immediately, the
                        // wait loop is never entered.
                        bool isWait = true;
                        float waitTimer = 0f;

                        sceneObjInterface.Active(() =>
                        {
                            isWait = false;
                        });
                        while (isWait)
                        {
                            waitTimer += Time.deltaTime;
                            // The timeout is 5 seconds of accumulated Time.deltaTime, which is
                            // scaled game time. After it the object is skipped, and a later
                            // callback only sets a local that nothing reads any more.
                            if (waitTimer > 5f)
                            {
                                Debug.LogError($"ActiveSceneObjects: 索引{i}的物体为{sceneObj.name}长时间没有执行激活回调，跳过该物体");
                                isWait = false;
                            }
                            yield return null;
                        }
                    }
                    else
                    {
                        // An object without ISceneObject is simply enabled and costs no frame.
                        sceneObj.SetActive(true);
                    }
                }

                // ===== 第二步：激活动态生成的预制体（sceneObjects）=====
                for (int i = 0; i < sceneObjects.Length; i++)
                {
                    GameObject sceneObj = sceneObjects[i];
                    
                    // 校验动态数组中的物体是否有效
                    if (sceneObj == null)
                    {
                        Debug.LogError($"ActiveSceneObjects: 索引{i}的物体为null，跳过该物体");
                        continue;
                    }

                    var sceneObjInterface = sceneObj.GetComponent<ISceneObject>();
                    
                    if (sceneObjInterface != null)
                    {
                        bool isWait = true;
                        float waitTimer = 0f;

                        sceneObjInterface.Active(() =>
                        {
                            isWait = false;
                        });
                        while (isWait)
                        {
                            waitTimer += Time.deltaTime;
                            if (waitTimer > 5f)
                            {
                                Debug.LogError($"ActiveSceneObjects: 索引{i}的物体为{sceneObj.name}长时间没有执行激活回调，跳过该物体");
                                isWait = false;
                            }
                            yield return null;
                        }
                    }
                    else
                    {
                        sceneObj.SetActive(true);
                    }
                }

                // ===== 全部激活完成，执行回调 =====
                _callBack?.Invoke();
            }
        }

        /// <summary>
        /// Compares each instance's current name, which Unity sets to the prefab name plus
        /// "(Clone)" on instantiation unless it is renamed. Returns the first match, or null if
        /// none matches. sceneObjects must already be allocated by CreateSceneObjects.
        /// </summary>
        public GameObject GetSceneObject(string _sceneObjectName)
        {
            for (int i = 0; i < sceneObjects.Length; i++)
            {
                if (sceneObjects[i] != null && sceneObjects[i].name == _sceneObjectName)
                {
                    return sceneObjects[i];
                }
            }

            return null;
        }
    }
}
