/*
 * Brings a role into the scene each time its object is enabled, and releases it again when freed.
 * ObjectActive puts the role at a move-in point through Logic_Move, then walks it to a spot. Only
 * on arrival does it set up the order through Logic_Task when hasTask is set, turn on the collider
 * and the wandering object, and raise a "ShowTalk" event anchored to talkPropTransform.
 * ObjectGetFree switches the collider and the wandering object back off and clears the order
 * through Logic_Task.Clear.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.UI;
using MelriRo.Common.Event;
using MelriRo.Scene.Battle;

using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MelriRo.Object.Role
{
    public class Logic_ObjectActive_Role : MonoBehaviour, IObjectActiveCom, ILogicElement
    {
        //==================================================[私有]===================================================

        #region [组件]

        [Header("组件")]

        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private Transform talkPropTransform;

        #endregion

        #region [属性]

        [Header("属性")]

        [SerializeField] private MonoBehaviour attribute_TaskFailTimeMono;

        #endregion

        #region [逻辑]

        [Header("逻辑")]

        [SerializeField] private Logic_Move logic_MoveCom;
        [SerializeField] private Logic_RandomMove logic_RandomMoveMono;
        [SerializeField] private Logic_Task logic_TaskMono;

        #endregion

        /// <summary>
        /// Cast once in Awake from the serialized MonoBehaviour, so the referenced component must
        /// implement IAttribute_Float; otherwise this stays null and setting Value in the arrival
        /// callback throws.
        /// </summary>
        private IAttribute_Float attribute_TaskFailTime;

        private void Awake()
        {
            attribute_TaskFailTime = attribute_TaskFailTimeMono as IAttribute_Float;
        }

        private void OnEnable()
        {
            // Runs on every enable, so a pooled role that is re-enabled goes through the whole
            // entry again.
            ObjectActive();
        }

        public void ObjectActive()
        {
            //随机一个移入位置
            Vector3 randomInPosition = logic_MoveCom.GetMoveInPosition();
            logic_MoveCom.MovePosition(randomInPosition);

            //如果接收了订单
            if (logic_TaskMono.hasTask)
            {
                        // The order branch walks to a spot near the entry point, while the other
                        // branch picks any random position.
                        Vector3 moveToInPosition = logic_MoveCom.GetRandomNearPosition();
                        logic_MoveCom.MoveToWards(moveToInPosition, () =>
                        {
                            // The count is rolled first because both the fail time and RandomTask
                            // read taskCount. The fail time is set before RandomTask, which
                            // restarts the timer at zero. Example: 3 tasks give 60 + 3 * 12 = 96.
                            logic_TaskMono.RandomTaskCount();

                            attribute_TaskFailTime.Value = 60 + logic_TaskMono.taskCount * 12f;

                            logic_TaskMono.RandomTask(logic_TaskMono.taskCount);

                            Debug.Log(logic_TaskMono.taskCount);

                            // The collider and the wandering component come on only after arrival,
                            // so the role can't be interacted with and doesn't wander while
                            // walking in.
                            colliderCom.gameObject.SetActive(true);
                            logic_RandomMoveMono.gameObject.SetActive(true);

                            EventManager.Instance.Trigger_Event("ShowTalk", new EventArgs_TalkInfo()
                            {
                                followTransform = talkPropTransform,
                                talkContent = $"老板！我要这个...."
                            });
                        });
            }
            else
            {
                        Vector3 moveToPosition = logic_MoveCom.GetRandomPosition();
                        logic_MoveCom.MoveToWards(moveToPosition, () =>
                        {
                            colliderCom.gameObject.SetActive(true);
                            logic_RandomMoveMono.gameObject.SetActive(true);

                            EventManager.Instance.Trigger_Event("ShowTalk", new EventArgs_TalkInfo()
                            {
                                followTransform = talkPropTransform,
                                talkContent = $"咳咳...我就是来蹭个热度！"
                            });
                        }
                        );
            }
        }

        public void ObjectGetFree()
        {
            // These are the same two objects that the arrival callbacks switch on.
            colliderCom.gameObject.SetActive(false);
            logic_RandomMoveMono.gameObject.SetActive(false);
            logic_TaskMono.Clear();
        }
    }
}
