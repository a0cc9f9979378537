namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 排序层级：拖动时提到最上层
    /// </summary>
    public interface ILogic_SortLayerHigh : ILogicElement
    {
        void HighLight();
        void ResetDefault();
        void RefreshSortingOrder();
    }
}
