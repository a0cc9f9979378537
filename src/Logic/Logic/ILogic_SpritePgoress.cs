namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 精灵进度条
    /// </summary>
    public interface ILogic_SpritePgoress : ILogicElement
    {
    }
}
