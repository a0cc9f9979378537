// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform. Not Unity's code;
// written from how the game calls it. See README.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform parentRef;
        private readonly List<Transform> children = new List<Transform>();
        private Vector3 localPositionValue;
        private Quaternion localRotationValue = Quaternion.identity;
        private Vector3 localScaleValue = Vector3.one;

        internal void CopyLocal(Transform _source)
        {
            localPositionValue = _source.localPositionValue;
            localRotationValue = _source.localRotationValue;
            localScaleValue = _source.localScaleValue;
        }

        public Transform parent { get => parentRef; set => SetParent(value); }
        public Transform root => parentRef == null ? this : parentRef.root;
        public int childCount => children.Count;
        public Transform GetChild(int _index) => children[_index];

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Vector3 localScale { get => localScaleValue; set => localScaleValue = value; }
        internal Vector3 lossyScale => parentRef == null ? localScaleValue : Vector3.Scale(parentRef.lossyScale, localScaleValue);

        public Vector3 position
        {
            get => parentRef == null ? localPositionValue : parentRef.position + parentRef.rotation * Vector3.Scale(parentRef.lossyScale, localPositionValue);
            set => localPositionValue = parentRef == null ? value : Vector3.InverseScale(Quaternion.Inverse(parentRef.rotation) * (value - parentRef.position), parentRef.lossyScale);
        }

        public Quaternion rotation
        {
            get => parentRef == null ? localRotationValue : parentRef.rotation * localRotationValue;
            set => localRotationValue = parentRef == null ? value : Quaternion.Inverse(parentRef.rotation) * value;
        }

        public void SetParent(Transform _parent) => SetParent(_parent, true);

        public void SetParent(Transform _parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            if (_parent == null && parentRef != null) gameObject.MoveToScene(root.gameObject.scene);
            SetParentRaw(_parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                localScale = _parent == null ? worldScale : Vector3.InverseScale(worldScale, _parent.lossyScale);
            }
            gameObject.RefreshHierarchyState(false);
        }

        internal void SetParentRaw(Transform _parent)
        {
            parentRef?.children.Remove(this);
            parentRef = _parent;
            _parent?.children.Add(this);
        }

        /// <summary>
        /// Only a direct child whose name equals the whole string matches in this stub; Unity also
        /// accepts a slash-separated path to a deeper descendant.
        /// </summary>
        public Transform Find(string _name) => children.Find(child => child.name == _name);
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// This stub ties anchoredPosition to localPosition and ignores anchors and pivot, which
        /// Unity takes into account.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
