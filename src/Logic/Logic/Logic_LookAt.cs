/*
 * Turns a set of body transforms to one of two fixed world rotations, depending on whether the
 * object faces left or right. The rotations come from inspector Euler angles converted once in
 * Awake, and changing LookAt, directly or through SetLookAt, reapplies them at once.
 */
using UnityEngine;

namespace MelriRo.Logic.Logic
{
    public class Logic_LookAt : MonoBehaviour, ILogic_LookAt
    {
        [Header("身体组件")]
        [SerializeField] Transform[] impactTransforms;

        [Header("私有字段")]
        [SerializeField] LookAtEnum lookAt;
        [SerializeField] Vector3 leftRotation;
        [SerializeField] Vector3 rightRotation;
        /// <summary>
        /// Cached in Awake, so edits to leftRotation or rightRotation after Awake do not change the
        /// applied rotations.
        /// </summary>
        Quaternion leftQuaternion;
        Quaternion rightQuaternion;

        public LookAtEnum LookAt
        {
            get => lookAt;
            set
            {
                lookAt = value;
                RefreshLookAt();
            }
        }

        /// <summary>
        /// Vector3.right when facing Right, Vector3.left for any other value.
        /// </summary>
        public Vector3 LookAtVector
        {
            get
            {
                if (LookAtEnum.Right == lookAt)
                {
                    return Vector3.right;
                }
                return Vector3.left;
            }
        }

        private void Awake()
        {
            leftQuaternion = Quaternion.Euler(leftRotation);
            rightQuaternion = Quaternion.Euler(rightRotation);
            RefreshLookAt();
        }

        private void RefreshLookAt()
        {
            // Only Left and Right are handled; any other value leaves the transforms as they are.
            switch (lookAt)
            {
                case LookAtEnum.Left:
                    for (int i = 0; i < impactTransforms.Length; i++)
                    {
                        impactTransforms[i].rotation = leftQuaternion;
                    }
                    break;
                case LookAtEnum.Right:
                    for (int i = 0; i < impactTransforms.Length; i++)
                    {
                        impactTransforms[i].rotation = rightQuaternion;
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the sign of x counts: (3, 5, 0) faces Right, (-0.1, 0, 0) faces Left, and x equal
        /// to 0 keeps the current facing.
        /// </summary>
        public void SetLookAt(Vector3 _lookVector)
        {
            if (_lookVector.x > 0)
            {
                LookAt = LookAtEnum.Right;
                return;
            }
            else if (_lookVector.x < 0)
            {
                LookAt = LookAtEnum.Left;
            }
        }
    }
}
