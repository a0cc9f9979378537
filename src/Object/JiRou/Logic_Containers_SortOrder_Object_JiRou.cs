/*
 * Gives an item two adjacent sorting orders from its index, with the ghost directly below the
 * body. It then has the sort-layer highlight logic refresh.
 */
using MelriRo.Logic.Logic;
using UnityEngine;
namespace MelriRo.Object.JiRou
{
    public class Logic_Containers_SortOrder_Object_JiRou : MonoBehaviour, ILogicElement
    {
        [Header("组件")]
        [SerializeField]
        private UnityEngine.Rendering.SortingGroup bodySortGroupCom;

        [SerializeField]
        private UnityEngine.Rendering.SortingGroup ghostSortGroupCom;

        [Header("逻辑")]
        /// <summary>
        /// 逻辑-排序层高亮
        /// </summary>
        [SerializeField]
        private MonoBehaviour logic_SortLayerHighMono;

        /// <summary>
        /// 逻辑-排序层高亮
        /// </summary>
        private ILogic_SortLayerHigh logic_SortLayerHigh;

        private void Awake()
        {
            logic_SortLayerHigh = logic_SortLayerHighMono as ILogic_SortLayerHigh;
        }

        public void SetSortGroupIndex(int _index)
        {
            // Doubling spaces items two apart: index 3 gives body 7 and ghost 6, and index 0 gives
            // 1 and 0. Consecutive indices never share an order.
            bodySortGroupCom.sortingOrder = _index * 2 + 1;
            ghostSortGroupCom.sortingOrder = _index * 2;
            // Called only after both orders are written.
            logic_SortLayerHigh.RefreshSortingOrder();
        }
    }
}
