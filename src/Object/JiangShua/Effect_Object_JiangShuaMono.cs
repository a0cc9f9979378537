/*
 * Plays a one-shot effect each time its GameObject is enabled, with the "Use" animator state and a
 * sound, and hands itself to its recycle component when the animation reports "Finish".
 */
using MelriRo.Common.AnimationModule;
using UnityEngine;

namespace MelriRo.Object.JiangShua
{
    public class Effect_Object_JiangShuaMono : MonoBehaviour
    {
        Animator animatorCom;
        AnimationEventCom animationEventCom;
        IObjectRecycleCom objectRecycleCom;
        [SerializeField] AudioClip useAUdioClip;

        private void Awake()
        {
            animatorCom = GetComponent<Animator>();
            animationEventCom = GetComponent<AnimationEventCom>();
            objectRecycleCom = GetComponent<IObjectRecycleCom>();

            // Registered once in Awake, which Unity runs before the first OnEnable, so later
            // re-enables replay the effect without adding handlers.
            animationEventCom.RegisterAnimationEvent(Event_AnimationEvent);
        }

        void OnEnable()
        {
            animatorCom.Play("Use");
            AudioSystem.PlayAudio(useAUdioClip);
        }

        void Event_AnimationEvent(string _args)
        {
            // Only "Finish" recycles the effect; any other animation event string is ignored.
            if (_args == "Finish")
            {
                objectRecycleCom.Recycle();
            }
        }
    }
}
