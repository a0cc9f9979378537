/*
 * Lifts a set of sorting groups above other content by adding 10000 to each group's remembered
 * base order, and later restores the base. The bases are captured in Awake, and
 * RefreshSortingOrder recaptures them. Call it while the groups are not lifted, or the raised
 * orders become the new base.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace MelriRo.Logic.Logic
{
    public class Logic_SortLayerHigh_SortGroup : MonoBehaviour, ILogic_SortLayerHigh
    {
        [SerializeField] private SortingGroup[] sortingGroups;
        private int[] defaultSortingOrders;

        private void Awake()
        {
            defaultSortingOrders = new int[sortingGroups.Length];
            for (int i = 0; i < defaultSortingOrders.Length; i++)
            {
                defaultSortingOrders[i] = sortingGroups[i].sortingOrder;
            }
        }

        public void RefreshSortingOrder()
        {
            for (int i = 0; i < defaultSortingOrders.Length; i++)
            {
                defaultSortingOrders[i] = sortingGroups[i].sortingOrder;
            }
        }

        public void HighLight()
        {
            for (int i = 0; i < sortingGroups.Length; i++)
            {
                // Example: a base of 5 becomes 10005, and a second HighLight call still gives
                // 10005 because it adds to the stored base, not the current order.
                sortingGroups[i].sortingOrder = defaultSortingOrders[i] + 10000;
            }
        }

        public void ResetDefault()
        {
            for (int i = 0; i < sortingGroups.Length; i++)
            {
                sortingGroups[i].sortingOrder = defaultSortingOrders[i];
            }
        }
    }
}
