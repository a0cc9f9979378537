/*
 * Manages a fixed row of slot objects that each hold at most one box as a child. The two fill
 * methods take a box from the matching pool and put it in the lowest-index empty slot. The count
 * and take methods scan from the highest index down to find the last occupied slot. Emptiness is
 * read only from each slot's transform child count, so apart from the slot list read in Awake no
 * state is kept here.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Object.JiRou;
using UnityEngine;

namespace MelriRo.Object.RouHe.JiLiu
{
    public class Logic_Container_RouHe_JiLiuOrJiPai : MonoBehaviour, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform containerParent;
        [SerializeField] private ObjectPoolManager jiLiu_HePool;
        [SerializeField] private ObjectPoolManager JiPai_HePool;
        
        
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainersMono;

        /// <summary>
        /// Ordered slot objects; a slot's index is also the sort group index given to the box
        /// placed in it. It is cast from the serialized MonoBehaviour in Awake, so no other method
        /// may run before Awake.
        /// </summary>
        private IAttribute_GameObjects attribute_Containers;
        
        #region  获取属性
        private void Awake()
        {
            attribute_Containers = attribute_ContainersMono as IAttribute_GameObjects;
        }
        #endregion

        #region  逻辑
        /// <summary>
        /// 取出肉盒，放到隔壁容器，并转化为基柳肉盒
        /// </summary>
        public void Container_RouHe_JiLiu()
        {
            // Scans from slot 0 upward and stops at the first slot with no child, so boxes fill
            // the lowest free index. If every slot is occupied, nothing is taken from the pool.
            for (int i = 0; i < attribute_Containers.Value.Length; i++)
            {
                GameObject _container = attribute_Containers.Value[i];
                if (_container.transform.childCount == 0)
                {
                    GameObject _jiLiu_He = jiLiu_HePool.GetFreeObject;
                    // Passing false keeps the pooled object's local transform values instead of
                    // its world position, and the next line then centres it on the slot.
                    _jiLiu_He.transform.SetParent(_container.transform,false);
                    _jiLiu_He.transform.localPosition = Vector3.zero;
                    _jiLiu_He.SetActive(true);
                    
                    // The new box is first given the slot as its holder, then the slot index, so
                    // its draw order follows its position in the row.
                    _jiLiu_He.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(_container);
                    _jiLiu_He.GetComponent<LogicCom>().GetLogic<Logic_Containers_SortOrder_Object_JiRou>().SetSortGroupIndex(i);
                    break;
                }
            }
        }
        /// <summary>
        /// 取出肉盒，放到隔壁容器，并转化为鸡派肉盒
        /// </summary>
        public void Container_RouHe_JiPai()
        {
            for (int i = 0; i < attribute_Containers.Value.Length; i++)
            {
                GameObject _container = attribute_Containers.Value[i];
                if (_container.transform.childCount == 0)
                {
                    // Same steps as the other fill method, differing only in which pool supplies
                    // the box.
                    GameObject _jiPai_He = JiPai_HePool.GetFreeObject;
                    _jiPai_He.transform.SetParent(_container.transform,false);
                    _jiPai_He.transform.localPosition = Vector3.zero;
                    _jiPai_He.SetActive(true);
                    
                    _jiPai_He.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(_container);
                    _jiPai_He.GetComponent<LogicCom>().GetLogic<Logic_Containers_SortOrder_Object_JiRou>().SetSortGroupIndex(i);
                    break;
                }
            }
        }

        /// <summary>
        /// 获取容器个数
        /// </summary>
        /// <returns></returns>
        public int GetContainerCount()
        {
            // Returns the index of the highest occupied slot plus one, not the number of occupied
            // slots. With slots 0 and 1 empty and slot 2 filled it returns 3; with all slots empty
            // it returns 0.
            for (int i = attribute_Containers.Value.Length - 1; i >= 0; i--)
            {
                GameObject _container = attribute_Containers.Value[i];
                if ( _container.transform.childCount != 0)
                {
                    return i + 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// 取出容器
        /// </summary>
        public GameObject TakeContainer()
        {
            // Walks down from the last slot and returns the highest-index occupied slot, or null
            // when all are empty. It returns the slot object itself, not the box under it, and
            // works from the opposite end to the fill methods.
            for (int i = attribute_Containers.Value.Length - 1; i >= 0; i--)
            {
                GameObject _container = attribute_Containers.Value[i];
                if ( _container.transform.childCount != 0)
                {
                    return _container;
                }
            }
            return null;
        }
        
        #endregion
    }
}
