/*
 * Plays one pooled fill animation. Use stores the stock attribute and a callback, starts the Use
 * animation and plays a sound. Animation events drive everything else: StartInteraction and
 * EndInteraction open and close a window in which Update raises the stock, and Finish invokes the
 * callback and returns the object to its pool.
 */
using MelriRo.Common.AnimationModule;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Object.JiangHe {
    /// <summary>
    /// 添加酱盒脚本
    /// </summary>
    public class Object_AddJiangHeMono : MonoBehaviour {
        private Animator animatorCom;
        private AnimationEventCom animationEventCom;
        private IObjectRecycleCom objectRecycleCom;

        private System.Action callBack;

        [SerializeField]
        private AudioClip addAudioClip;

        private IAttribute_Float attribute_StockCount;

        private bool canInteraction;
        private float timer;

        private void Awake() {
            animatorCom = GetComponent<Animator>();
            animationEventCom = GetComponent<AnimationEventCom>();
            objectRecycleCom = GetComponent<IObjectRecycleCom>();
            // All three event names below arrive through this single handler.
            animationEventCom.RegisterAnimationEvent(Event_AnimationEvent);
        }

        private void Event_AnimationEvent(string _args) {
            switch (_args) {
                case "StartInteraction":
                    canInteraction = true;
                    break;
                case "EndInteraction":
                    canInteraction = false;
                    break;
                case "Finish":
                    // The callback runs before recycling, so the owner is released as soon as the
                    // animation ends.
                    callBack?.Invoke();
                    objectRecycleCom.Recycle();
                    break;
            }
        }

        public void Use(IAttribute_Float _attribute_StockCount,System.Action _callBack) {
            attribute_StockCount = _attribute_StockCount;
            callBack = _callBack;
            animatorCom.Play("Use");
            timer = 0f;
            AudioSystem.PlayAudio(addAudioClip, 0.5f);
        }

        private void Update() {
            if (canInteraction) {
                // Fills at 2 per second, so an empty stock reaches full in 0.5 seconds of open
                // window. The clamp below holds it at 1 if the window lasts longer.
                attribute_StockCount.Value += Time.deltaTime * 2;
                if(attribute_StockCount.Value > 1f) { attribute_StockCount.Value = 1f; }
            }
        }
    }
}
