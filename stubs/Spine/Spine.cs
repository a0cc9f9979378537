// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton's slots and the animation state's
// events. Not Spine's code; written from how the game calls it. See README.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class EventData
    {
        public string Name { get; }
        public EventData(string _name) { Name = _name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public Event(EventData _data) { Data = _data; }
    }

    public class TrackEntry { }

    public class SlotData
    {
        public string Name { get; }
        public SlotData(string _name) { Name = _name; }
    }

    public class Slot
    {
        public SlotData Data { get; }
        private Color color = Color.white;
        public Slot(SlotData _data) { Data = _data; }
        public void SetColor(Color _color) => color = _color;
    }

    public class Skeleton
    {
        public List<Slot> Slots { get; } = new List<Slot>();
    }

    public delegate void TrackEntryEventDelegate(TrackEntry _trackEntry, Event _e);

    public class AnimationState
    {
        public event TrackEntryEventDelegate Event;

        /// <summary>Removes every Event handler.</summary>
        public void ClearAllEvent() => Event = null;

        /// <summary>Host side: the playing animation reaches the event named _name.</summary>
        public void RaiseEvent(string _name) => Event?.Invoke(new TrackEntry(), new Event(new EventData(_name)));
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public float timeScale = 1;
        public Skeleton Skeleton { get; } = new Skeleton();
        public AnimationState AnimationState { get; } = new AnimationState();
    }
}
