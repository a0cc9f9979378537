/*
 * Moves an object toward a target point, scaling its speed and size by where its z lies in
 * positionZRange, and picks random points inside the configured ranges. MoveToWards stores the
 * target and callback, turns the facing through the look-at logic, enables the component and plays
 * the Move timeline. FixedUpdate then steps the position each physics tick and, on arrival,
 * disables itself, plays Idle and runs the callback. MovePosition instead jumps straight to a
 * point without starting the movement loop.
 */
using System;
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_Move : MonoBehaviour, ILogicElement
    {
        [SerializeField] private Vector2 moveInPositoinXRange = new Vector2(-1150, 1150);

        [Header("组件")]
        [SerializeField] Transform mainTransform;
        [SerializeField] MelriRo.Common.Timeline.TimelineControlCom timelineCom;

        [Header("逻辑")]
        [SerializeField] private MonoBehaviour logic_LookAtMono;

        [Header("私有")]
        [SerializeField] float moveSpeed;
        [SerializeField] float arriveDistance;
        [SerializeField] Vector3 targetPosition;
        [SerializeField] Vector2 moveSpeedRange;
        [SerializeField] Vector2 positionXRange;
        [SerializeField] Vector2 positionYRange;
        [SerializeField] Vector2 positionZRange;
        [SerializeField] Vector2 scaleRange;

        /// <summary>
        /// Resolved in Awake from logic_LookAtMono; it is null if that component does not implement
        /// ILogic_LookAt.
        /// </summary>
        private ILogic_LookAt logic_LookAt;

        Action moveFinishCallBack;

        private void Awake()
        {
            logic_LookAt = logic_LookAtMono as ILogic_LookAt;
        }

        /// <summary>
        /// 对象移动到身边
        /// </summary>
        /// <param name="_position"></param>
        public void MoveToWards(Vector3 _position, Action _moveFinishCallBack = null)
        {
            // A new move replaces any pending callback, so the callback of an interrupted move is
            // dropped.
            moveFinishCallBack = _moveFinishCallBack;
            targetPosition = _position;
            logic_LookAt.SetLookAt(targetPosition - mainTransform.position);
            this.enabled = true;
            timelineCom.Play("Move");
        }

        private void FixedUpdate()
        {
            // Example: positionZRange (0, 10) and z = 2.5 give progress 0.25; z outside the range
            // clamps progress to 0 or 1, and that progress picks both speed and scale.
            float progress = Mathf.Clamp01((mainTransform.position.z - positionZRange.x) / (positionZRange.y - positionZRange.x));
            moveSpeed = Mathf.Lerp(moveSpeedRange.x, moveSpeedRange.y, progress);

            // MoveTowards stops exactly on the target instead of overshooting; inside FixedUpdate,
            // Time.deltaTime gives the fixed step.
            Vector3 newPosition = Vector3.MoveTowards(mainTransform.position, targetPosition, moveSpeed * Time.deltaTime);
            mainTransform.position = newPosition;
            float finalScale = Mathf.Lerp(scaleRange.x, scaleRange.y, progress);
            mainTransform.localScale = new Vector3(finalScale, finalScale, finalScale);
            //到达柜子附近变为个空闲
            if ((newPosition - targetPosition).sqrMagnitude <= arriveDistance)
            {
                this.enabled = false;
                // Idle is played only if Move is still playing, and before the callback, so a move
                // or an animation the callback starts is kept.
                if (timelineCom.IsName("Move"))
                {
                    timelineCom.Play("Idle");
                }
                moveFinishCallBack?.Invoke();
            }
        }

        public Vector3 GetRandomPosition()
        {
            // One random value drives both y and z, so points lie on the line from the range
            // minima to the maxima rather than filling the y-z rectangle.
            float randomX = UnityEngine.Random.value;
            float randomYZ = UnityEngine.Random.value;
            return new Vector3(Mathf.Lerp(positionXRange.x, positionXRange.y, randomX), Mathf.Lerp(positionYRange.x, positionYRange.y, randomYZ), Mathf.Lerp(positionZRange.x, positionZRange.y, randomYZ));
        }

        public Vector3 GetRandomNearPosition()
        {
            float randomX = UnityEngine.Random.value;
            // Only x is random; y and z sit at the low ends of their ranges.
            return new Vector3(Mathf.Lerp(positionXRange.x, positionXRange.y, randomX), positionYRange.x, positionZRange.x);
        }

        public Vector3 GetMoveInPosition()
        {
            float baseValue = UnityEngine.Random.value;
            float randomYZ = UnityEngine.Random.value;
            // x is one of the two moveInPositoinXRange ends with even odds; y and z share one
            // random value, as in GetRandomPosition.
            return new Vector3((baseValue <= 0.5f) ? moveInPositoinXRange.x : moveInPositoinXRange.y, Mathf.Lerp(positionYRange.x, positionYRange.y, randomYZ), Mathf.Lerp(positionZRange.x, positionZRange.y, randomYZ));
        }

        public void MovePosition(Vector3 _position)
        {
            // Does not enable the component; if a move is already running, the next FixedUpdate
            // finds the target reached and finishes that move, callback included.
            targetPosition = _position;
            logic_LookAt.SetLookAt(targetPosition - mainTransform.position);
            mainTransform.position = _position;
        }
    }
}
