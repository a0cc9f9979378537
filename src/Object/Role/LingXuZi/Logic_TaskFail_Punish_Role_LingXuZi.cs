/*
 * Runs LingXuZi's task-fail punishment. Punish starts the Attack timeline, subscribes to Spine
 * animation events, hides the collider and random-move objects, and plays the start sound. A Spine
 * Attack event makes the scene's GuoFenHe object BePunish and then fires the camera impulse. The
 * Finish event unsubscribes and invokes the callback stored by Punish.
 */
using System;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.Role.LingXuZi
{
    public class Logic_TaskFail_Punish_Role_LingXuZi : MonoBehaviour, ILogic_TaskFail_Punish
    {
        #region 组件定义
        [Header("组件")]
        [SerializeField] private Common.Timeline.TimelineControlCom timelineCom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;
        [SerializeField] private Collider2D colliderCom;
        /// <summary>
        /// Fired once per Spine Attack event, right after the hit is applied.
        /// </summary>
        [SerializeField] private Common.CameraModel.CameraImpulseSource impuluseSource;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_RandomMoveMono;
        #endregion 组件定义

        #region 音效定义
        [Header("音效")]
        [SerializeField] private AudioClip startAudioClip;
        #endregion 音效定义

        #region 惩罚方法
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
            // Punish switches these objects off, and this class never switches them back on.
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
                        // The target is resolved when the event fires rather than in Punish, so it
                        // is whichever GuoFenHe object the scene holds when the Attack frame
                        // plays.
                        Scene.Battle.SceneObject_Objects.Instance
                            .GetObjectByAttribute_ObjectType(Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.GuoFenHe)
                            .GetComponent<LogicCom>().GetLogic<ILogic_BePunish>().BePunish();

                        impuluseSource.UseImpulse();
                        break;
                    }

                case SpineEventName_Finish:
                    {
                        // Detach before calling back. Leaving the handler attached would make a
                        // later Punish run it twice per event.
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
