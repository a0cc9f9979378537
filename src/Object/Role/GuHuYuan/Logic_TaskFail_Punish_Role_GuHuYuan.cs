/*
 * Runs GuHuYuan's task-fail punishment. Punish starts the Attack timeline, listens to Spine
 * animation events, turns off the collider and random-move objects, and plays the start sound.
 * When the Spine Attack event arrives, the scene's ChenLieZhuo object is told to BePunish, the
 * camera impulse fires and the attack sound plays. The Finish event removes the listener and hands
 * control back through the callback that Punish saved.
 */
using System;
using MelriRo.Logic.Logic;
using UnityEngine;
namespace MelriRo.Object.Role.GuHuYuan
{
    public class Logic_TaskFail_Punish_Role_GuHuYuan : MonoBehaviour, ILogic_TaskFail_Punish
    {
        #region 组件定义
        [Header("组件")]
        [SerializeField] private Common.Timeline.TimelineControlCom timelineCom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private Common.CameraModel.CameraImpulseSource impuluseSource;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_RandomMoveMono;
        #endregion 组件定义

        #region 音效定义
        [Header("音效")]
        [SerializeField] private AudioClip startAudioClip;
        [SerializeField] private AudioClip attackAudioClip;
        #endregion 音效定义

        #region 惩罚方法
        /// <summary>
        /// Set by Punish and invoked when the Finish event arrives. Until then it may be null,
        /// which the null-conditional invoke tolerates.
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
            logic_RandomMoveMono.gameObject.SetActive(false);
            //播放音效
            AudioSystem.PlayAudio(startAudioClip, 0.5f);
        }

        /// <summary>
        /// Only the Attack and Finish event names do anything. Any other Spine event on this
        /// skeleton passes through with no effect.
        /// </summary>
        private void AnimationState_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case SpineEventName_Attack:
                    {
                        // Looks up the object the scene returns for type ChenLieZhuo and calls
                        // BePunish through its LogicCom. The target is resolved at event time,
                        // once per Attack event.
                        Scene.Battle.SceneObject_Objects.Instance
                            .GetObjectByAttribute_ObjectType(Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.ChenLieZhuo)
                            .GetComponent<LogicCom>().GetLogic<ILogic_BePunish>().BePunish();
                        // The impulse and the attack sound follow BePunish in the same event, so
                        // the shake and the sound land on the hit frame.
                        impuluseSource.UseImpulse();
                        AudioSystem.PlayAudio(attackAudioClip, 0.5f);
                        break;
                    }

                case SpineEventName_Finish:
                    {
                        // Unsubscribing before invoking stops this handler from reacting after the
                        // punishment ends. Without it, a later Punish would attach the handler a
                        // second time, and each event would be handled twice.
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
