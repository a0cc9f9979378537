/*
 * A punishment that does nothing: Punish calls the finish callback at once, so a failed order ends
 * without a penalty.
 */
using MelriRo.Common.Timeline;
using MelriRo.Logic.Logic;

using System;

using UnityEngine;

namespace MelriRo.Object.Role
{
    public class Logic_TaskFail_Punish_No : MonoBehaviour, ILogic_TaskFail_Punish, ILogicElement
    {
        public void Punish(Action _finishCallBack)
        {
            _finishCallBack?.Invoke();
        }
    }
}
