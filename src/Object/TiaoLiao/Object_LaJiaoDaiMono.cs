/*
 * A pepper bag that refills seasoning stock while its "Use" animation plays. Use stores the stock
 * attribute and a finish callback, then starts the animation. The "StartInteraction" and
 * "EndInteraction" events open and close a window in which Update raises the stock. "Finish" calls
 * the callback and returns the bag to its pool.
 */
using System;
using MelriRo.Common.AnimationModule;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Object.TiaoLiao
{
    public class Object_LaJiaoDaiMono : MonoBehaviour
    {
        private Animator animatorCom;
        private AnimationEventCom animationEventCom;
        private IObjectRecycleCom objectRecycleCom;
        /// <summary>
        /// Supplied by Use. It runs before the bag is recycled, so the caller's isAdding flag is
        /// cleared first.
        /// </summary>
        private Action callBack;
        
        
        //音效
        [SerializeField]
        private AudioClip sikaiAudioClip;
        [SerializeField]
        private AudioClip useAudioClip;
        
        
        private IAttribute_Float attribute_StockCount;
        private bool canInteraction;
        private float timer;
        private void Awake()
        {
            animatorCom = GetComponent<Animator>();
            animationEventCom = GetComponent<AnimationEventCom>();
            objectRecycleCom = GetComponent<IObjectRecycleCom>();
            animationEventCom.RegisterAnimationEvent(Event_AnimationEvent);
        }

        private void Event_AnimationEvent(string _args)
        {
            switch (_args)
            {
                case "StartInteraction":
                    canInteraction = true;
                    AudioSystem.PlayAudio(useAudioClip, 0.5f);
                    break;
                case "EndInteraction":
                    canInteraction = false;
                    break;
                case "Finish":
                    callBack?.Invoke();
                    objectRecycleCom.Recycle();
                    break;
            }
        }

        public void Use(IAttribute_Float _attribute_StockCount,Action _callBack)
        {
            // The reference passed in is stored, so Update writes straight to that attribute.
            attribute_StockCount = _attribute_StockCount;
            callBack = _callBack;
            animatorCom.Play("Use");
            timer = 0;
            AudioSystem.PlayAudio(sikaiAudioClip, 0.2f);
        }

        private void Update()
        {
            if (canInteraction)
            {
                // Stock rises by 2 per second. At 60 frames per second that is about 0.033 per
                // frame, so filling from 0 to 1 takes about half a second of the window.
                attribute_StockCount.Value += Time.deltaTime*2;
                // The stock is capped at 1, the top end of the containers' lerp range.
                if (attribute_StockCount.Value > 1f)
                {
                    attribute_StockCount.Value = 1;
                }
            }
        }
    }
}
