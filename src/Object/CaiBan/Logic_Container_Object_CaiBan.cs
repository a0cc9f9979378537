/*
 * Swaps the item a board holds and keeps three attributes in step: the container type, the held
 * GameObject and a progress float. Each Container_ method first removes any held object by ending
 * its interaction with mainObject and recycling it. It then takes a fresh object from the matching
 * pool, places it at the origin of containerParent, activates it, starts its interaction with
 * mainObject and records the new type and object. Container_JiRou defers that last part until the
 * meat's show animation completes. Container_None clears the attributes without touching any
 * object, so the caller must dispose of the held one itself.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Object.JiRou;
using System;
using UnityEngine;

namespace MelriRo.Object.CaiBan
{
    public class Logic_Container_Object_CaiBan : MonoBehaviour, ILogicElement
    {
        //组件
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform containerParent;

        /// <summary>
        /// Each item kind has its own pool, and each Container_ method draws only from its own
        /// pool.
        /// </summary>
        [SerializeField] private ObjectPoolManager jiRouPool;
        [SerializeField] private ObjectPoolManager jiRouToJiPaiPool;
        [SerializeField] private ObjectPoolManager jiPaiPool;

        [SerializeField] private ObjectPoolManager jiRouToJiLiuPool;
        [SerializeField] private ObjectPoolManager jiLiuPool;
        //属性
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerMono;
        [SerializeField] private Attribute_ContainerType attribute_ContainerTypeMono;

        /// <summary>
        /// Progress is set to 0 for the raw and in-transition items and to 1 for the finished JiPai
        /// and JiLiu items.
        /// </summary>
        [SerializeField] private MonoBehaviour attribute_ContainerProgressMono;
         //属性
        private IAttribute_GameObject attribute_Container;
        private IAttribute_Float attribute_ContainerProgress;




        private void Awake()
        {
            // The serialized fields are plain MonoBehaviours. The as casts yield null if the
            // assigned component lacks the interface, and the Container_ methods would then throw
            // on first use.
            attribute_ContainerProgress = attribute_ContainerProgressMono as IAttribute_Float;
            attribute_Container = attribute_ContainerMono as IAttribute_GameObject;
        }

        /// <summary>
        /// 设置 容器 为空
        /// </summary>
        public void Container_None()
        {
            // Neither ends the interaction nor recycles the held object;
            // Logic_BePunish_Fire_Object_CaiBan recycles it before calling this.
            attribute_ContainerTypeMono.ContainerType=Attribute_ContainerType.ContainerTypeEnum.None;
            attribute_Container.Value=null;
            attribute_ContainerProgress.Value = 0;
        }

        /// <summary>
        /// 设置 盒子类型 为肉块
        /// </summary>
        public void Container_JiRou()
        {
            //卸载前一个
            if (attribute_Container.Value != null)
            {
                // The old item is told the board is losing it before it is recycled. The same
                // unload block opens every Container_ method except Container_None.
                LogicCom lastContainerLogicCom = attribute_Container.Value.GetComponent<LogicCom>();
                lastContainerLogicCom.GetLogic<ILogic_Interaction>().LostInteraction(mainObject);

                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }

            // While the meat's show animation plays, the board is WaitContainer and holds no object,
            // so the recycled one is not recycled again.
            attribute_ContainerTypeMono.ContainerType = Attribute_ContainerType.ContainerTypeEnum.WaitContainer;
            attribute_Container.Value = null;
            attribute_ContainerProgress.Value = 0;
            //生成一个 即将变化 的物体
            GameObject newJiRouObj = jiRouPool.GetFreeObject;
            // Passing false keeps the pooled object's local transform, and the position is then
            // zeroed, so every item sits exactly at containerParent's origin.
            newJiRouObj.transform.SetParent(containerParent, false);
            newJiRouObj.transform.localPosition = Vector3.zero;
            newJiRouObj.SetActive(true);

            //获得逻辑
            LogicCom newJiRou_LogicCom = newJiRouObj.GetComponent<LogicCom>();
            // Show takes a callback that runs when the show animation finishes. Until then the
            // type stays WaitContainer and the held object stays null, so the board reports
            // nothing to interact with or recycle.
            newJiRou_LogicCom.GetLogic<Logic_JiRou_Show>().Show(() =>
            {
                // If another Container_ method runs before this callback, the callback still
                // overwrites the type and object with this meat.
                attribute_ContainerTypeMono.ContainerType = Attribute_ContainerType.ContainerTypeEnum.JiRou;
                attribute_Container.Value = newJiRouObj;

                //获得交互
                newJiRou_LogicCom.GetLogic<ILogic_Interaction>().GainInteraction(mainObject);
            });

        }

        /// <summary>
        /// 设置 盒子类型 为鸡肉块变鸡排中
        /// </summary>
        public void Container_JiRouToJiPai()
        {
            //卸载前一个
            if (attribute_Container.Value != null)
            {
                LogicCom lastContainerLogicCom = attribute_Container.Value.GetComponent<LogicCom>();
                lastContainerLogicCom.GetLogic<ILogic_Interaction>().LostInteraction(mainObject);

                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }
            // The previous object is already recycled, but the container attribute still points at
            // it until the new object is stored at the end of this method.
            attribute_ContainerProgress.Value = 0;
            //生成一个 即将变化 的物体
            GameObject newJiRouObj = jiRouToJiPaiPool.GetFreeObject;
            newJiRouObj.transform.SetParent(containerParent, false);
            newJiRouObj.transform.localPosition = Vector3.zero;
            newJiRouObj.SetActive(true);

            //获得交互
            LogicCom newJiRou_LogicCom = newJiRouObj.GetComponent<LogicCom>();
            // Here interaction starts at once, with no show animation in between as in
            // Container_JiRou.
            newJiRou_LogicCom.GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            // The type and object are written only after the new item has gained interaction.
            attribute_ContainerTypeMono.ContainerType = Attribute_ContainerType.ContainerTypeEnum.ToJiPai;
            attribute_Container.Value = newJiRouObj;
        }

        /// <summary>
        /// 设置 盒子类型 为鸡排
        /// </summary>
        public void Container_JiPai()
        {
            //卸载前一个
            if (attribute_Container.Value != null)
            {
                LogicCom lastContainerLogicCom = attribute_Container.Value.GetComponent<LogicCom>();
                lastContainerLogicCom.GetLogic<ILogic_Interaction>().LostInteraction(mainObject);

                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }

            // Progress 1 marks a finished item; the in-transition methods start at 0.
            attribute_ContainerProgress.Value = 1;
            //生成一个 即将变化 的物体
            GameObject newJiPaiObj = jiPaiPool.GetFreeObject;
            newJiPaiObj.transform.SetParent(containerParent, false);
            newJiPaiObj.transform.localPosition = Vector3.zero;
            newJiPaiObj.SetActive(true);

            //获得交互
            LogicCom newJiPai_LogicCom = newJiPaiObj.GetComponent<LogicCom>();
            newJiPai_LogicCom.GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_ContainerTypeMono.ContainerType = Attribute_ContainerType.ContainerTypeEnum.JiPai;
            attribute_Container.Value = newJiPaiObj;
        }

        /// <summary>
        /// 设置 盒子类型 为鸡肉块变鸡柳中
        /// </summary>
        public void Container_JiRouToJiLiu()
        {
            //卸载前一个
            if (attribute_Container.Value != null)
            {
                LogicCom lastContainerLogicCom = attribute_Container.Value.GetComponent<LogicCom>();
                lastContainerLogicCom.GetLogic<ILogic_Interaction>().LostInteraction(mainObject);

                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }

            attribute_ContainerProgress.Value = 0;
            //生成一个 即将变化 的物体
            GameObject newJiRouObj = jiRouToJiLiuPool.GetFreeObject;
            newJiRouObj.transform.SetParent(containerParent, false);
            newJiRouObj.transform.localPosition = Vector3.zero;
            newJiRouObj.SetActive(true);


            //获得交互
            LogicCom newJiRou_LogicCom = newJiRouObj.GetComponent<LogicCom>();
            newJiRou_LogicCom.GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_ContainerTypeMono.ContainerType = Attribute_ContainerType.ContainerTypeEnum.ToJiLiu;

            attribute_Container.Value = newJiRouObj;
        }

        /// <summary>
        /// 设置 盒子类型 为鸡柳块
        /// </summary>
        public void Container_JiLiu()
        {
            //卸载前一个
            if (attribute_Container.Value != null)
            {
                LogicCom lastContainerLogicCom = attribute_Container.Value.GetComponent<LogicCom>();
                lastContainerLogicCom.GetLogic<ILogic_Interaction>().LostInteraction(mainObject);

                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }
            // Mirrors Container_JiPai with jiLiuPool and the JiLiu type, again with progress 1.
            attribute_ContainerProgress.Value = 1;
            //生成一个 即将变化 的物体
            GameObject newJiLiuObj = jiLiuPool.GetFreeObject;
            newJiLiuObj.transform.SetParent(containerParent, false);
            newJiLiuObj.transform.localPosition = Vector3.zero;
            newJiLiuObj.SetActive(true);

            //获得交互
            LogicCom newJiLiu_LogicCom = newJiLiuObj.GetComponent<LogicCom>();
            newJiLiu_LogicCom.GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_ContainerTypeMono.ContainerType = Attribute_ContainerType.ContainerTypeEnum.JiLiu;
            attribute_Container.Value = newJiLiuObj;
        }
    }
}
