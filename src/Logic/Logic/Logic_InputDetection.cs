/*
 * Relays touch events to callbacks that other code assigns through the public properties. The
 * three OnMouseButton methods are the entry points a caller invokes, and each passes its TouchInfo
 * to the matching delegate, doing nothing while that delegate is unset.
 */
using MelriRo.Logic.InputModule;
using System;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_InputDetection : MonoBehaviour, ILogic_InputDetection
    {
        private Action<InputManager.TouchInfo> _onMouseButtonDown;
        private Action<InputManager.TouchInfo> _onMouseButtonMove;
        private Action<InputManager.TouchInfo> _onMouseButtonUp;
        private Action<InputManager.TouchInfo> _onMouseIn;
        private Action<InputManager.TouchInfo> _onMouseOut;


        /// <summary>
        /// Assigning through a property replaces any earlier callback; to keep several listeners,
        /// combine them with += on the property, which reads the delegate, adds to it and writes it
        /// back.
        /// </summary>
        public Action<InputManager.TouchInfo> onMouseButtonDown { get => _onMouseButtonDown; set => _onMouseButtonDown = value; }
        public Action<InputManager.TouchInfo> onMouseButtonMove { get => _onMouseButtonMove; set => _onMouseButtonMove = value; }
        public Action<InputManager.TouchInfo> onMouseButtonUp { get => _onMouseButtonUp; set => _onMouseButtonUp = value; }
        public Action<InputManager.TouchInfo> onMouseIn { get => _onMouseIn; set => _onMouseIn = value; }
        public Action<InputManager.TouchInfo> onMouseOut { get => _onMouseOut; set => _onMouseOut = value; }


        public void OnMouseButtonDown(InputModule.InputManager.TouchInfo _touchInfo)
        {
            _onMouseButtonDown?.Invoke(_touchInfo);
        }

        public void OnMouseButtonMove(InputModule.InputManager.TouchInfo _touchInfo)
        {
            _onMouseButtonMove?.Invoke(_touchInfo);
        }

        public void OnMouseButtonUp(InputModule.InputManager.TouchInfo _touchInfo)
        {
            _onMouseButtonUp?.Invoke(_touchInfo);
        }
    }
}
