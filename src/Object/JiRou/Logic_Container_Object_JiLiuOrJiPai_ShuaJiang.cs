/*
 * Toggles the main and take objects of four seasoning types on or off, according to whether each
 * type is in a shared type set. It works like the container above, but without ghost objects or
 * tags. Awake must cast the serialized attribute before Refresh reads it.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;


namespace MelriRo.Object.JiRou
{
    public class Logic_Container_Object_JiLiuOrJiPai_ShuaJiang : MonoBehaviour, ILogicElement
    {
        #region MyRegion
        [Header("组件")]
        [SerializeField] private GameObject tiaoLiao_ZiRanObj;
        [SerializeField] private GameObject tiaoLiao_LaJiaoObj;
        [SerializeField] private GameObject jiang_FanQieJiangObj;
        [SerializeField] private GameObject jiang_TianMianJiangObj;
        [SerializeField] private GameObject take_TiaoLiao_ZiRanObj;
        [SerializeField] private GameObject take_TiaoLiao_LaJiaoObj;
        [SerializeField] private GameObject take_Jiang_FanQieJiangObj;
        [SerializeField] private GameObject take_Jiang_TianMianJiangObj;
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ObjectTypeHashSet_ShuaJiangMono;
        #endregion

        private IAttribute_ObjectTypeHashSet attribute_ObjectTypeHashSet_ShuaJiang;

        private void Awake()
        {
            attribute_ObjectTypeHashSet_ShuaJiang = attribute_ObjectTypeHashSet_ShuaJiangMono as IAttribute_ObjectTypeHashSet;
        }

        /// <summary>
        /// Reads the set each time it is called, so the objects reflect only the set's contents at
        /// that moment and need another call after the set changes.
        /// </summary>
        public void Refresh()
        {
            #region 刷调料 渣
            // Only the main object is checked for null. When it is assigned, the matching take
            // object is used directly, and when it is unassigned, both keep their current state.
            if (tiaoLiao_ZiRanObj != null)
            {
                // Being in the set turns the pair on, and being absent turns it off. Example: a
                // set holding only JiangHe_FanQieJiang leaves just that pair active among the
                // four.
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_ZiRan))
                {
                    tiaoLiao_ZiRanObj.SetActive(true);
                    take_TiaoLiao_ZiRanObj.SetActive(true);
                }
                else
                {
                    tiaoLiao_ZiRanObj.SetActive(false);
                    take_TiaoLiao_ZiRanObj.SetActive(false);
                }
            }
            #endregion

            #region 刷调料 辣椒
            if (tiaoLiao_LaJiaoObj != null)
            {
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.TiaoLiao_LaJiao))
                {
                    tiaoLiao_LaJiaoObj.SetActive(true);
                    take_TiaoLiao_LaJiaoObj.SetActive(true);
                }
                else
                {
                    tiaoLiao_LaJiaoObj.SetActive(false);
                    take_TiaoLiao_LaJiaoObj.SetActive(false);
                }
            }
            #endregion

            #region 刷蘸料 番茄酱
            if (jiang_FanQieJiangObj != null)
            {
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.JiangHe_FanQieJiang))
                {
                    jiang_FanQieJiangObj.SetActive(true);
                    take_Jiang_FanQieJiangObj.SetActive(true);
                }
                else
                {
                    jiang_FanQieJiangObj.SetActive(false);
                    take_Jiang_FanQieJiangObj.SetActive(false);
                }
            }
            #endregion

            #region 刷蘸料 甜面酱
            if (jiang_TianMianJiangObj != null)
            {
                if (attribute_ObjectTypeHashSet_ShuaJiang.ObjectTypes.Contains(IAttribute_ObjectType.ObjectTypeEnum.JiangHe_TianMianJiang))
                {
                    jiang_TianMianJiangObj.SetActive(true);
                    take_Jiang_TianMianJiangObj.SetActive(true);
                }
                else
                {
                    jiang_TianMianJiangObj.SetActive(false);
                    take_Jiang_TianMianJiangObj.SetActive(false);
                }
            }
            #endregion

        }
    }
}
