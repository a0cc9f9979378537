/*
 * Runs a pooled refill bag. Use stores the stock attribute and the completion callback, then plays
 * the Use animation. Animation events drive the rest: StartInteraction turns filling on,
 * EndInteraction turns it off, and Finish invokes the callback and recycles the bag. While filling
 * is on, Update raises stock by 2 per second, capped at 1.
 */
using MelriRo.Common.AnimationModule;
using MelriRo.Logic.Attribute;
using System;
using UnityEngine;

namespace MelriRo.Object.GuoFenHe
{
    public class Object_GuoFenDai : MonoBehaviour
    {
        private Animator animatorCom;
        private AnimationEventCom animationEventCom;
        private IObjectRecycleCom objectRecycleCom;
        private Action callBack;

        #region 音效
        [SerializeField] private AudioClip siKaiAudioClip;
        [SerializeField] private AudioClip useAudioClip;
        #endregion

        private IAttribute_Float attribute_StockCount;
        private bool canInteraction;
        private float timer;

        private void Awake()
        {
            animatorCom = GetComponent<Animator>();
            animationEventCom = GetComponent<AnimationEventCom>();
            objectRecycleCom = GetComponent<IObjectRecycleCom>();

            // This is registered once in Awake, so a pooled bag reused many times keeps a single
            // handler.
            animationEventCom.RegisterAnimationEvent(Event_AnimationEvent);
        }

        private void Event_AnimationEvent(string _args)
        {
            switch (_args)
            {
                case "StartInteraction":
                    {
                        canInteraction = true;
                        AudioSystem.PlayAudio(useAudioClip, 0.5f);
                    }
                    break;
                case "EndInteraction":
                    {
                        canInteraction = false;
                    }
                    break;
                case "Finish":
                    {
                        // The callback runs before recycling, so the box's isAdding flag is
                        // cleared. The stored callback is replaced on the next Use.
                        callBack?.Invoke();
                        objectRecycleCom.Recycle();
                    }
                    break;

            }
        }

        public void Use(IAttribute_Float _attribute_StockCount, Action _callBack)
        {
            attribute_StockCount = _attribute_StockCount;
            callBack = _callBack;
            animatorCom.Play("Use");
            timer = 0;

            AudioSystem.PlayAudio(siKaiAudioClip, 0.2f);
        }

        private void Update()
        {
            if (canInteraction == true)
            {
                // Example: from 0 stock, 2 per second reaches the cap of 1 after 0.5 seconds of
                // filling, for instance 25 frames at 0.02 seconds each.
                attribute_StockCount.Value += Time.deltaTime * 2;
                if (attribute_StockCount.Value > 1)
                {
                    attribute_StockCount.Value = 1;
                }
            }
        }
    }
}
