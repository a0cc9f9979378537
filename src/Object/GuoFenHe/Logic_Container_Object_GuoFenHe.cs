/*
 * Swaps the object held in the box's container slot for a new stage of that object. Each of the
 * four public methods runs the same steps. If a container object is present, it is told it lost
 * interaction with mainObject and is recycled. A free object is then taken from that method's own
 * pool, parented under containerParent at local zero, activated and told it gained interaction
 * with mainObject. Finally the container type enum and the container attribute are set to the new
 * stage and object. Which pool is drawn from decides which stage ends up in the box.
 */
using System;
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;
using MelriRo.Common.Event;
using MelriRo.Scene.Update;

namespace MelriRo.Object.GuoFenHe
{
    public class Logic_Container_Object_GuoFenHe : MonoBehaviour, ILogicElement
    {
        #region 组件
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        /// <summary>
        /// New containers are parented with worldPositionStays false and local position zero, so
        /// they sit exactly on this transform's origin.
        /// </summary>
        [SerializeField] private Transform containerParent;
        /// <summary>
        /// There is one pool per container stage, and each Container_ method draws from only its
        /// own pool.
        /// </summary>
        [SerializeField] private ObjectPoolManager jiPaiToGuoFenPool;
        [SerializeField] private ObjectPoolManager jiPai_GuoFenPool;
        [SerializeField] private ObjectPoolManager jiLiuToGuoFenPool;
        [SerializeField] private ObjectPoolManager jiLiu_GuoFenPool;
        #endregion

        #region 属性
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerMono;
        /// <summary>
        /// Held as the concrete type because ContainerType is written directly on it.
        /// </summary>
        [SerializeField] private Attribute_Container_ObjectType attribute_Container_ObjectTypeMono;
        #endregion

        /// <summary>
        /// Holds the current container object, or null when the box is empty.
        /// </summary>
        private IAttribute_GameObject attribute_Container;

        private void Awake()
        {
            attribute_Container = attribute_ContainerMono as IAttribute_GameObject;
        }

        public void Container_JiPaiToGuoFen()
        {
            // The old object is released through its own interaction logic before it is recycled,
            // so it drops mainObject while still active.
            if (attribute_Container.Value != null)
            {
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }
            GameObject _newObj = jiPaiToGuoFenPool.GetFreeObject;
            _newObj.transform.SetParent(containerParent, false);
            _newObj.transform.localPosition = Vector3.zero;
            _newObj.SetActive(true);
            // This runs before the attribute is reassigned, so during GainInteraction the
            // attribute still points at the previous, already recycled object.
            _newObj.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_Container_ObjectTypeMono.ContainerType = Attribute_Container_ObjectType.ContainerTypeEnum.JiPaiToGuoFen;
            // Only after this assignment does the box's Update loop start processing the new
            // object.
            attribute_Container.Value = _newObj;
        }

        public void Container_JiPai_GuoFen()
        {
            Debug.Log(123);
            if (attribute_Container.Value != null)
            {
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }
            GameObject _newObj = jiPai_GuoFenPool.GetFreeObject;
            _newObj.transform.SetParent(containerParent, false);
            _newObj.transform.localPosition = Vector3.zero;
            _newObj.SetActive(true);
            _newObj.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_Container_ObjectTypeMono.ContainerType = Attribute_Container_ObjectType.ContainerTypeEnum.JiPai_GuoFen;
            attribute_Container.Value = _newObj;
        }

        /// <summary>
        /// This is the JiLiu counterpart of Container_JiPaiToGuoFen, differing only in pool and
        /// type.
        /// </summary>
        public void Container_JiLiuToGuoFen()
        {
            if (attribute_Container.Value != null)
            {
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }
            GameObject _newObj = jiLiuToGuoFenPool.GetFreeObject;
            _newObj.transform.SetParent(containerParent, false);
            _newObj.transform.localPosition = Vector3.zero;
            _newObj.SetActive(true);
            _newObj.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_Container_ObjectTypeMono.ContainerType = Attribute_Container_ObjectType.ContainerTypeEnum.JiLiuToGuoFen;
            attribute_Container.Value = _newObj;
        }

        /// <summary>
        /// This is the JiLiu counterpart of Container_JiPai_GuoFen, differing only in pool and
        /// type.
        /// </summary>
        public void Container_JiLiu_GuoFen()
        {
            if (attribute_Container.Value != null)
            {
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }
            GameObject _newObj = jiLiu_GuoFenPool.GetFreeObject;
            _newObj.transform.SetParent(containerParent, false);
            _newObj.transform.localPosition = Vector3.zero;
            _newObj.SetActive(true);
            _newObj.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_Container_ObjectTypeMono.ContainerType = Attribute_Container_ObjectType.ContainerTypeEnum.JiLiu_GuoFen;
            attribute_Container.Value = _newObj;
        }
    }
}
