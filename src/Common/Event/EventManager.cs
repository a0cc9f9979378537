using System;
using System.Collections.Generic;
using UnityEngine;

namespace MelriRo.Common.Event
{
    /// <summary>
    /// 事件管理：每个场景一个，随场景销毁
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        /// <summary>
        /// The manager that woke most recently replaces the previous one.
        /// </summary>
        public static EventManager Instance { get; private set; }

        /// <summary>
        /// Duplicates are kept: a callback registered twice is called twice, and each
        /// UnRegister_Event removes one copy.
        /// </summary>
        private Dictionary<string, List<Action<IEventArgs>>> events = new Dictionary<string, List<Action<IEventArgs>>>();

        private void Awake()
        {
            Instance = this;
        }

        public void Register_Event(string _eventName, Action<IEventArgs> _callBack)
        {
            if (!events.TryGetValue(_eventName, out var callBacks))
            {
                callBacks = new List<Action<IEventArgs>>();
                events.Add(_eventName, callBacks);
            }
            callBacks.Add(_callBack);
        }

        public void UnRegister_Event(string _eventName, Action<IEventArgs> _callBack)
        {
            if (events.TryGetValue(_eventName, out var callBacks))
            {
                callBacks.Remove(_callBack);
            }
        }

        /// <summary>
        /// 按注册顺序立即调用；调用中注销的不再调用，调用中可以触发其他事件
        /// </summary>
        public void Trigger_Event(string _eventName, IEventArgs _args)
        {
            // Unknown event names are ignored.
            if (!events.TryGetValue(_eventName, out var callBacks))
            {
                return;
            }
            // Loop over a copy so callbacks can register or unregister during dispatch. Callbacks
            // added mid-dispatch wait for the next trigger.
            foreach (var callBack in callBacks.ToArray())
            {
                if (callBacks.Contains(callBack))
                {
                    callBack(_args);
                }
            }
        }
    }
}
