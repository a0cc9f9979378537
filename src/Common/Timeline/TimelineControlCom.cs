/*
 * Plays named TimelineAssets on this GameObject's PlayableDirector. It keeps the timeline's speed
 * and a Spine skeleton's speed in step with a TimeScaleCom on the same object. While
 * TimeScaleSpeed is true the speed is reapplied every frame, and setting the property applies it
 * once immediately. Stop listeners are attached straight to the director.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Serialization;
using UnityEngine.Timeline;
using Spine.Unity;
using Spine;
using MelriRo.Common.Tools;
using MelriRo.Common.Timeline;

namespace MelriRo.Common.Timeline
{
    public class TimelineControlCom : MonoBehaviour
    {
        [SerializeField] TimelineAssetInfo[] timelineAssetInfos;
        /// <summary>
        /// When false, Update stops syncing and the last applied speed stays in effect.
        /// </summary>
        bool timeScaleSpeed = true;
        [SerializeField] SkeletonAnimation bodyRendererCom;

        public bool TimeScaleSpeed
        {
            get => timeScaleSpeed;
            set
            {
                timeScaleSpeed = value;
                RefreshTimeLineSpeed();
            }
        }
        
        PlayableDirector timelineCom;
        TimeScaleCom timeScaleCom;
        
        string playName;
        
        private void Awake()
        {
            timelineCom = GetComponent<PlayableDirector>();
            timeScaleCom = GetComponent<TimeScaleCom>();
        }
        
        public void Play(string _name,DirectorWrapMode _playMode = DirectorWrapMode.Hold,bool _resetTime = true)
        {
            Debug.Log(_name);
            // With _resetTime true (the default) the same timeline restarts. With false, a repeat
            // of the current name is ignored.
            if (playName == _name && !_resetTime)
            {
                return;
            }

            // Linear search in which the first entry with a matching name wins. An unknown name
            // plays nothing and leaves playName unchanged.
            for (int i = 0; i < timelineAssetInfos.Length; i++)
            {
                if (timelineAssetInfos[i].name == _name)
                {
                    timelineCom.Play(timelineAssetInfos[i].timelineAsset, _playMode);
                    this.playName = _name;
                    return;
                }
            }
        }
        
        public bool IsName(string _name)
        {
            return playName == _name;
        }
        
        void Update()
        {
            if (timeScaleSpeed)
            {                
                RefreshTimeLineSpeed();
            }
        }
        
        public void RefreshTimeLineSpeed()
        {
            // The graph is invalid until a timeline has been played, so no speed can be applied
            // before the first Play.
            if (!timelineCom.playableGraph.IsValid())
            {
                return;
            }
            
            // The same factor goes to root playable 0 and to the skeleton, so a TimeScale of 0.5
            // halves both.
            float timeScale = timeScaleCom.TimeScale;
            //基础动画Timeline轨道速度
            timelineCom.playableGraph.GetRootPlayable(0).SetSpeed(timeScale);
            //角色身体动画
            bodyRendererCom.timeScale = timeScale;
        }
        
        public void RegisterEvent_Stoped(Action<PlayableDirector> _event)
        {
            timelineCom.stopped += _event;
        }

        public void UnRegisterEvent_Stoped(Action<PlayableDirector> _event)
        {
            timelineCom.stopped -= _event;
        }
    }
    [Serializable]
    public class TimelineAssetInfo
    {
        public string name;
        public TimelineAsset timelineAsset;
    }
}
