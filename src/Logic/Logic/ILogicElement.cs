namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 逻辑元素：LogicCom 收集的组件
    /// </summary>
    public interface ILogicElement
    {
    }
}
