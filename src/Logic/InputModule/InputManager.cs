/*
 * Polls Unity's legacy Input each frame and republishes touches and the left mouse button as
 * TouchInfo events. There are four events: button down, button move, button up and plain pointer
 * move. Touches carry their fingerId and are handled first. The mouse, always reported as ID 0, is
 * read only when no finger is down. Each event also carries a world position from Camera.main, and
 * Instance is set in Awake, so subscribers should attach in Start or later.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace MelriRo.Logic.InputModule
{
    /// <summary>
    /// 输入管理器
    /// </summary>
    public class InputManager: MonoBehaviour
    {
        public static InputManager Instance { get; private set; }
        /// <summary>
        /// 事件-点击按下
        /// 修改为传递一个封装触摸输入信息的结构体
        /// </summary>
        public System.Action<TouchInfo> onPointerButtonDown;
        /// <summary>
        /// 事件-点击移动
        /// </summary>
        public System.Action<TouchInfo> onPointerButtonMove;
        /// <summary>
        /// 事件-点击抬起
        /// </summary>
        public System.Action<TouchInfo> onPointerButtonUp;
        /// <summary>
        /// 事件-鼠标移动
        /// </summary>
        public System.Action<TouchInfo> onPointerMove;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Holds the position at the last frame the mouse moved. It starts at zero, so the first
        /// polled frame with the cursor elsewhere raises a move.
        /// </summary>
        private Vector3 beforeMousePosition;
        private Vector3 mousePosition;

        private void Update()
        {
            Touch[] touches = Input.touches;
            HandleTouchEvents(touches);
            // The mouse is polled only while no touch is down, so a touch is not reported twice.
            if (touches.Length == 0)
            {
                // Sampled once so the three checks and every TouchInfo built this frame share the
                // same position.
                mousePosition = Input.mousePosition;
                // Down is checked before move and up, so a press with motion in the same frame
                // reports down first, then button move.
                CheckMouseButtonDown();
                CheckMouseButtonMove();
                CheckMouseButtonUp();
            }
        }

        private void CheckMouseButtonDown()
        {
            if (Input.GetMouseButtonDown(0))
            {
                OnMouseButtonDown();
            }
        }
        private void CheckMouseButtonMove()
        {
            // Mouse move events fire only when the position changes.
            if(beforeMousePosition != mousePosition)
            {
                beforeMousePosition = mousePosition;
                // GetMouseButton is also true on the press frame, so any motion while held, that
                // frame included, is a button move; motion without the button is a hover move.
                if (Input.GetMouseButton(0))
                {
                    OnMouseButtonMove();
                }
                else
                {
                    OnMouseMove();
                }
            }
        }
        private void CheckMouseButtonUp()
        {
            if(Input.GetMouseButtonUp(0))
            {
                OnMouseButtonUp();
            }
        }
        private void OnMouseButtonDown()
        {
            // The mouse always uses ID 0, the same index a first finger may get, so listeners keep
            // their per-ID state in one slot for both.
            onPointerButtonDown?.Invoke(new TouchInfo
            {
                ID = 0,
                screenPosition = mousePosition,
                worldPosition = GetWorldPosition(mousePosition)
            });
        }
        private void OnMouseButtonMove()
        {
            onPointerButtonMove?.Invoke(new TouchInfo
            {
                ID = 0,
                screenPosition = mousePosition,
                worldPosition = GetWorldPosition(mousePosition)
            });
        }
        private void OnMouseMove()
        {
            onPointerMove?.Invoke(new TouchInfo
            {
                ID = 0,
                screenPosition = mousePosition,
                worldPosition = GetWorldPosition(mousePosition)
            });
        }
        private void OnMouseButtonUp()
        {
            onPointerButtonUp?.Invoke(new TouchInfo
            {
                ID = 0,
                screenPosition = mousePosition,
                worldPosition = GetWorldPosition(mousePosition)
            });
        }

        /// <summary>
        /// Each touch is handled on its own in array order; Stationary produces no event, and
        /// Canceled is reported as an up.
        /// </summary>
        private void HandleTouchEvents(Touch[] currentTouches)
        {
            // 1. 检测新触摸（TouchBegan）
            foreach (Touch touch in currentTouches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    OnTouchDown(touch);
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                    OnTouchMove(touch);  // 手指移动（位置改变）
                }
                else if (touch.phase == TouchPhase.Stationary)
                {
                    OnTouchStay(touch);  // 手指静止（未移动）
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    OnTouchUp(touch);  // 触摸结束（手指离开屏幕）
                }
                else if (touch.phase == TouchPhase.Canceled)
                {
                    OnTouchCanceled(touch);  // 触摸取消（如系统中断）
                }
            }
        }

        // 触摸开始（手指刚触碰屏幕）
        private void OnTouchDown(Touch touch)
        {
            onPointerButtonDown?.Invoke(new TouchInfo
            {
                ID = touch.fingerId,
                screenPosition = touch.position,
                worldPosition = GetWorldPosition(touch.position),
            });
        }
        // 触摸移动（手指在屏幕上滑动）
        private void OnTouchMove(Touch touch)
        {
            onPointerButtonMove?.Invoke(new TouchInfo
            {
                ID = touch.fingerId,
                screenPosition = touch.position,
                worldPosition = GetWorldPosition(touch.position),
            });
        }
        // 触摸静止（手指按住但未移动）
        private void OnTouchStay(Touch touch)
        {
            // do nothing
        }
        // 触摸结束（手指离开屏幕）
        private void OnTouchUp(Touch touch)
        {
            onPointerButtonUp?.Invoke(new TouchInfo
            {
                ID = touch.fingerId,
                screenPosition = touch.position,
                worldPosition = GetWorldPosition(touch.position),
            });
        }
        // 触摸取消（异常中断，如来电、系统事件等）
        private void OnTouchCanceled(Touch touch)
        {
            Debug.Log($"触摸取消 - ID: {touch.fingerId}");
            // A cancel goes out as a button up so listeners release any lock this finger holds;
            // they cannot tell it apart from a lift.
            onPointerButtonUp?.Invoke(new TouchInfo
            {
                ID = touch.fingerId,
                screenPosition = touch.position,
                worldPosition = GetWorldPosition(touch.position),
            });
        }

        /// <summary>
        /// 屏幕坐标转世界坐标
        /// </summary>
        /// <param name="screenPosition"></param>
        /// <returns></returns>
        private Vector2 GetWorldPosition(Vector2 screenPosition)
        {
            // z is set to the near clip plane distance so ScreenToWorldPoint has a depth.
            // Returning Vector2 drops the result's z, so TouchInfo.worldPosition always ends with
            // z = 0. Requires a camera tagged MainCamera.
            return Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, Camera.main.nearClipPlane));
        }
        /// <summary>
        /// 获取当前屏幕上触摸点的总数量
        /// </summary>
        /// <returns></returns>
        public int GetTouchCount()
        {
            // Counts all fingers down this frame, whatever their phase.
            return Input.touchCount; // 当前触摸点数量
        }
        /// <summary>
        /// 根据传入的fingerID获得触摸点的信息
        /// </summary>
        /// <param name="fingerId"></param>
        /// <returns></returns>
        public Touch? GetTouchById(int fingerId)
        {
            // 遍历所有当前触摸点
            foreach (Touch touch in Input.touches)
            {
                // 匹配目标手指 ID（fingerId）
                if (touch.fingerId == fingerId)
                {
                    // Touch is a struct, so the caller gets this frame's values rather than a live
                    // view.
                    return touch;
                }
            }
            // Null when no finger with that ID is on the screen this frame.
            return null;
        }

        /// <summary>
        /// ID is the fingerId for touches and 0 for the mouse; screenPosition is in pixels.
        /// </summary>
        public struct TouchInfo
        {
            public int ID;
            public Vector2 screenPosition;
            public Vector3 worldPosition;
        }
    }
}
