/*
 * Animates a freshly enabled coin from its start to its end position along a raised path. The
 * flight takes one second, since progress is the elapsed time.
 */
using MelriRo.Common.Tools;
using UnityEngine;

namespace MelriRo.Object.QianZhuo
{
    public class Object_QianMono : MonoBehaviour
    {
        /// <summary>
        /// 钱的UI模型
        /// </summary>
        [SerializeField]
        private Transform mainRendererTransform;

        [SerializeField]
        private Animator animatorCom;

        private Vector3 startPosition;

        private Vector3 endPosition;

        private bool isShow;

        private float timer;

        /// <summary>
        /// Enabling restarts the flight, so a pooled coin animates again each time it is
        /// reactivated.
        /// </summary>
        private void OnEnable()
        {
            isShow = true;
            timer = 0f;
        }

        /// <summary>
        /// 设置开始与结束的位置
        /// </summary>
        /// <param name="_startPosition">开始位置</param>
        /// <param name="_endPosition">结束位置</param>
        public void SetPositions(Vector3 _startPosition, Vector3 _endPosition)
        {
            startPosition = _startPosition;
            endPosition = _endPosition;
            transform.position = _startPosition;
        }

        private void Update()
        {
            if (isShow)
            {
                timer += Time.deltaTime;
                float progress = timer;
                Vector3 position = Vector3.Lerp(startPosition, endPosition, progress);
                // Adds a height offset taken from Tool_Mathf.Lerp over the values 0, 200, 0 at the
                // current progress.
                position.y += Tool_Mathf.Lerp(progress, new float[] { 0f, 200f, 0f });
                transform.position = position;
                // Vector3.Lerp clamps progress above 1, so the last frame lands on the end point
                // before the animation stops.
                if (progress >= 1f)
                {
                    isShow = false;
                }
            }
        }
    }
}
