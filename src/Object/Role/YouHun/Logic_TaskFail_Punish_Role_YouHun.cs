/*
 * The punishment this role plays when its order fails. Punish starts the "Attack" timeline,
 * listens for Spine animation events, and takes the role out of play by switching off its collider
 * and wandering object. The "Attack" event hurts the DaoZi object through its ILogic_BePunish
 * logic. The "Finish" event unsubscribes and calls the callback that was given to Punish.
 */
using MelriRo.Common.Timeline;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Battle;
using System;
using Spine.Unity;

using UnityEngine;
using UnityEngine.Playables;
using MelriRo.Logic.Attribute;

namespace MelriRo.Object.Role.YouHun
{
    public class Logic_TaskFail_Punish_Role_YouHun : MonoBehaviour, ILogic_TaskFail_Punish, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private TimelineControlCom timelineCom;
        [SerializeField] private SkeletonAnimation spineAnimationCom;
        [SerializeField] private Collider2D colliderCom;
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_RandomMoveMono;
        [Header("音效")]
        [SerializeField] private AudioClip startAudioClip;
        private Action finishCallBack;

        public void Punish(Action _finishCallBack)
        {
            timelineCom.Play("Attack", DirectorWrapMode.Hold, true);
            spineAnimationCom.AnimationState.Event += AnimationState_Event;
            // Only the latest callback is kept; a second Punish before "Finish" replaces the
            // first.
            finishCallBack = _finishCallBack;
            colliderCom.gameObject.SetActive(false);
            logic_RandomMoveMono.gameObject.SetActive(false);
            AudioSystem.PlayAudio(startAudioClip, 0.5f);
        }

        private void AnimationState_Event(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            switch (e.Data.Name)
            {
                case "Attack":
                    // 伤害DaoZi！
                    SceneObject_Objects.Instance.GetObjectByAttribute_ObjectType(IAttribute_ObjectType.ObjectTypeEnum.DaoZi).GetComponent<LogicCom>().GetLogic<ILogic_BePunish>().BePunish();
                    break;
                case "Finish":
                    // Unsubscribing before the callback means later events on this skeleton no
                    // longer reach this handler.
                    spineAnimationCom.AnimationState.Event -= AnimationState_Event;
                    finishCallBack?.Invoke();
                    break;
                default:
                    break;
            }
        }
    }
}
