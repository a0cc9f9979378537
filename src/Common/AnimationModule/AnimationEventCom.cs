/*
 * Relays Animator clip events by name to every registered Action<string>.
 * TryRegisterAnimationEvent adds a handler only if that same delegate is not already in the
 * invocation list, so repeated calls do not make it run twice.
 */
using System;
using UnityEngine;

namespace MelriRo.Common.AnimationModule
{
    /// <summary>
    /// 动画事件：Animator 的动画片段事件调用 AnimationEvent，把事件名交给注册的方法
    /// </summary>
    public class AnimationEventCom : MonoBehaviour
    {
        private Action<string> animationEvent;

        public void RegisterAnimationEvent(Action<string> _event)
        {
            animationEvent += _event;
        }

        /// <summary>
        /// 未注册时才注册
        /// </summary>
        public void TryRegisterAnimationEvent(Action<string> _event)
        {
            if (animationEvent == null || Array.IndexOf(animationEvent.GetInvocationList(), _event) < 0)
            {
                animationEvent += _event;
            }
        }

        public void UnRegisterAnimationEvent(Action<string> _event)
        {
            animationEvent -= _event;
        }

        /// <summary>
        /// 动画片段事件调用
        /// </summary>
        public void AnimationEvent(string _eventName)
        {
            // With no handler registered, the event is dropped.
            animationEvent?.Invoke(_eventName);
        }
    }
}
