/*
 * Plays the "Show" animation and a sound, then waits for the animation to report "Finish". It then
 * stops listening, switches the animator back to "Idle" and invokes the caller's callback. The
 * listener is registered in Show and removed only by the "Finish" event, so the callback fires
 * once per completed show.
 */
using UnityEngine;
using MelriRo.Common.AnimationModule;
using MelriRo.Logic.Logic;
using System;

namespace MelriRo.Object.JiRou
{
    /// <summary>
    /// 蔡板->肉的表现
    /// </summary>
    public class Logic_JiRou_Show : MonoBehaviour, ILogicElement
    {
        [SerializeField]
        private Animator animatorCom;

        [SerializeField]
        private AnimationEventCom animationEventCom;

        [Header("音效")]
        [SerializeField]
        private AudioClip showAudioClip;

        /// <summary>
        /// Callback for the current show. A later Show call replaces it.
        /// </summary>
        private Action callBack;
        public void Show(Action _finishCallBck)
        {
            callBack = _finishCallBck;
            animatorCom.Play("Show");
            //动画关键帧事件
            animationEventCom.RegisterAnimationEvent(Event_AnimationEvent);
            // Plays the clip at 0.5 volume when the animation starts.
            AudioSystem.PlayAudio(showAudioClip, 0.5f);
        }

        /// <summary>
        /// 播放动画结束事件
        /// </summary>
        /// <param name="_args"></param>
        private void Event_AnimationEvent(string _args)
        {
            // Other event arguments are ignored, and the handler stays registered until "Finish"
            // arrives.
            if (_args == "Finish")
            {
                animationEventCom.UnRegisterAnimationEvent(Event_AnimationEvent);
                animatorCom.Play("Idle");
                // A null callback is allowed and is skipped.
                callBack?.Invoke();
            }
        }
    }
}
