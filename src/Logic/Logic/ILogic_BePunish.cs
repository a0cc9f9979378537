namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 被惩罚：顾客任务失败时作用在摊位物体上
    /// </summary>
    public interface ILogic_BePunish : ILogicElement
    {
        void BePunish();
    }
}
