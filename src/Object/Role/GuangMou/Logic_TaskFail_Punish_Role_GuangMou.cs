/*
 * Runs GuangMou's task-fail punishment: it plays the Attack timeline, turns off this role's
 * collider and random-move objects, and waits on Spine animation events. Each Spine Attack event
 * takes four objects from sheBangPool, detaches them to the scene root and activates them, which
 * runs their OnEnable. For objects carrying Logic_ObjectActive_Role_SheBang, that starts their
 * Show sequence. The Finish event removes the listener and calls the callback handed to Punish.
 */
using System;
using MelriRo.Logic.Logic;
using UnityEngine;
namespace MelriRo.Object.Role.GuangMou
{
    public class Logic_TaskFail_Punish_Role_GuangMou : MonoBehaviour, ILogic_TaskFail_Punish
    {
        #region 组件定义
        [Header("组件")]
        [SerializeField] private Common.Timeline.TimelineControlCom timelineCom;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;
        [SerializeField] private ObjectPoolManager sheBangPool;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_RandomMoveMono;
        #endregion 组件定义

        #region 音效定义
        [Header("音效")]
        [SerializeField] private AudioClip punishAudioClip;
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
            logic_RandomMoveMono.gameObject.SetActive(false);
            //播放音效
            AudioSystem.PlayAudio(punishAudioClip, 0.5f);
        }

        private void AnimationState_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case SpineEventName_Attack:
                    {
                        // Releases four objects per Attack event, so an animation that emits
                        // Attack twice releases eight pooled objects.
                        for (int _i = 0; _i < 4; _i++)
                        {
                            GameObject _obj = sheBangPool.GetFreeObject;
                            // Parenting to null keeps the spawned object in world space. It then
                            // no longer moves with this role's hierarchy or goes inactive with it.
                            _obj.transform.SetParent(null);
                            _obj.SetActive(true);
                        }
                        break;
                    }

                case SpineEventName_Finish:
                    {
                        // Detach first so the handler stops firing after the punishment, then
                        // return control to the caller.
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
