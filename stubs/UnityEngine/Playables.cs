// Stand-in for the Unity engine (UnityEngine.Playables, UnityEngine.Timeline): a director playing a
// timeline of a given duration. Not Unity's code; written from how the game calls it. See README.
using System;

namespace UnityEngine.Playables
{
    public enum DirectorWrapMode { Hold, Loop, None }

    public class PlayableAsset : Object
    {
        /// <summary>Host side: the length in seconds, as the asset file would give it.</summary>
        public double duration = 1;
    }

    public struct Playable
    {
        internal PlayableDirector director;
        public void SetSpeed(double _speed) => director.speed = _speed;
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;
        public bool IsValid() => director != null && director.playableAsset != null;
        public Playable GetRootPlayable(int _index) => new Playable { director = director };
    }

    /// <summary>Plays its asset in scaled time at the graph's speed; with wrap mode None it stops at the end and raises stopped.</summary>
    public class PlayableDirector : Behaviour
    {
        internal double speed = 1;
        public PlayableAsset playableAsset { get; private set; }
        private DirectorWrapMode extrapolationMode;
        private bool playing;
        /// <summary>Host side: how far the asset has played, to look at.</summary>
        public double time;
        public event Action<PlayableDirector> stopped;
        public PlayableGraph playableGraph => new PlayableGraph { director = this };

        public void Play(PlayableAsset _asset, DirectorWrapMode _mode)
        {
            playableAsset = _asset;
            extrapolationMode = _mode;
            time = 0;
            speed = 1;
            playing = true;
        }

        private void Stop()
        {
            if (!playing) return;
            playing = false;
            stopped?.Invoke(this);
        }

        internal override void Advance(float _unscaled)
        {
            if (!playing || !isActiveAndEnabled) return;
            time += Time.deltaTime * speed;
            if (time < playableAsset.duration) return;
            if (extrapolationMode == DirectorWrapMode.Loop) time %= Math.Max(playableAsset.duration, 1e-5);
            else if (extrapolationMode == DirectorWrapMode.Hold) time = playableAsset.duration;
            else Stop();
        }
    }
}

namespace UnityEngine.Timeline
{
    public class TimelineAsset : Playables.PlayableAsset { }
}
