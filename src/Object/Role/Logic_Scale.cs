/*
 * Scales a transform by its Z depth so roles look larger or smaller with distance. It also hands
 * out random Y/Z pairs that lie on the same depth line, so a spawned role matches its scale.
 */
using MelriRo.Logic.Logic;

using UnityEngine;


namespace MelriRo.Object.Role
{
    public class Logic_Scale : MonoBehaviour, ILogicElement
    {
        [SerializeField] private Transform mainTransform;
        [SerializeField] private Vector2 scaleRange;
        [SerializeField] private Vector2 positionZRange;
        [SerializeField] private Vector2 positionYRange;
        /// <summary>
        /// Starts far from any normal position so the first Update always computes a scale.
        /// </summary>
        private Vector3 curPosition = new Vector3(10000, 10000, 10000);

        private void Update()
        {
            Vector3 nextPosition = mainTransform.position;
            if (curPosition == nextPosition)
            {
                return;
            }
            curPosition = nextPosition;

            // Z is mapped to 0..1 over positionZRange and clamped. With Z range (0, 10) and scale
            // range (1, 0.5), z = 5 gives 0.5 and a size of 0.75.
            float zPath = Mathf.Clamp01((curPosition.z - positionZRange.x) / (positionZRange.y - positionZRange.x));
            float size = Mathf.Lerp(scaleRange.x, scaleRange.y, zPath);
            mainTransform.localScale = new Vector3(size, size, size);
        }

        public (float, float) GetRandomYZ()
        {
            // One random value drives both Y and Z, so a low Y always comes with the matching low
            // Z.
            float zPath = UnityEngine.Random.value;
            return (Mathf.Lerp(positionYRange.x, positionYRange.y, zPath), Mathf.Lerp(positionZRange.x, positionZRange.y, zPath));
        }
    }
}
