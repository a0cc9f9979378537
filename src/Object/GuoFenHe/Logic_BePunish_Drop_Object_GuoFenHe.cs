/*
 * BePunish shows an effect object, plays a sound and starts a coroutine that drains the stock
 * attribute for about two seconds, then hides the effect. A repeat call stops the running drain
 * and starts a fresh one, so drains never stack but each call restarts the full two seconds.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRo.Object.GuoFenHe {
    /// <summary>
    /// 果酚盒落下后受到奖罚的逻辑
    /// </summary>
    public class Logic_BePunish_Drop_Object_GuoFenHe : MonoBehaviour, ILogic_BePunish {
        [Header("组件")]
        [SerializeField]
        private GameObject effectObj;

        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_StockCountMono;

        [Header("音效")]
        [SerializeField]
        private AudioClip punishAudioClip;

        private IAttribute_Float attribute_StockCount;

        private Coroutine curCoroutine;

        private void Awake() {
            // The inspector reference must implement IAttribute_Float, since the coroutine writes
            // through this cast.
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
        }

        /// <summary>
        /// 果粉盒受到惩罚
        /// </summary>
        public void BePunish() {
            effectObj.SetActive(true);
            // Stopping the earlier coroutine keeps only one drain running, so the rate stays at
            // 0.5 per second.
            if (curCoroutine != null) { StopCoroutine(curCoroutine); }
            curCoroutine = StartCoroutine(BePunishInCoroutine());
            AudioSystem.PlayAudio(punishAudioClip, 0.5f);
        }

        private IEnumerator BePunishInCoroutine() {
            float timer = 0f;
            while (timer <= 2f) {
                timer += Time.deltaTime;
                // At 0.5 per second over just over two seconds about 1.0 is removed, so a stock of
                // 0.6 reaches zero after about 1.2 seconds and is held there by the clamp below.
                attribute_StockCount.Value -= Time.deltaTime * 0.5f;
                if (attribute_StockCount.Value < 0f) { attribute_StockCount.Value = 0f; }
                yield return null;
            }
            effectObj.SetActive(false);
            curCoroutine = null;
        }
    }
}
