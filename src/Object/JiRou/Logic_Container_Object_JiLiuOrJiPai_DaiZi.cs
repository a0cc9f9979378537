/*
 * Shows or hides the main, ghost and take objects for four seasoning types, depending on whether
 * each type is in a shared type set, and fills tag slots with pooled tag objects for the types
 * that are not in the set. Awake casts the serialized MonoBehaviours to their interfaces, so it
 * must run before Refresh. Refresh first toggles each type's objects as a group. It then recycles
 * the first child of every main and take tag slot, and walks tagObjectTypes in order. Each type
 * missing from the set gets a main tag and a take tag in the next free slot index, so the placed
 * tags are packed into consecutive slots starting at 0.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiRou
{
    public class Logic_Container_Object_JiLiuOrJiPai_DaiZi : MonoBehaviour, ILogicElement
    {
        #region MyRegion
        [Header("组件")]
        [SerializeField] private GameObject main_TiaoLiao_LaJiaoObj;
        [SerializeField] private GameObject main_TiaoLiao_ZiRanObj;
        [SerializeField] private GameObject main_Jiang_FanQieJiangObj;
        [SerializeField] private GameObject main_Jiang_TianMianJiangObj;
        [SerializeField] private GameObject ghost_TiaoLiao_LaJiaoObj;
        [SerializeField] private GameObject ghost_TiaoLiao_ZiRanObj;
        [SerializeField] private GameObject ghost_Jiang_FanQieJiangObj;
        [SerializeField] private GameObject ghost_Jiang_TianMianJiangObj;
        [SerializeField] private GameObject take_TiaoLiao_LaJiaoObj;
        [SerializeField] private GameObject take_TiaoLiao_ZiRanObj;
        [SerializeField] private GameObject take_Jiang_FanQieJiangObj;
        [SerializeField] private GameObject take_Jiang_TianMianJiangObj;
        /// <summary>
        /// Each pool is read twice per placed tag in RefreshTag: once for the main slot and once
        /// for the take slot.
        /// </summary>
        [SerializeField] private ObjectPoolManager tag_LaJiaoPool;
        [SerializeField] private ObjectPoolManager tag_ZiRanPool;
        [SerializeField] private ObjectPoolManager tag_TianMianJiangPool;
        [SerializeField] private ObjectPoolManager tag_FanQieJiangPool;
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ObjectTypeHashSet_ShuaJiangMono;
        [SerializeField] private MonoBehaviour attribute_ContainerBoxs_TagMono;
        [SerializeField] private MonoBehaviour attribute_ContainerBoxs_Tag_TakeMono;
        #endregion

        private IAttribute_ObjectTypeHashSet attribute_ObjectTypeHashSet_ShuaJiang;
        private IAttribute_GameObjects attribute_ContainerBoxs_Tag;
        private IAttribute_GameObjects attribute_ContainerBoxs_Tag_Take;

        /// <summary>
        /// The array order sets the slot order for tags. For example, if the set holds only
        /// TiaoLiao_LaJiao, then TiaoLiao_ZiRan goes to slot 0, JiangHe_FanQieJiang to slot 1 and
        /// JiangHe_TianMianJiang to slot 2.
        /// </summary>
        [SerializeField] private IAttribute_ObjectType.ObjectTypeEnum[] tagObjectTypes = new IAttribute_ObjectType.ObjectTypeEnum[4]
        {
            IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao,
            IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan,
            IAttribute_ObjectType.ObjectTypeEnum.JiangHe_FanQieJiang,
            IAttribute_ObjectType.ObjectTypeEnum.JiangHe_TianMianJiang
        };

        private void Awake()
        {
            attribute_ObjectTypeHashSet_ShuaJiang = attribute_ObjectTypeHashSet_ShuaJiangMono as IAttribute_ObjectTypeHashSet;
            attribute_ContainerBoxs_Tag = attribute_ContainerBoxs_TagMono as IAttribute_GameObjects;
            attribute_ContainerBoxs_Tag_Take = attribute_ContainerBoxs_Tag_TakeMono as IAttribute_GameObjects;
        }


        /// <summary>
        /// Uses the set as it is at call time, so it needs to be called again after the set
        /// changes.
        /// </summary>
        public void Refresh()
        {
            #region 刷匠
            #region 刷调料 渣
            // When the main object is unassigned, the whole block is skipped and that type's
            // objects keep their current active state.
            if(main_TiaoLiao_ZiRanObj != null)
            {
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan))
                {
                    main_TiaoLiao_ZiRanObj.SetActive(true);
                    take_TiaoLiao_ZiRanObj.SetActive(true);
                    ghost_TiaoLiao_ZiRanObj.SetActive(true);
                }
                else
                {
                    main_TiaoLiao_ZiRanObj.SetActive(false);
                    take_TiaoLiao_ZiRanObj.SetActive(false);
                    ghost_TiaoLiao_ZiRanObj.SetActive(false);
                }
            }
            #endregion

            #region 刷调料 辣椒
            if (main_TiaoLiao_LaJiaoObj != null)
            {
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao))
                {
                    main_TiaoLiao_LaJiaoObj.SetActive(true);
                    take_TiaoLiao_LaJiaoObj.SetActive(true);
                    ghost_TiaoLiao_LaJiaoObj.SetActive(true);
                }
                else
                {
                    main_TiaoLiao_LaJiaoObj.SetActive(false);
                    take_TiaoLiao_LaJiaoObj.SetActive(false);
                    ghost_TiaoLiao_LaJiaoObj.SetActive(false);
                }
            }
            #endregion

            #region 刷蘸料 番茄酱
            if (main_Jiang_FanQieJiangObj != null)
            {
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.JiangHe_FanQieJiang))
                {
                    main_Jiang_FanQieJiangObj.SetActive(true);
                    take_Jiang_FanQieJiangObj.SetActive(true);
                    ghost_Jiang_FanQieJiangObj.SetActive(true);
                }
                else
                {
                    main_Jiang_FanQieJiangObj.SetActive(false);
                    take_Jiang_FanQieJiangObj.SetActive(false);
                    ghost_Jiang_FanQieJiangObj.SetActive(false);
                }
            }
            #endregion

            #region 刷蘸料 甜面酱
            if (main_Jiang_TianMianJiangObj != null)
            {
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.JiangHe_TianMianJiang))
                {
                    main_Jiang_TianMianJiangObj.SetActive(true);
                    take_Jiang_TianMianJiangObj.SetActive(true);
                    ghost_Jiang_TianMianJiangObj.SetActive(true);
                }
                else
                {
                    main_Jiang_TianMianJiangObj.SetActive(false);
                    take_Jiang_TianMianJiangObj.SetActive(false);
                    ghost_Jiang_TianMianJiangObj.SetActive(false);
                }
            }
            #endregion
            #endregion

            #region 刷调料

            // Clears each slot by recycling only child 0, so each slot is expected to hold at most
            // one tag before the new ones are placed.
            foreach (GameObject tagBox in attribute_ContainerBoxs_Tag.Value)
            {
                if(tagBox.transform.childCount != 0)
                {
                    tagBox.transform.GetChild(0).GetComponent<IObjectRecycleCom>().Recycle();
                }
            }

            foreach (GameObject tagBox in attribute_ContainerBoxs_Tag_Take.Value)
            {
                if (tagBox.transform.childCount != 0)
                {
                    tagBox.transform.GetChild(0).GetComponent<IObjectRecycleCom>().Recycle();
                }
            }


            // index counts only the tags actually placed, separately from i, so skipped types
            // leave no gaps between filled slots.
            int index = 0;
            for (int i = 0; i < tagObjectTypes.Length; i++)
            {
                // Example: if the set holds TiaoLiao_ZiRan and JiangHe_FanQieJiang, then
                // TiaoLiao_LaJiao goes to slot 0 and JiangHe_TianMianJiang to slot 1, and slots 2
                // and 3 stay empty after the recycling above.
                if (!attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(tagObjectTypes[i]))
                {
                    RefreshTag(index, tagObjectTypes[i]);
                    index++;
                }
            }
            #endregion
        }

        /// <summary>
        /// Places one main tag and one take tag for the given type at the same index in both slot
        /// lists, so both lists need at least _index + 1 entries.
        /// </summary>
        private void RefreshTag(int _index,IAttribute_ObjectType.ObjectTypeEnum _objectType)
        {
            GameObject targetContainer = attribute_ContainerBoxs_Tag.Value[_index];
            GameObject targetTakeContainer = attribute_ContainerBoxs_Tag_Take.Value[_index];

            GameObject tagMain = null;
            GameObject tagTake = null;
            // The four cases match the default entries of tagObjectTypes, and each case draws both
            // tags from the pool for that type.
            switch (_objectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan:
                    tagMain = tag_ZiRanPool.GetFreeObject;
                    tagMain.SetActive(true);
                    tagTake = tag_ZiRanPool.GetFreeObject;
                    tagTake.SetActive(true);
                    break;

                case IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao:
                    tagMain = tag_LaJiaoPool.GetFreeObject;
                    tagMain.SetActive(true);
                    tagTake = tag_LaJiaoPool.GetFreeObject;
                    tagTake.SetActive(true);
                    break;

                case IAttribute_ObjectType.ObjectTypeEnum.JiangHe_TianMianJiang:
                    tagMain = tag_TianMianJiangPool.GetFreeObject;
                    tagMain.SetActive(true);
                    tagTake = tag_TianMianJiangPool.GetFreeObject;
                    tagTake.SetActive(true);
                    break;

                case IAttribute_ObjectType.ObjectTypeEnum.JiangHe_FanQieJiang:
                    tagMain = tag_FanQieJiangPool.GetFreeObject;
                    tagMain.SetActive(true);
                    tagTake = tag_FanQieJiangPool.GetFreeObject;
                    tagTake.SetActive(true);
                    break;
            }


            // With worldPositionStays set to true, the tag keeps its world pose while it is
            // parented. Setting localPosition to zero afterwards snaps it to the container's
            // origin, and its rotation and scale stay as converted.
            tagMain.transform.SetParent(targetContainer.transform, true);
            tagMain.transform.localPosition = Vector3.zero;
            tagTake.transform.SetParent(targetTakeContainer.transform, true);
            tagTake.transform.localPosition = Vector3.zero;
        }
    }
}
