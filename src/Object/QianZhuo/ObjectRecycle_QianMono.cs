using MelriRo.Logic.Score;
using UnityEngine;
namespace MelriRo.Object.QianZhuo
{
    /// <summary>
    /// A collected coin flies toward a fixed world point, then returns to its pool.
    /// </summary>
    public class ObjectRecycle_QianMono : MonoBehaviour, IObjectRecycleCom, IObjectParentCom
    {
        [Header("音效")]
        [SerializeField]
        private AudioClip takeAudioClip;

        [SerializeField]
        private Vector3 endPosition;

        [HideInInspector]
        public ObjectPoolManager parentPool;

        private float timer;

        private Vector3 startPosition;

        public ObjectPoolManager Parent
        {
            get
            {
                return parentPool;
            }
            set
            {
                parentPool = value;
            }
        }

        /// <summary>
        /// Re-enables LateUpdate so the fly-out runs. The start point is captured before
        /// reparenting, so the flight begins where the coin was touched. Each call adds 1 to the
        /// score and plays the take sound.
        /// </summary>
        public void Recycle()
        {
            enabled = true;
            timer = 0f;
            startPosition = transform.position;
            // Passing worldPositionStays false keeps the local values under the pool. This does
            // not visibly move the coin, because LateUpdate sets the world position each frame.
            transform.SetParent(Parent.transform, false);
            ScoreManager.Instance.AddScore(1);
            AudioSystem.PlayAudio(takeAudioClip, 0.5f);
        }

        /// <summary>
        /// Runs after the pop-out's Update, so a coin collected while it pops out follows the
        /// flight.
        /// </summary>
        private void LateUpdate()
        {
            timer += Time.deltaTime;
            // Progress is raw elapsed seconds, so the flight lasts 1 s.
            float progress = timer;
            transform.position = Vector3.Lerp(startPosition, endPosition, progress);
            if (progress >= 1f)
            {
                // A coin with no owning pool is destroyed. A pooled coin is only deactivated, so
                // the pool can hand it out again.
                if (parentPool == null)
                {
                    Destroy(gameObject);
                    return;
                }

                gameObject.SetActive(false);
                enabled = false;
            }
        }
    }
}
