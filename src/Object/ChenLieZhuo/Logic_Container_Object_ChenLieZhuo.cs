/*
 * Stores packaged items in the first empty box of the stand, where a box counts as full when its
 * transform has a child. GetContainerCount reports how many boxes are full, and the interaction
 * logic compares that count against 3. Container_JiLiu_DaiZi and Container_JiPai_DaiZi differ only
 * in the pool they draw from. Each copies the incoming object's interaction progress and ShuaJiang
 * type set onto a new packaged object, points that object's container-parent attribute back at
 * mainObject and activates it, leaving the incoming object itself untouched.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRo.Object.ChenLieZhuo
{
    public class Logic_Container_Object_ChenLieZhuo : MonoBehaviour, ILogicElement
    {
        /// <summary>
        /// 组件
        /// </summary>
        [Header("组件")]
        [SerializeField] private GameObject mainObject;

        [SerializeField] private ObjectPoolManager jiLiu_BaoZhuangPool;
        [SerializeField] private ObjectPoolManager jiPai_BaoZhuangPool;

        /// <summary>
        /// 属性
        /// </summary>
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerBoxsMono;

        /// <summary>
        /// 属性
        /// </summary>
        private IAttribute_GameObjects attribute_ContainerBoxs;

        private void Awake()
        {
            attribute_ContainerBoxs = attribute_ContainerBoxsMono as IAttribute_GameObjects;
        }

        /// <summary>
        /// 返回 拥有容器的数量
        /// </summary>
        /// <returns></returns>
        public int GetContainerCount()
        {
            // Example: boxes with children at 0 and 2 give 2. A box counts once, however many
            // children it has.
            int allCount = 0;

            for (int i = 0; i < attribute_ContainerBoxs.Value.Length; i++)
            {
                if (attribute_ContainerBoxs.Value[i].transform.childCount != 0)
                {
                    allCount++;
                }
            }

            return allCount;
        }

        /// <param name="_obj"></param>
        public void Container_JiLiu_DaiZi(GameObject _obj)
        {

            // Boxes are scanned in order and the first one with no child is used, so items fill
            // from index 0 upward.
            GameObject boxObj = null;
            for (int i = 0; i < attribute_ContainerBoxs.Value.Length; i++)
            {
                GameObject containerBoxObj = attribute_ContainerBoxs.Value[i];
                if (containerBoxObj.transform.childCount == 0)
                {
                    boxObj = containerBoxObj;
                    break;
                }
            }

            // When every box is full the call does nothing and no pooled object is taken.
            if (boxObj != null)
            {
                GameObject newObj = jiLiu_BaoZhuangPool.GetFreeObject;
                // This SetParent overload keeps the world position, so the local position is
                // zeroed next to place the object at the box origin.
                newObj.transform.SetParent(boxObj.transform);
                newObj.transform.localPosition = Vector3.zero;

                AttributeCom objC = _obj.GetComponent<AttributeCom>();
                IAttribute_Float interactionProgress = objC.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
                IAttribute_ObjectTypeHashSet shuaJiangSet = objC.GetAttribute<IAttribute_ObjectTypeHashSet>("Attribute_ObjectTypeHashSet_ShuaJiang");

                AttributeCom newBaoZhuangC = newObj.GetComponent<AttributeCom>();
                IAttribute_Float newbaoZhuangInteractionProgress = newBaoZhuangC.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
                IAttribute_ObjectTypeHashSet newBaoZhuangShuaJiangSet = newBaoZhuangC.GetAttribute<IAttribute_ObjectTypeHashSet>("Attribute_ObjectTypeHashSet_ShuaJiang");
                // Progress is copied as a value. The ShuaJiang set is copied into a new HashSet,
                // so later changes on either object do not reach the other.
                newbaoZhuangInteractionProgress.Value = interactionProgress.Value;
                newBaoZhuangShuaJiangSet.ObjectTypes = new HashSet<IAttribute_ObjectType.ObjectTypeEnum>(shuaJiangSet.ObjectTypes);

                // The attribute is looked up by the concrete type Attribute_GameObject and used
                // through the interface; it links the packaged object back to the stand.
                IAttribute_GameObject mainObjectAtt = newBaoZhuangC.GetAttribute<Attribute_GameObject>("Attribute_ContainerParent");
                mainObjectAtt.Value = mainObject;

                // The object is activated only after all its attributes are written.
                newObj.SetActive(true);
            }
        }

        /// <param name="_obj"></param>
        public void Container_JiPai_DaiZi(GameObject _obj)
        {
            GameObject boxObj = null;
            for (int i = 0; i < attribute_ContainerBoxs.Value.Length; i++)
            {
                GameObject containerBoxObj = attribute_ContainerBoxs.Value[i];
                if (containerBoxObj.transform.childCount == 0)
                {
                    boxObj = containerBoxObj;
                    break;
                }
            }

            if (boxObj != null)
            {
                // Takes the same steps as Container_JiLiu_DaiZi, with jiPai_BaoZhuangPool as the
                // source.
                GameObject newObj = jiPai_BaoZhuangPool.GetFreeObject;
                newObj.transform.SetParent(boxObj.transform);
                newObj.transform.localPosition = Vector3.zero;

                AttributeCom objC = _obj.GetComponent<AttributeCom>();
                IAttribute_Float interactionProgress = objC.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
                IAttribute_ObjectTypeHashSet shuaJiangSet = objC.GetAttribute<IAttribute_ObjectTypeHashSet>("Attribute_ObjectTypeHashSet_ShuaJiang");

                AttributeCom newBaoZhuangC = newObj.GetComponent<AttributeCom>();
                IAttribute_Float newbaoZhuangInteractionProgress = newBaoZhuangC.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
                IAttribute_ObjectTypeHashSet newBaoZhuangShuaJiangSet = newBaoZhuangC.GetAttribute<IAttribute_ObjectTypeHashSet>("Attribute_ObjectTypeHashSet_ShuaJiang");
                newbaoZhuangInteractionProgress.Value = interactionProgress.Value;
                newBaoZhuangShuaJiangSet.ObjectTypes = new HashSet<IAttribute_ObjectType.ObjectTypeEnum>(shuaJiangSet.ObjectTypes);

                IAttribute_GameObject mainObjectAtt = newBaoZhuangC.GetAttribute<Attribute_GameObject>("Attribute_ContainerParent");
                mainObjectAtt.Value = mainObject;

                newObj.SetActive(true);
            }
        }
    }
}
