/*
 * Plays a one-shot seasoning effect whose marker shows a stock level sinking in steps. On enable
 * it restarts the "Show" animation and plays a sound. SetStock gives the starting level and the
 * per-use cost. Animation events then lower the marker ("ChangeStock") and return the object to
 * its pool ("Finish").
 */
using System;
using MelriRo.Common.AnimationModule;
using UnityEngine;

namespace MelriRo.Object.TiaoLiao
{
    public class Effect_Object_TiaoLiaoMono : MonoBehaviour
    {
        /// <summary>
        /// Awake fetches these from the same GameObject, so the prefab must carry an Animator, an
        /// AnimationEventCom and an IObjectRecycleCom.
        /// </summary>
        private Animator animatorCom;
        private AnimationEventCom animationEventCom;
        private IObjectRecycleCom objectRecycleCom;

        [Header("组件")]
        [SerializeField]
        private Transform pointTransform;
        
        //私有
        [Header("私有")]
        [SerializeField]
        private Vector3 pointPosition0;
        [SerializeField]
        private Vector3 pointPosition1;
        
        //音效
        [Header("音效")]
        [SerializeField]
        private AudioClip useAudioClip;
        
        private float stockCount;
        private float useExpense;

        private void Awake()
        {
            animatorCom = GetComponent<Animator>();
            animationEventCom = GetComponent<AnimationEventCom>();
            objectRecycleCom = GetComponent<IObjectRecycleCom>();
            animationEventCom.RegisterAnimationEvent(Event_AnimationEvent);
        }

        private void OnEnable()
        {
            animatorCom.Play("Show", 0, 0f);
            AudioSystem.PlayAudio(useAudioClip, 0.5f);
        }

        private void Event_AnimationEvent(string _args)
        {
            switch (_args)
            {
                case "ChangeStock":
                    ChangeStock();
                    break;
                case "Finish":
                    objectRecycleCom.Recycle();
                    break;
            }
        }

        public void SetStock(float _stockCount,float _useExpense)
        {
            stockCount = _stockCount;
            // The cost is split into thirds, so three ChangeStock events together remove one full
            // cost. For example, stock 0.9 with cost 0.3 steps 0.8, 0.7, 0.6.
            useExpense =( _useExpense/3);
            
            RefreshStock();
        }

        private void RefreshStock()
        {
            // Vector3.Lerp clamps its factor to 0..1. Stock 0 puts the marker at pointPosition0
            // and stock 1 at pointPosition1; values below 0 stay at pointPosition0.
            pointTransform.localPosition = Vector3.Lerp(pointPosition0,pointPosition1, stockCount);
        }

        private void ChangeStock()
        {
            stockCount -= useExpense;
            RefreshStock();
        }
    }
}
