// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Rendering,
// UnityEngine.Serialization): UI graphics and the UI raycast. Not Unity's code; written from how the
// game calls it. See README.
using System;
using System.Collections.Generic;

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string _oldName) { } }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine
{
    public class ParticleSystem : Component { }
}

namespace UnityEngine.UI
{
    /// <summary>A UI element in screen space: its RectTransform's position (pixels) and sizeDelta make its rectangle.</summary>
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public RectTransform rectTransform => transform as RectTransform;

        internal bool Contains(Vector2 _screenPoint)
        {
            Vector2 size = rectTransform != null ? rectTransform.sizeDelta : Vector2.zero;
            Vector3 center = transform.position;
            return MathF.Abs(_screenPoint.x - center.x) <= size.x / 2 && MathF.Abs(_screenPoint.y - center.y) <= size.y / 2;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem _eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem _eventSystem) : base(_eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : Behaviour
    {
        public static EventSystem current
        {
            get
            {
                foreach (var eventSystem in Engine.Live<EventSystem>())
                {
                    if (eventSystem.isActiveAndEnabled) return eventSystem;
                }
                return null;
            }
        }

        /// <summary>Every active graphic that is a raycast target and lies under the point.</summary>
        public void RaycastAll(PointerEventData _eventData, List<RaycastResult> _raycastResults)
        {
            _raycastResults.Clear();
            foreach (var graphic in Engine.Live<UI.Graphic>())
            {
                if (graphic.isActiveAndEnabled && graphic.raycastTarget && graphic.Contains(_eventData.position))
                {
                    _raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
                }
            }
        }
    }
}
