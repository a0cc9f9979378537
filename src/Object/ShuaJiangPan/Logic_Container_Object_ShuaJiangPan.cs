/*
 * Places incoming objects onto a pan that has a fixed list of slot objects, replacing each with a
 * new object drawn from one of two pools. ContainerChild picks the first slot without a child and
 * chooses the pool by the incoming object's type. It derives the new object's interaction progress
 * from the incoming one, then parents, activates and hands the new object to this pan.
 * GetContainerCount counts occupied slots, and the interaction logic compares that count with the
 * slot total.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.ShuaJiangPan
{
    public class Logic_Container_Object_ShuaJiangPan : MonoBehaviour, ILogicElement
    {
        [Header("组件")]
        [SerializeField] private GameObject mainObject;
        [SerializeField] private Transform containerParent;
        [SerializeField] private ObjectPoolManager jiPai_ShuaJiangPool;
        [SerializeField] private ObjectPoolManager jiLiu_ShuaJiangPool;
        
        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerParentsMono;
        /// <summary>
        /// Slot objects; a slot counts as occupied whenever its transform has any child.
        /// </summary>
        private IAttribute_GameObjects attribute_ContainerParents;
        
        #region  获取属性
        private void Awake()
        {
            attribute_ContainerParents =  attribute_ContainerParentsMono as IAttribute_GameObjects;
        }
        #endregion
        
        #region 逻辑
        /// <summary>
        /// 获取容器个数
        /// </summary>
        /// <returns></returns>
        public int GetContainerCount()
        {
            int _count = 0;
            // Counts every occupied slot wherever it sits, so gaps in the row still give the
            // number of filled slots.
            for (int i = 0; i < attribute_ContainerParents.Value.Length; i++)
            {
                if (attribute_ContainerParents.Value[i].transform.childCount != 0)
                {
                    _count ++;
                }
            }
            return _count;
        }
        
        /// <summary>
        /// 容器接肉盒
        /// </summary>
        /// <param name="_obj"></param>
        public void ContainerChild(GameObject _obj)
        {
            GameObject _container = null;
            // Takes the lowest-index empty slot. If none is empty, the method returns without
            // touching any pool.
            for (int i = 0; i < attribute_ContainerParents.Value.Length; i++)
            {
                var _containerParent = attribute_ContainerParents.Value[i];
                if (_containerParent.transform.childCount == 0)
                {
                    _container = _containerParent;
                    break;
                }
            }
            
            if (_container == null)
            {
                return;
            }

            AttributeCom _objAttributeCom = _obj.GetComponent<AttributeCom>();
            // Both attributes are looked up by name on the incoming object, which must carry an
            // AttributeCom.
            IAttribute_Float _interactionProgress = _objAttributeCom.GetAttribute<IAttribute_Float>("Attribute_InteractionProgress");
            IAttribute_ObjectType _objectType = _objAttributeCom.GetAttribute<IAttribute_ObjectType>("Attribute_ObjectType");
            GameObject _containerObject = null;
            // The new object's progress is half the incoming value, plus 0.5 for the Perfect
            // types. For example, an incoming progress of 0.6 gives 0.3 normally and 0.8 for a
            // Perfect type, and an incoming progress of 1 gives 0.5 or 1.0.
            float _interactionProgressValue = _interactionProgress.Value / 2f;
            switch (_objectType.ObjectType)
            {
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha:
                    _containerObject = jiLiu_ShuaJiangPool.GetFreeObject;
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha:
                    _containerObject = jiPai_ShuaJiangPool.GetFreeObject;
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha_Perfect:
                    _containerObject = jiLiu_ShuaJiangPool.GetFreeObject;
                    _interactionProgressValue  += 0.5f;
                    break;
                case IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha_Perfect:
                    _containerObject = jiPai_ShuaJiangPool.GetFreeObject;
                    _interactionProgressValue  += 0.5f;
                    break;
            }
            
            // Passing false keeps the pooled object's local transform values, and its local
            // position is then zeroed so it sits at the slot's origin.
            _containerObject.transform.SetParent(_container.transform, false);
            _containerObject.transform.localPosition = Vector3.zero;
            // Progress is written before SetActive, so the value is already in place when the
            // object becomes active.
            _containerObject.GetComponent<AttributeCom>().GetAttribute<IAttribute_Float>("Attribute_InteractionProgress").Value = _interactionProgressValue;
            _containerObject.SetActive(true);
            // The new object receives the pan's main object as its holder.
            _containerObject.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(mainObject);
        }
        #endregion
    }
}
