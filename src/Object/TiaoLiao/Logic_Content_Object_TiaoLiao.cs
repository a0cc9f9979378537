/*
 * Refills the seasoning stock by taking a pepper bag from a pool and handing it the stock
 * attribute to raise. The isAdding flag ignores further requests until the bag's finish callback
 * clears it.
 */
using UnityEngine;
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using MelriRo.Logic.Save;

namespace MelriRo.Object.TiaoLiao
{
    public class Logic_Content_Object_TiaoLiao : MonoBehaviour,ILogic_Object_Content,ILogicElement
    {
        [Header("组件")]
        [SerializeField]
        private ObjectPoolManager laJiaoDaiPool;
        
        //属性
        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_StockCountMono;

        private IAttribute_Float attribute_StockCount;

        private bool isAdding;
        private void Awake()
        {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
        }

        public void AddFillContent()
        {
            if (isAdding)
            {
                return;
            }
            isAdding = true;
            // The pooled object is activated here, then told to start its Use animation.
            GameObject laJiaoDai = laJiaoDaiPool.GetFreeObject;
            laJiaoDai.gameObject.SetActive(true);
            laJiaoDai.GetComponent<Object_LaJiaoDaiMono>().Use(attribute_StockCount,()=>
            {
                // This runs from the bag's "Finish" animation event. Until then, AddFillContent
                // returns without doing anything.
                isAdding = false;
            });
        }
    }
}
