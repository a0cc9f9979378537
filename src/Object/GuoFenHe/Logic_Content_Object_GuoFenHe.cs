/*
 * Refills the box's stock by spawning one pooled bag and handing it the stock attribute. A
 * completion callback clears the isAdding flag.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Scene.Update;
using System;
using UnityEngine;

namespace MelriRo.Object.GuoFenHe
{
    public class Logic_Content_Object_GuoFenHe : MonoBehaviour, ILogic_Object_Content, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] private ObjectPoolManager guoFenDaiPool;
        #endregion

        #region 属性
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_StockCountMono;
        #endregion

        private IAttribute_Float attribute_StockCount;
        /// <summary>
        /// While this is true, further AddFillContent calls return at once, so only one bag fills
        /// at a time. It is cleared only when the bag's Finish animation event invokes the
        /// callback.
        /// </summary>
        private bool isAdding;

        private void Awake()
        {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
        }

        public void AddFillContent()
        {
            if (isAdding == true)
            {
                return;
            }
            isAdding = true;
            var _obj = guoFenDaiPool.GetFreeObject;
            _obj.gameObject.SetActive(true);
            _obj.GetComponent<Object_GuoFenDai>().Use(attribute_StockCount, () =>
            {
                isAdding = false;
            });
        }
    }
}
