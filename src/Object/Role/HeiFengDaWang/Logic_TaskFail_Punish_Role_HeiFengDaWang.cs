/*
 * Runs HeiFengDaWang's task-fail punishment. Punish plays the Attack timeline, subscribes to Spine
 * events, and turns off the collider object. It then releases one effect object from
 * effectHeiFengPool at the scene root, turns off the random-move object, and plays the start
 * sound. The punishment ends on the Spine Finish event, which detaches the listener and invokes
 * the saved callback.
 */
using System;
using UnityEngine;

namespace MelriRo.Object.Role.HeiFengDaWang
{
    public class Logic_TaskFail_Punish_Role_HeiFengDaWang : MonoBehaviour, Logic.Logic.ILogic_TaskFail_Punish
    {
        #region 组件定义
        [Header("组件")]
        [SerializeField] private Common.Timeline.TimelineControlCom timelineCom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private ObjectPoolManager effectHeiFengPool;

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


            //生成特效
            GameObject _obj = effectHeiFengPool.GetFreeObject;
            // Detaching keeps the effect in world space. Activating it runs its OnEnable, which
            // for an Effect_HeiFeng_Role_HeiFengDaWang resets its scale and restarts its
            // six-second mask fade.
            _obj.transform.SetParent(null);
            _obj.SetActive(true);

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

                        break;
                    }

                case SpineEventName_Finish:
                    {
                        // Unsubscribe before the callback so no stale handler carries over into
                        // the next punishment.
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
