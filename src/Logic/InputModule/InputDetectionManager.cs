/*
 * Routes pointer events from InputManager to the ILogic_InputDetection logic of scene objects.
 * Targets are found by a 2D raycast on gameLayerMask, then a LogicCom on the hit collider or its
 * parents. A press locks its pointer ID to the detector it hit, and later move and up events for
 * that ID go to that detector wherever the pointer goes. Hover is tracked per ID in
 * inColliderLocks, raising onMouseIn and onMouseOut only when the collider under the pointer
 * changes. Any UI under the pointer blocks the scene, and IDs outside 0 to 9 are ignored.
 */
using MelriRo.Logic.Logic;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using static MelriRo.Logic.InputModule.InputManager;

namespace MelriRo.Logic.InputModule
{
    /// <summary>
    /// 输入检测管理类
    /// </summary>
    public class InputDetectionManager: MonoBehaviour
    {
        /// <summary>
        /// 触摸锁
        /// 用于隔离某个手指的操作
        /// </summary>
        private ILogic_InputDetection[] touchLocks = new ILogic_InputDetection[10];
        /// <summary>
        /// Holds, for each pointer ID, the collider last reported to onMouseIn, or null when that
        /// pointer is over nothing or over UI.
        /// </summary>
        private Collider2D[] inColliderLocks = new Collider2D[10];

        /// <summary>
        /// 输入管理类
        /// </summary>
        private InputManager inputManager;

        /// <summary>
        /// 主摄像机
        /// </summary>
        private Camera mainCamera;
        /// <summary>
        /// 用于射线检测的图层获得
        /// </summary>
        [SerializeField] private LayerMask gameLayerMask;

        /// <summary>
        /// Subscribing in Start relies on InputManager.Instance having been set in InputManager's
        /// Awake.
        /// </summary>
        void Start()
        {
            inputManager = InputManager.Instance;
            inputManager.onPointerButtonDown += OnPointerButtonDown;
            inputManager.onPointerButtonMove += OnPointerButtonMove;
            inputManager.onPointerButtonUp += OnPointerButtonUp;
            inputManager.onPointerMove += OnPointMove;
            mainCamera = Camera.main;
        }

        /// <summary>
        /// Only the mouse raises onPointerMove in InputManager, so in practice hover tracking runs
        /// for ID 0.
        /// </summary>
        private void OnPointMove(TouchInfo _touchInfo)
        {
            if (_touchInfo.ID < 0)
            {
                return;
            }
            if (_touchInfo.ID >= inColliderLocks.Length)
            {
                return;
            }
            // UI检测
            if(IsRaycastHitUI(_touchInfo.screenPosition))
            {
                // Moving onto UI counts as leaving the collider, so it gets onMouseOut before the
                // record is cleared.
                if(inColliderLocks[_touchInfo.ID] != null)
                {
                    OnPointOut(_touchInfo);
                    inColliderLocks[_touchInfo.ID] = null;
                }
                return;
            }
            // 射线检测
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            // Only the first collider hit within 200 units on gameLayerMask counts; hit.collider
            // is null when nothing is hit.
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            if(hit.collider == null)
            {
                if(inColliderLocks[_touchInfo.ID] != null)
                {
                    OnPointOut(_touchInfo);
                    inColliderLocks[ _touchInfo.ID ] = null;
                }
                return;
            }
            // Staying on the same collider raises nothing, so onMouseIn fires once per entry.
            if(hit.collider == inColliderLocks[_touchInfo.ID])
            {
                return;
            }
            // The out event must come before the record is overwritten, since OnPointOut reads the
            // collider from inColliderLocks. Example: moving from A to B sends out to A, stores B,
            // then sends in to B.
            if (inColliderLocks[_touchInfo.ID] != null)
            {
                OnPointOut(_touchInfo);
            }
            inColliderLocks[_touchInfo.ID] = hit.collider;
            OnPointIn(_touchInfo);
        }

        private void OnPointIn(TouchInfo _touchInfo)
        {
            // GetComponentInParent searches the collider's own object and then its ancestors; when
            // there is no LogicCom or no detector, the event is skipped without error.
            LogicCom logicCom = inColliderLocks[_touchInfo.ID].GetComponentInParent<LogicCom>();
            if(logicCom == null)
            {
                return;
            }
            ILogic_InputDetection inputDetector = logicCom.GetLogic<ILogic_InputDetection>();
            if(inputDetector == null)
            {
                return;
            }
            inputDetector.onMouseIn?.Invoke(_touchInfo);
        }

        private void OnPointOut(TouchInfo _touchInfo)
        {
            LogicCom logicCom = inColliderLocks[_touchInfo.ID].GetComponentInParent<LogicCom>();
            if (logicCom == null)
            {
                return;
            }
            ILogic_InputDetection inputDetector = logicCom.GetLogic<ILogic_InputDetection>();
            if (inputDetector == null)
            {
                return;
            }
            inputDetector.onMouseOut?.Invoke(_touchInfo);
        }

        /// <summary>
        /// 鼠标按下事件
        /// UI检测，多点触控
        /// </summary>
        /// <param name="_touchInfo"></param>
        private void OnPointerButtonDown(TouchInfo _touchInfo)
        {
            if(_touchInfo.ID < 0)
            {
                return;
            }
            if(_touchInfo.ID>= touchLocks.Length)
            {
                return;
            }
            // 锁初始化
            touchLocks[_touchInfo.ID] = null;
            // UI检测
            if(IsRaycastHitUI(_touchInfo.screenPosition))
            {
                // The lock was already cleared above, so returning here leaves this pointer with
                // no target and its move and up events reach nothing.
                return;
            }
            // 射线检测，获得全且仅一个符合条件的碰撞体
            Ray ray = mainCamera.ScreenPointToRay(_touchInfo.screenPosition);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, 200, gameLayerMask);
            if(hit.collider == null)
            {
                return;
            }
            // 接收的碰撞体所依附的LogicCom可以不为空
            LogicCom logicCom = hit.collider.GetComponentInParent<LogicCom>();
            if (logicCom == null)
            {
                return;
            }
            // 接收的LogicCom身上的ILogic_LevelObject_InputDetection可以为空
            ILogic_InputDetection inputDetector = logicCom.GetLogic<ILogic_InputDetection>();
            if(inputDetector == null)
            {
                return;
            }
            // 如果此时ILogic_LevelObject_InputDetection在其他的手指上被锁住了，将其解锁
            for(int i = 0; i < touchLocks.Length; i++)
            {
                // A detector belongs to at most one pointer, and a new press takes it from the
                // other finger. Example: finger 0 holds D and finger 1 presses D, so touchLocks[0]
                // becomes null and finger 0's release no longer reaches D.
                if(touchLocks[i] == inputDetector)
                {
                    touchLocks[i] = null;
                }
            }
            // 锁住这个手指操作的目标
            touchLocks[_touchInfo.ID] = inputDetector;
            inputDetector.onMouseButtonDown?.Invoke(_touchInfo);
        }
        /// <summary>
        /// 鼠标抬起
        /// 多点触控
        /// </summary>
        /// <param name="_touchInfo"></param>
        private void OnPointerButtonUp(TouchInfo _touchInfo)
        {
            if (_touchInfo.ID < 0)
            {
                return;
            }
            if (_touchInfo.ID >= touchLocks.Length)
            {
                return;
            }
            if(touchLocks[_touchInfo.ID] == null)
            {
                return;
            }
            // The cast assumes each detector is a MonoBehaviour. If its object is inactive, the
            // event is dropped and the lock stays until the next press on this ID clears it.
            if(!((MonoBehaviour)touchLocks[_touchInfo.ID]).gameObject.activeInHierarchy)
            {
                return;
            }
            touchLocks[_touchInfo.ID].onMouseButtonUp?.Invoke(_touchInfo);
            // Releasing the lock ends the drag; later moves for this ID are ignored until a new
            // press.
            touchLocks[_touchInfo.ID] = null;
        }
        private void OnPointerButtonMove(TouchInfo _touchInfo)
        {
            if (_touchInfo.ID < 0)
            {
                return;
            }
            if (_touchInfo.ID >= touchLocks.Length)
            {
                return;
            }
            if (touchLocks[_touchInfo.ID] == null)
            {
                return;
            }
            if (!((MonoBehaviour)touchLocks[_touchInfo.ID]).gameObject.activeInHierarchy)
            {
                return;
            }
            // Drag moves go to the locked detector even after the pointer leaves its collider,
            // since no raycast is done here.
            touchLocks[_touchInfo.ID].onMouseButtonMove?.Invoke(_touchInfo);
        }

        bool IsRaycastHitUI(Vector2 screenPoint)
        {
            // Requires an EventSystem in the scene, because EventSystem.current is used directly.
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = screenPoint;

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            // 如果有命中，说明 UI 阻挡了点击
            foreach(var result in results)
            {
                // Any raycast result counts, whatever the element, so every UI object that is a
                // raycast target blocks the scene behind it.
                if(result.gameObject != null)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
