using System.Collections;
using UnityEngine;

namespace MelriRo.Common.CameraModel
{
    /// <summary>
    /// 相机震动源：短时间随机偏移主相机，结束后复位
    /// </summary>
    public class CameraImpulseSource : MonoBehaviour
    {
        [SerializeField] private float impulseTime = 0.3f;
        [SerializeField] private float impulseForce = 0.2f;

        private Coroutine impulseCoroutine;

        public void UseImpulse()
        {
            // Only one shake runs at a time. A call during a shake is dropped, so the saved start
            // position is never a shaken one.
            if (impulseCoroutine != null)
            {
                return;
            }
            impulseCoroutine = StartCoroutine(ImpulseInCoroutine());
        }

        private IEnumerator ImpulseInCoroutine()
        {
            Transform cameraTransform = Camera.main.transform;
            Vector3 startPosition = cameraTransform.position;
            // Offsets stay within plus or minus impulseForce on x and y, and z is kept. This uses
            // scaled time, so while Time.timeScale is 0 the shake does not advance.
            for (float timer = 0; timer < impulseTime; timer += Time.deltaTime)
            {
                cameraTransform.position = startPosition + new Vector3(Random.Range(-impulseForce, impulseForce), Random.Range(-impulseForce, impulseForce), 0);
                yield return null;
            }
            // Any camera move made during the shake is overwritten here.
            cameraTransform.position = startPosition;
            impulseCoroutine = null;
        }
    }
}
