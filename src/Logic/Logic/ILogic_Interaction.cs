using UnityEngine;

namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 交互：物体之间交接的协议
    /// </summary>
    public interface ILogic_Interaction : ILogicElement
    {
        /// <summary>
        /// 是否接受 _obj（null 表示没有工具，只是点击）
        /// </summary>
        bool CanInteraction(GameObject _obj);
        /// <summary>
        /// _obj 对自己做一步工作
        /// </summary>
        void InteractionIng(GameObject _obj);
        /// <summary>
        /// 接收 _obj
        /// </summary>
        void GainInteraction(GameObject _obj);
        /// <summary>
        /// _obj 离开
        /// </summary>
        void LostInteraction(GameObject _obj);
        /// <summary>
        /// _obj 被拖到自己上方
        /// </summary>
        void InInteraction(GameObject _obj);
        /// <summary>
        /// _obj 被拖离自己
        /// </summary>
        void OutInteraction(GameObject _obj);
    }
}
