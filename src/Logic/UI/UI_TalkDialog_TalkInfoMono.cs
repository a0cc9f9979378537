/*
 * Keeps a pooled speech bubble on its target's world position. It returns the bubble to the pool
 * after two seconds, or as soon as the target is gone or inactive.
 */
using TMPro;
using UnityEngine;

namespace MelriRo.Logic.UI
{
    public class UI_TalkDialog_TalkInfoMono: MonoBehaviour
    {
        private IObjectRecycleCom objectRecycleCom;
        private void Awake()
        {
            objectRecycleCom = GetComponent<IObjectRecycleCom>();
        }

        [SerializeField] private TMP_Text contentTextCom;
        private Transform followTransform;
        private float timer = 0;

        /// <summary>
        /// Reset on each enable because pooled objects are reused and would otherwise keep the old
        /// elapsed time.
        /// </summary>
        private void OnEnable()
        {
            timer = 0;
        }
        public void SetFollowTransform(Transform _transform)
        {
            followTransform = _transform;
            // The target must not be null, since its position is read here.
            transform.position = followTransform.position;
        }

        public void SetContent(string _contentText)
        {
            contentTextCom.text = _contentText;
        }

        /// <summary>
        /// LateUpdate runs after Update, so the bubble follows the target's position after it has
        /// moved this frame.
        /// </summary>
        private void LateUpdate()
        {
            timer += Time.deltaTime;
            // Scaled deltaTime makes the bubble wait while the game is paused.
            if(timer >= 2f)
            {
                objectRecycleCom.Recycle();
            }
            if(followTransform != null && followTransform.gameObject.activeInHierarchy)
            {
                transform.position = followTransform.position;
            }
            else
            {
                objectRecycleCom.Recycle();
            }
        }
    }
}
