namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 逻辑元素名：LogicCom 按名字查找时使用
    /// </summary>
    public interface ILogicElementName
    {
        string LogicElementName { get; }
    }
}
