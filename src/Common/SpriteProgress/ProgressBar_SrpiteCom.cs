using UnityEngine;

namespace MelriRo.Common.SpriteProgress
{
    /// <summary>
    /// 精灵进度条：按进度横向缩放填充精灵
    /// </summary>
    public class ProgressBar_SrpiteCom : MonoBehaviour
    {
        [SerializeField] private Transform fillTransform;

        private float value;

        public float Value
        {
            get => value;
            set
            {
                // Out-of-range input is clamped: 1.5 becomes 1 and -0.2 becomes 0. The fill's x
                // scale equals the stored value.
                this.value = Mathf.Clamp01(value);
                fillTransform.localScale = new Vector3(this.value, 1, 1);
            }
        }
    }
}
