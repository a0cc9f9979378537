using MelriRo.Logic.InputModule;
using System;

namespace MelriRo.Logic.Logic
{
    /// <summary>
    /// 输入检测：InputDetectionManager 把一个手指的按下、移动、抬起和鼠标移入移出交给它
    /// </summary>
    public interface ILogic_InputDetection : ILogicElement
    {
        Action<InputManager.TouchInfo> onMouseButtonDown { get; set; }
        Action<InputManager.TouchInfo> onMouseButtonMove { get; set; }
        Action<InputManager.TouchInfo> onMouseButtonUp { get; set; }
        Action<InputManager.TouchInfo> onMouseIn { get; set; }
        Action<InputManager.TouchInfo> onMouseOut { get; set; }
    }
}
