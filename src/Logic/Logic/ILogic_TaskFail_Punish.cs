using System;

namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 任务失败的惩罚：完成后回调
    /// </summary>
    public interface ILogic_TaskFail_Punish : ILogicElement
    {
        void Punish(Action _onFinish);
    }
}
