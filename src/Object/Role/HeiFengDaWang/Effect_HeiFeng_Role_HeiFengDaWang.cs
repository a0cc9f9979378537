/*
 * Fades a mask sprite's colour along a gradient over six seconds, restarting from the gradient's
 * start and resetting scale whenever the object is enabled again.
 */
using UnityEngine;

namespace MelriRo.Object.Role.HeiFengDaWang
{
    public class Effect_HeiFeng_Role_HeiFengDaWang : MonoBehaviour
    {
        #region 遮罩效果
        [SerializeField] private SpriteRenderer maskRendererCom;
        [SerializeField] private Gradient maskGradient;
        private float timer;

        private void OnEnable()
        {
            timer = 0;
            maskRendererCom.color = maskGradient.Evaluate(0);

            transform.localScale = Vector3.one;

        }

        private void Update()
        {
            timer += Time.deltaTime;
            // Six seconds maps to the gradient's end, so after 3 s the percent is 0.5.
            float _percent = timer / 6f;
            maskRendererCom.color = maskGradient.Evaluate(_percent);
        }

        #endregion 遮罩效果
    }
}
