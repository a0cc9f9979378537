/*
 * AddFillContent takes a free object from the pool, activates it and hands it the stock attribute
 * to fill, together with a callback that clears isAdding. Until that callback runs, further calls
 * return at once, so only one fill plays at a time.
 */
using MelriRo.Logic.Attribute;
using MelriRo.Logic.Logic;
using UnityEngine;

namespace MelriRo.Object.JiangHe {
    /// <summary>
    /// 酱盒的填充内容逻辑
    /// </summary>
    public class Logic_Content_Object_JiangHe : MonoBehaviour, ILogic_Object_Content {
        [Header("组件")]
        [SerializeField]
        private ObjectPoolManager jiangHePool;
        [Header("属性")]
        [SerializeField]
        private MonoBehaviour attribute_StockCountMono;

        private IAttribute_Float attribute_StockCount;

        private bool isAdding;

        private void Awake() {
            attribute_StockCount = attribute_StockCountMono as IAttribute_Float;
        }

        /// <summary>
        /// 添加填充内容
        /// </summary>
        public void AddFillContent() {
            // Ignores the request while a fill is still running.
            if (isAdding) { return; }
            isAdding = true;
            GameObject _obj = jiangHePool.GetFreeObject;
            _obj.gameObject.SetActive(true);

            // The callback runs when the fill object reports its finish, which lets the next
            // AddFillContent through.
            _obj.GetComponent<Object_AddJiangHeMono>().Use(attribute_StockCount,()=> {
                isAdding = false;
            });
        }
    }
}
