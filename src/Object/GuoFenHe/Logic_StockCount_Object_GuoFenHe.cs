/*
 * Places and sizes the stock marker from the stock value. It only recomputes when the value
 * changes, using one curve for local height and one for uniform scale.
 */
using System;
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;

namespace MelriRo.Object.GuoFenHe
{
    public class Logic_StockCount_Object_GuoFenHe : MonoBehaviour, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] private Transform pointTransform;
        #endregion

        #region 属性
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_StockCountMono;
        #endregion

        #region 私有
        [Header("私有")]
        [SerializeField] private AnimationCurve positionYCurve;
        [SerializeField] private AnimationCurve scaleCurve;
        #endregion

        private IAttribute_Float attribute_StockCount;
        private float beforeStockCount = float.NaN;

        private void Awake()
        {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
        }

        private void Update()
        {
            // Exact float comparison skips work only while stock is unchanged; it starts at NaN,
            // which equals no value, so the first frame places the marker for any stock.
            if (beforeStockCount == attribute_StockCount.Value)
            {
                return;
            }
            beforeStockCount = attribute_StockCount.Value;
            // Only the height follows the curve; x and z stay at 0.
            pointTransform.localPosition = new Vector3(0, positionYCurve.Evaluate(beforeStockCount), 0);
            var _scale = scaleCurve.Evaluate(beforeStockCount);
            pointTransform.localScale = new Vector3(_scale, _scale, _scale);
        }
    }
}
