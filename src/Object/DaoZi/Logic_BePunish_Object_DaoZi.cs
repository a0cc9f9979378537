/*
 * Runs a timed punishment on the knife object. BePunish sets the hit count to 5, turns the can-use
 * attribute off, shows the punish object, starts a 10-second timer and subscribes to mouse clicks.
 * The punishment ends when either Update counts the timer down to zero or the clicks bring the hit
 * count to zero. Ending it hides the object, unsubscribes and turns can-use back on. Each click
 * also spawns a pooled effect at the touch point and plays a hit sound.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.InputModule;
using MelriRo.Logic.Logic;
using System;
using UnityEngine;

namespace MelriRo.Object.DaoZi
{
    public class Logic_BePunish_Object_DaoZi : MonoBehaviour,ILogic_BePunish, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] private GameObject bePunishObj;
        [SerializeField] private ObjectPoolManager bePunish_ClickPool;
        #endregion

        #region 属性
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_CanUseMono;
        [SerializeField] private MonoBehaviour attribute_HitCountMono;
        #endregion

        #region 逻辑
        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_InputDetectionMono;
        #endregion

        #region 音效
        [Header("音效")]
        [SerializeField] private AudioClip bePunishAudioClip;
        [SerializeField] private AudioClip hitAudioClip;
        #endregion


        private IAttribute_Bool attribute_CanUse;
        private IAttribute_Int attribute_HitCount;
        private ILogic_InputDetection logic_InputDetection;
        /// <summary>
        /// Counts down in seconds. It defaults to 0, so until BePunish runs, Update treats the
        /// punishment as already over.
        /// </summary>
        private float timer;

        private void Awake()
        {
            attribute_CanUse = attribute_CanUseMono as IAttribute_Bool;
            attribute_HitCount = attribute_HitCountMono as IAttribute_Int;
            logic_InputDetection = logic_InputDetectionMono as ILogic_InputDetection;
        }

        public void BePunish()
        {
            attribute_HitCount.Value = 5;
            attribute_CanUse.Value = false;
            bePunishObj.SetActive(true);
            timer = 10;
            // Removing before adding leaves exactly one subscription if BePunish runs again
            // mid-punishment, so one click never counts twice.
            logic_InputDetection.onMouseButtonDown -= OnMouseButtonDown;
            logic_InputDetection.onMouseButtonDown += OnMouseButtonDown;

            AudioSystem.PlayAudio(bePunishAudioClip, 0.5f);
        }

        private void Update()
        {
            // Runs every frame even when not punished; once below zero it keeps hiding the object,
            // unsubscribing and giving the knife back, which is harmless.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                bePunishObj.SetActive(false);
                logic_InputDetection.onMouseButtonDown -= OnMouseButtonDown;
                attribute_CanUse.Value = true;
            }
        }

        private void OnMouseButtonDown(InputManager.TouchInfo _touchInfo)
        {
            attribute_HitCount.Value--;
            // The fifth click restores use before the timeout does.
            if (attribute_HitCount.Value <= 0)
            {
                bePunishObj.SetActive(false);
                logic_InputDetection.onMouseButtonDown -= OnMouseButtonDown;
                attribute_CanUse.Value = true;
            }
            // The click effect and sound come after the check, so the click that ends the
            // punishment still gets them.
            var _obj = bePunish_ClickPool.GetFreeObject;
            _obj.transform.position = _touchInfo.worldPosition;
            _obj.SetActive(true);
            AudioSystem.PlayAudio(hitAudioClip, 0.5f);
        }

    }
}
