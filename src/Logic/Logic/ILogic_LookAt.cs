using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public enum LookAtEnum
    {
        Left,
        Right
    }

    /// <summary>
    /// 朝向
    /// </summary>
    public interface ILogic_LookAt : ILogicElement
    {
        void SetLookAt(Vector3 _lookVector);
    }
}
