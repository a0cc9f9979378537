/*
 * Runs HeiXiongJing's task-fail punishment. Punish plays the Attack timeline, listens for Spine
 * events, disables the collider and random-move objects, and plays the start sound. The Spine
 * Attack event makes the scene's CaiBan object BePunish, and the Finish event stops listening and
 * calls back the caller of Punish. The callback field is the only state shared between Punish and
 * the event handler.
 */
using System;
using MelriRo.Logic.Logic;
using UnityEngine;
namespace MelriRo.Object.Role.HeiXiongJing
{
    public class Logic_TaskFail_Punish_Role_HeiXiongJing : MonoBehaviour, ILogic_TaskFail_Punish
    {
        #region 组件定义
        [Header("组件")]
        [SerializeField] private Common.Timeline.TimelineControlCom timelineCom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;
        [SerializeField] private Collider2D colliderCom;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_RandomMoveMono;
        #endregion 组件定义

        #region 音效定义
        [Header("音效")]
        [SerializeField] private AudioClip startAudioClip;
        #endregion 音效定义

        #region 惩罚方法
        /// <summary>
        /// Overwritten by each Punish call, so only the most recent caller is notified at Finish.
        /// </summary>
        private Action finishCallBack;

        public void Punish(Action _finishCallBack)
        {
            //播放Timeline
            timelineCom.Play(TimelineName_Attack, UnityEngine.Playables.DirectorWrapMode.None, true);
            //监听Spine的动画事件
            spineAnimationCom.AnimationState.Event += AnimationState_Event;
            //保存回调
            finishCallBack = _finishCallBack;
            //禁用一些内容
            colliderCom.gameObject.SetActive(false);
            // Turning off this GameObject stops its components for the duration. Nothing in this
            // class turns it back on, so that is left to whoever receives the callback.
            logic_RandomMoveMono.gameObject.SetActive(false);
            //播放音效
            AudioSystem.PlayAudio(startAudioClip, 0.5f);
        }

        private void AnimationState_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case SpineEventName_Attack:
                    {
                        // One BePunish per Attack event, aimed at the object the scene returns for
                        // type CaiBan.
                        Scene.Battle.SceneObject_Objects.Instance
                            .GetObjectByAttribute_ObjectType(Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.CaiBan)
                            .GetComponent<LogicCom>().GetLogic<ILogic_BePunish>().BePunish()
                            ;
                        break;
                    }

                case SpineEventName_Finish:
                    {
                        spineAnimationCom.AnimationState.Event -= AnimationState_Event;
                        finishCallBack?.Invoke();
                        return;
                    }
            }
        }
        #endregion 惩罚方法

        #region TimelineName
        private const string TimelineName_Attack = "Attack";
        #endregion TimelineName

        #region SpineEventName
        private const string SpineEventName_Attack = "Attack";
        private const string SpineEventName_Finish = "Finish";
        #endregion SpineEventName
    }
}
