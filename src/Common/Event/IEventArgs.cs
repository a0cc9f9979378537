using UnityEngine;

namespace MelriRo.Common.Event
{
    /// <summary>
    /// 事件参数
    /// </summary>
    public interface IEventArgs
    {
    }

    /// <summary>
    /// 交付食物：顾客与交给他的食物
    /// </summary>
    public class EventArgs_DefrayInfo : IEventArgs
    {
        public GameObject defrayRoleObj;
        public GameObject defrayFoodObj;
    }

    /// <summary>
    /// Payload for events that carry a single object.
    /// </summary>
    public class EventArgs_GameObject : IEventArgs
    {
        public GameObject value;
    }
}
