/*
 * Keeps a role's order: task copies drawn from so_TaskInfoPrefabs, the rows that show them, the
 * fail timer, and the payout once every task is done. RandomTask builds the set and resets the
 * timer, and RefreshUI fills pooled rows under mainAreaTransform. SubmitTaskObject matches a
 * handed-in object to one task and, when all are finished, pays out through the QianZhuo object's
 * ILogic_Interaction. Update advances the timer while hasTask is set and the order is unfinished,
 * and fires ontaskFail on timeout. Clear destroys the copies and resets hasTask and the timer.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.UI;
using MelriRo.Scene.Battle;

using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelriRo.Object.Role
{
    public class Logic_Task : MonoBehaviour, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;

        [SerializeField] private Transform uiTransform;
        [SerializeField] private Transform mainAreaTransform;
        [SerializeField] private ObjectPoolManager taskInfoPool;
        [SerializeField] private Transform talkPropTransform;

        [Header("资源")]
        [SerializeField] private SO_TaskInfo[] so_TaskInfoPrefabs;

        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_TaskFailTimeMono;
        [SerializeField] private MonoBehaviour attribute_TaskFailTimerMono;

        [Header("私有")]
        [SerializeField] public int taskCount;

        [SerializeField] public Vector2Int taskRandomCount;
        [SerializeField] public System.Action ontaskFinish;
        [SerializeField] public System.Action ontaskFail;
        private SO_TaskInfo[] so_TaskInfos;
        /// <summary>
        /// Set once every task is finished; it stops Update's timer so a completed order can't time
        /// out.
        /// </summary>
        private bool isFinish;

        public bool hasTask;

        private IAttribute_Float attribute_TaskFailTime;
        private IAttribute_Float attribute_TaskFailTimer;

        /// <summary>
        /// Found by scanning root objects in Start; it is needed to reach the QianZhuo object when
        /// paying out.
        /// </summary>
        private SceneObject_Objects sceneObject_ObjectsMono;

        private void Awake()
        {
            attribute_TaskFailTime = attribute_TaskFailTimeMono as IAttribute_Float;
            attribute_TaskFailTimer = attribute_TaskFailTimerMono as IAttribute_Float;

            taskCount = UnityEngine.Random.Range(taskRandomCount.x, taskRandomCount.y);
        }

        private void Start()
        {
            // Takes the first root object carrying SceneObject_Objects; if none has one, the field
            // ends up null.
            var rootList = SceneManager.GetActiveScene().GetRootGameObjects();
            foreach (var item in rootList)
            {
                sceneObject_ObjectsMono = item.GetComponent<SceneObject_Objects>();
                if (sceneObject_ObjectsMono != null)
                {
                    break;
                }
            }
        }

        public void Clear()
        {
            // Each element is a runtime copy made by Instantiate in RandomTask, so it is destroyed
            // here rather than left behind.
            if (so_TaskInfos != null)
            {
                for (int i = 0; i < so_TaskInfos.Length; i++)
                {
                    if (so_TaskInfos[i] != null)
                    {
                        Destroy(so_TaskInfos[i]);
                    }
                }
            }
            so_TaskInfos = null;
            hasTask = false;
            attribute_TaskFailTimer.Value = 0;
        }

        public void RandomTaskCount()
        {
            // The +1 makes y reachable, since the int overload of Random.Range excludes its max:
            // (1, 3) yields 1, 2 or 3.
            taskCount = UnityEngine.Random.Range(taskRandomCount.x, taskRandomCount.y + 1);
        }

        public void RandomTask(int _count)
        {
            // Each slot gets its own Instantiate copy of a randomly chosen prefab. The same prefab
            // can appear more than once, and finishing one copy leaves the others and the asset
            // untouched.
            so_TaskInfos = new SO_TaskInfo[_count];
            for (int i = 0; i < so_TaskInfos.Length; i++)
            {
                so_TaskInfos[i] = Instantiate(so_TaskInfoPrefabs[UnityEngine.Random.Range(0, so_TaskInfoPrefabs.Length)]);
            }
            RefreshUI();
            // The timer restarts and isFinish clears so Update counts this new order from zero.
            attribute_TaskFailTimer.Value = 0;
            isFinish = false;
        }

        public void RefreshUI()
        {
            if (so_TaskInfos == null)
            {
                uiTransform.gameObject.SetActive(false);
                return;
            }
            uiTransform.gameObject.SetActive(true);

            // Grows the row list from the pool until there is one child per task; for example, 1
            // child and 3 tasks takes 2 rows. Extra children are only deactivated, so they stay
            // under mainAreaTransform for the next order.
            for (int i = mainAreaTransform.childCount; i < so_TaskInfos.Length; i++)
            {
                taskInfoPool.GetFreeObject.transform.SetParent(mainAreaTransform);
            }
            for (int i = so_TaskInfos.Length; i < mainAreaTransform.childCount; i++)
            {
                mainAreaTransform.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < so_TaskInfos.Length; i++)
            {
                Transform tran = mainAreaTransform.GetChild(i);
                tran.gameObject.SetActive(true);
                // Each active row is rebound to its task, and the row hooks that task's onFinish.
                tran.GetComponent<UI_TaskDialog_TaskInfoMono>().SetTaskInfo(so_TaskInfos[i]);
            }
        }

        public void SubmitTaskObject(GameObject _obj)
        {
            // The submitted object must carry an AttributeCom holding an object type and the
            // "Attribute_ObjectTypeHashSet_ShuaJiang" set. That set's ObjectTypes is compared
            // against each task's containsTiaoLiaoObjectTypes.
            AttributeCom attributeCom = _obj.GetComponent<AttributeCom>();
            IAttribute_ObjectType objectType = attributeCom.GetAttribute<IAttribute_ObjectType>();
            IAttribute_ObjectTypeHashSet typeHashSetCom = attributeCom.GetAttribute<IAttribute_ObjectTypeHashSet>("Attribute_ObjectTypeHashSet_ShuaJiang");

            // Candidates are the unfinished tasks whose type equals the object's type.
            List<SO_TaskInfo> canFinishTaskList = new List<SO_TaskInfo>();
            for (int i = 0; i < so_TaskInfos.Length; i++)
            {
                if (!so_TaskInfos[i].isFinish && so_TaskInfos[i].taskObjectType == objectType.ObjectType)
                {
                    canFinishTaskList.Add(so_TaskInfos[i]);
                }
            }

            // With no candidate, no task advances and only a talk line is shown.
            if (canFinishTaskList.Count == 0)
            {
                EventManager.Instance.Trigger_Event("ShowTalk", new EventArgs_TalkInfo()
                {
                    followTransform = talkPropTransform,
                    talkContent = $"虽然不是我想要的，但是白嫖它不香嘛！"
                });
            }
            else
            {
                SO_TaskInfo so_TaskInfo = null;
                // Prefers the first candidate whose required TiaoLiao set exactly matches the
                // object's set. If none matches, the first candidate of the right type takes the
                // object anyway.
                for (int i = 0; i < canFinishTaskList.Count; i++)
                {
                    SO_TaskInfo info = canFinishTaskList[i];
                    if (AreEqual(info.containsTiaoLiaoObjectTypes, typeHashSetCom.ObjectTypes))
                    {
                        so_TaskInfo = info;
                        break;
                    }
                }
                if (so_TaskInfo == null)
                {
                    so_TaskInfo = canFinishTaskList[0];
                }

                so_TaskInfo.SubmitTaskObject(_obj);
                // The row bound to this task listens on onFinish and greys itself out.
                so_TaskInfo.onFinish?.Invoke();

                // Reads each task's isFinish after the submit, so the order completes only once
                // every task reports finished.
                bool allFinished = true;
                for (int i = 0; i < so_TaskInfos.Length; i++)
                {
                    if (!so_TaskInfos[i].isFinish)
                    {
                        allFinished = false;
                        break;
                    }
                }

                if (allFinished)
                {
                    isFinish = true;
                    ontaskFinish?.Invoke();
                    uiTransform.gameObject.SetActive(false);

                    // The payout is the sum of the task rewards plus a speed bonus. Mathf.Lerp
                    // clamps its fraction to 0..1, so the bonus always lands between 0 and 3.
                    int reward = 0;
                    for (int i = 0; i < so_TaskInfos.Length; i++)
                    {
                        reward += so_TaskInfos[i].reward;
                    }
                    float elapsedFraction = attribute_TaskFailTimer.Value / attribute_TaskFailTime.Value;
                    // Speed bonus of 3 down to 0: at half the time Lerp gives 1.5, which rounds to 2.
                    reward += Mathf.RoundToInt(Mathf.Lerp(3, 0, elapsedFraction));

                    ILogic_Interaction interactionLogic = sceneObject_ObjectsMono.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.QianZhuo).GetComponent<LogicCom>().GetLogic<ILogic_Interaction>();
                    for (int i = 0; i < reward; i++)
                    {
                        // One GainInteraction call per reward point, each passing this role's
                        // mainObject.
                        interactionLogic.GainInteraction(mainObject);
                    }
                }
            }
        }

        private void Update()
        {
            // The timer runs only while an order is live and unfinished.
            if (!hasTask)
            {
                return;
            }
            if (isFinish)
            {
                return;
            }
            attribute_TaskFailTimer.Value += Time.deltaTime;
            // The fail callback fires once, because hasTask is cleared and later frames return
            // early. The timer keeps its value until Clear or RandomTask resets it.
            if (attribute_TaskFailTimer.Value >= attribute_TaskFailTime.Value)
            {
                ontaskFail?.Invoke();
                hasTask = false;
                uiTransform.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Compares an array with a set. They are equal when both are null, or when the lengths
        /// match and every array element is in the set. For example, [A, B] against {B, A} is
        /// equal, while [A] against {A, B} fails on length.
        /// </summary>
        public static bool AreEqual(IAttribute_ObjectType.ObjectTypeEnum[] set1, HashSet<IAttribute_ObjectType.ObjectTypeEnum> set2)
        {
            // 判断是否为 null
            if (set1 == null && set2 == null)
            {
                return true;
            }
            if (set1 == null || set2 == null)
            {
                return false;
            }

            // 判断长度是否相同
            if (set1.Length != set2.Count)
            {
                return false;
            }

            // 判断是否包含相同的元素
            foreach (var element in set1)
            {
                if (!set2.Contains(element))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
