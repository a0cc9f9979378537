namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 物体内容：补充库存
    /// </summary>
    public interface ILogic_Object_Content : ILogicElement
    {
        void AddFillContent();
    }
}
