/*
 * Manages the single object held in this object's container slot, swapping in pooled objects of
 * one of two kinds. Each filling method first releases the current object, telling its interaction
 * logic it lost mainObject and recycling it. It then takes a free object from the matching pool,
 * parents it at the container's origin, activates it, tells it it gained mainObject, and records
 * the new type and object in the two attributes. Container_None only clears the attributes and
 * leaves the held object untouched.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.YouGuo
{
    public class Logic_Container_Object_YouGuo : MonoBehaviour, ILogicElement
    {
        [Header("组件")]
        [SerializeField] GameObject mainObject;
        [SerializeField] Transform containerParent;
        [SerializeField] ObjectPoolManager jiLiu_ZhaPool;
        [SerializeField] ObjectPoolManager jiPai_ZhaPool;

        [Header("属性")]
        [SerializeField] private MonoBehaviour attribute_ContainerMono;
        [SerializeField] private MonoBehaviour attribute_Container_ObjectTypeMono;
        private IAttribute_GameObject attribute_Container;
        private IAttribute_ObjectType attribute_Container_ObjectType;

        private void Awake()
        {
            attribute_Container = attribute_ContainerMono as IAttribute_GameObject;
            attribute_Container_ObjectType = attribute_Container_ObjectTypeMono as IAttribute_ObjectType;
        }

        public void Container_None()
        {
            attribute_Container_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.None;
            attribute_Container.Value = null;
        }

        public void Container_JiLiu_Zha()
        {
            if (attribute_Container.Value != null)
            {
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }

            var tempObj = jiLiu_ZhaPool.GetFreeObject;
            // With worldPositionStays false the pooled object keeps its local transform values,
            // and the next line zeroes its position under containerParent.
            tempObj.transform.SetParent(containerParent, false);
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.SetActive(true);
            tempObj.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            // Type and object are written only after the new object is active and linked to
            // mainObject, so readers of these attributes see it ready.
            attribute_Container_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.JiLiu_Zha;
            attribute_Container.Value = tempObj;
        }

        public void Container_JiPai_Zha()
        {
            if (attribute_Container.Value != null)
            {
                attribute_Container.Value.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().LostInteraction(mainObject);
                attribute_Container.Value.GetComponent<IObjectRecycleCom>().Recycle();
            }

            var tempObj = jiPai_ZhaPool.GetFreeObject;
            tempObj.transform.SetParent(containerParent, false);
            tempObj.transform.localPosition = Vector3.zero;
            tempObj.SetActive(true);
            tempObj.GetComponent<LogicCom>().GetLogic<ILogic_Interaction>().GainInteraction(mainObject);

            attribute_Container_ObjectType.ObjectType = IAttribute_ObjectType.ObjectTypeEnum.JiPai_Zha;
            attribute_Container.Value = tempObj;
        }
    }
}
