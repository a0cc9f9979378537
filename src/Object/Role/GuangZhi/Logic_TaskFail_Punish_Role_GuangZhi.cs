/*
 * Runs GuangZhi's task-fail punishment. Punish plays the Attack timeline, subscribes to Spine
 * events, disables the random-move and collider objects, and plays the start sound. On each Spine
 * Attack event, one YouGuo object is picked at random from the scene and told to BePunish, and the
 * attack sound plays. The Finish event unsubscribes and invokes the callback saved by Punish.
 */
using System;
using System.Collections.Generic;
using MelriRo.Logic.Logic;
using UnityEngine;
namespace MelriRo.Object.Role.GuangZhi
{
    public class Logic_TaskFail_Punish_Role_GuangZhi : MonoBehaviour, ILogic_TaskFail_Punish
    {
        #region 组件定义
        [SerializeField] private Common.Timeline.TimelineControlCom timelineCom;
        [SerializeField] private Collider2D colliderCom;
        [SerializeField] private Spine.Unity.SkeletonAnimation spineAnimationCom;

        [SerializeField] private MonoBehaviour logic_RandomMoveMono;

        [SerializeField] private AudioClip punishStartAudioClip;
        [SerializeField] private AudioClip punishAttackAudioClip;
        #endregion 组件定义

        #region 惩罚方法
        /// <summary>
        /// Holds the caller's continuation from Punish until the Finish event.
        /// </summary>
        private Action finishCallBack;

        public void Punish(Action _finishCallBack)
        {
            //播放Timeline
            timelineCom.Play(TimelineName_Attack, UnityEngine.Playables.DirectorWrapMode.None, true);
            //监听Spine的动画事件
            spineAnimationCom.AnimationState.Event += AnimationState_Event;
            logic_RandomMoveMono.gameObject.SetActive(false);

            //保存回调
            finishCallBack = _finishCallBack;
            colliderCom.gameObject.SetActive(false);

            AudioSystem.PlayAudio(punishStartAudioClip, 0.5f);
        }

        private void AnimationState_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case SpineEventName_Attack:
                    {
                        // Fetches every object of type YouGuo. The list is read fresh on each
                        // Attack event, so it reflects the objects present at that moment.
                        List<GameObject> _allYouGuo = Scene.Battle.SceneObject_Objects.Instance
                           .GetObjectsByAttribute_ObjectType(Logic.Attribute.IAttribute_ObjectType.ObjectTypeEnum.YouGuo);
                        // The integer overload of Random.Range excludes its upper bound. With
                        // three YouGuo objects the index is 0, 1 or 2, each equally likely.
                        _allYouGuo[UnityEngine.Random.Range(0, _allYouGuo.Count)].
                            GetComponent<LogicCom>().GetLogic<ILogic_BePunish>().BePunish();
                        AudioSystem.PlayAudio(punishAttackAudioClip, 1);
                        break;
                    }

                case SpineEventName_Finish:
                    {
                        // Removing the handler before the callback keeps a later Punish from
                        // receiving each event twice.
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
