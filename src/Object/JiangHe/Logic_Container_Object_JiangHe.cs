/*
 * Shows a stock value by moving a marker between two local positions and hiding it when the stock
 * is empty. UseContainer subtracts the per-use cost and refreshes at once. Update polls the stock
 * each frame and refreshes on any change, so changes made by other scripts on the same attribute
 * also move the marker. RefreshContainer treats the stock as a 0 to 1 fraction.
 */
using MelriRo.Logic.Logic;
using MelriRo.Logic.Attribute;
using UnityEngine;

namespace MelriRo.Object.JiangHe {
    /// <summary>
    /// 酱盒的逻辑
    /// </summary>
    public class Logic_Container_Object_JiangHe : MonoBehaviour, ILogicElement {
        [Header("组件")]
        [SerializeField]
        private Transform main_PointTransform;
        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_StockCountMono;
        [SerializeField]
        private MonoBehaviour attribute_UseExpenseMono;
        [Header("私有")]
        [SerializeField]
        private Vector3 main_PointPosition0;
        [SerializeField]
        private Vector3 main_PointPosition1;

        private IAttribute_Float attribute_StockCount;
        private IAttribute_Float attribute_UseExpense;

        private float beforeStockCount;

        private void Awake() {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
            attribute_UseExpense = attribute_UseExpenseMono as IAttribute_Float;

            // Draws the starting state, so the marker is placed and shown or hidden correctly
            // before any use or change.
            RefreshContainer();
        }

        /// <summary>
        /// 使用容器
        /// </summary>
        public void UseContainer() {
            attribute_StockCount.Value -= attribute_UseExpense.Value;
            RefreshContainer();
        }

        /// <summary>
        /// 刷新容器
        /// </summary>
        private void RefreshContainer() {
            // Near-zero values count as empty and are snapped to exactly 0, so float leftovers
            // from repeated subtraction do not keep the marker visible.
            if (attribute_StockCount.Value <= 0.001) {
                attribute_StockCount.Value = 0f;
                if (main_PointTransform.gameObject.activeSelf) { main_PointTransform.gameObject.SetActive(false); }
            } else {
                if (!main_PointTransform.gameObject.activeSelf) { main_PointTransform.gameObject.SetActive(true); }
            }
            // Vector3.Lerp clamps its factor to 0..1, so a stock of 0.5 sits halfway between the
            // two points and anything above 1 stays at main_PointPosition1.
            main_PointTransform.localPosition = Vector3.Lerp(main_PointPosition0, main_PointPosition1, attribute_StockCount.Value);
        }

        private void Update() {
            // Exact comparison against the last seen value, so any change in the stock, however
            // small, triggers a refresh.
            if (attribute_StockCount.Value == beforeStockCount) { return; }
            beforeStockCount = attribute_StockCount.Value;
            RefreshContainer();
        }
    }
}
