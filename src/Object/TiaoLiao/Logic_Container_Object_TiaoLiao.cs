/*
 * Keeps the container's visible fill in step with a float stock attribute. The main and ghost
 * markers move between two positions, the take marker between its own pair. All three are hidden
 * when the stock is empty. UseContainer subtracts one cost and redraws. Update polls the attribute
 * every frame, so changes written elsewhere, such as by the refill bag, are also redrawn.
 */
using System;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using UnityEngine;

namespace MelriRo.Object.TiaoLiao
{
    public class Logic_Container_Object_TiaoLiao : MonoBehaviour,ILogicElement
    {
        //组件
        [Header("组件")]
        [SerializeField]
        private Transform main_PointTransform;
        [SerializeField]
        private Transform take_PointTransform;
        [SerializeField]
        private Transform ghost_PointTransform;
        
        //属性
        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_StockCountMono;
        [SerializeField]
        private MonoBehaviour attribute_UseExpenseMono;
        
        //私有
        [Header("私有")]
        [SerializeField]
        private Vector3 main_PointPosition0;
        [SerializeField]
        private Vector3 main_PointPosition1;
        [SerializeField]
        private Vector3 take_PointPosition0;
        [SerializeField]
        private Vector3 take_PointPosition1;

        /// <summary>
        /// Both are cast from the serialized MonoBehaviours in Awake. A component that does not
        /// implement IAttribute_Float leaves the field null.
        /// </summary>
        private IAttribute_Float attribute_StockCount;
        private IAttribute_Float attribute_UseExpense;

        /// <summary>
        /// Starts at 0, so the first Update with a non-zero stock always redraws.
        /// </summary>
        private float beforeStockCount;
        private void Awake()
        {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
            attribute_UseExpense = attribute_UseExpenseMono as IAttribute_Float;
            
            // Redrawing in Awake sets the correct visibility and positions before the first frame.
            // This reads the attribute, so its component must already be usable here.
            RefreshContainer();
        }

        public void UseContainer()
        {
            // There is no lower bound here. A result below zero, such as 0.2 - 0.3 = -0.1, is
            // clamped to 0 by RefreshContainer right after.
            attribute_StockCount.Value -=attribute_UseExpense.Value;
            RefreshContainer();
        }
        
        private void RefreshContainer()
        {
            // The 0.001 margin treats float leftovers as empty. Three subtractions of 0.3 from 0.9
            // may not land exactly on 0, but are caught here and written back as 0.
            if (attribute_StockCount.Value <= 0.001)
            {
                attribute_StockCount.Value = 0;
                // Only main's active state is checked. The take and ghost markers are assumed to
                // follow it, since all three are switched together.
                if (main_PointTransform.gameObject.activeSelf)
                {
                    main_PointTransform.gameObject.SetActive(false);
                    take_PointTransform.gameObject.SetActive(false);
                    ghost_PointTransform.gameObject.SetActive(false);
                }
            }
            else
            {
                if (!main_PointTransform.gameObject.activeSelf)
                {
                    main_PointTransform.gameObject.SetActive(true);
                    take_PointTransform.gameObject.SetActive(true);
                    ghost_PointTransform.gameObject.SetActive(true);
                }
            }
            // The ghost uses main's end positions, so it always sits exactly where the main marker
            // would be.
            main_PointTransform.localPosition = Vector3.Lerp(main_PointPosition0, main_PointPosition1, attribute_StockCount.Value);
            ghost_PointTransform.localPosition = Vector3.Lerp(main_PointPosition0, main_PointPosition1, attribute_StockCount.Value);
            take_PointTransform.localPosition = Vector3.Lerp(take_PointPosition0, take_PointPosition1, attribute_StockCount.Value);
        }

        private void Update()
        {
            // This is an exact float comparison, so any write to the attribute, including the
            // clamp to 0 above, triggers one more redraw on the next frame.
            if (attribute_StockCount.Value == beforeStockCount)
            {
                return;
            }
            beforeStockCount = attribute_StockCount.Value;
            RefreshContainer();
        }
    }
}
