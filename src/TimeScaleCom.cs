using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 时间速率组件
/// </summary>
public class TimeScaleCom : MonoBehaviour
{
    /// <summary>
    /// Bits combine, and each set bit multiplies one factor into the effective scale.
    /// </summary>
    [Flags]
    public enum TimeInfluenceFlags
    {
        System = (1 << 0),
        Global = (1 << 1),
        Local = (1 << 2)
    }
    public TimeInfluenceFlags timeInfluence = TimeInfluenceFlags.System | TimeInfluenceFlags.Global | TimeInfluenceFlags.Local;
    private event Action localTimeScaleChangeDelegate;

    /// <summary>
    /// 本地的比例
    /// </summary>
    private float localTimeScale = 1;
    public float LocalTimeScale
    {
        get { return localTimeScale; }
        set
        {
            localTimeScale = value;
            localTimeScaleChangeDelegate?.Invoke();
        }
    }
    /// <summary>
    /// 当前比例
    /// </summary>
    public float TimeScale
    {
        get
        {
            float timeScale = 1;
            if ((timeInfluence & TimeInfluenceFlags.System) != 0)
            {
                timeScale *= TimeScaleSystem.SystemTimeScale;
            }
            if ((timeInfluence & TimeInfluenceFlags.Global) != 0)
            {
                timeScale *= TimeScaleSystem.GlobalTimeScale;
            }
            if ((timeInfluence & TimeInfluenceFlags.Local) != 0)
            {
                timeScale *= localTimeScale;
            }
            return timeScale;
        }
        // Writes only the local factor and raises no change event, unlike LocalTimeScale.
        set
        {
            localTimeScale = value;
        }
    }
    /// <summary>
    /// FixedDeltaTime
    /// </summary>
    public float FixedDeltaTime => TimeScale * Time.fixedDeltaTime;
    /// <summary>
    /// Time.deltaTime
    /// </summary>
    public float DeltaTime => TimeScale * Time.deltaTime;

    /// <summary>
    /// 添加
    /// </summary>
    /// <param name="_timeInfluence"></param>
    public void AddTimeInfluenceFlags(TimeInfluenceFlags _timeInfluence)
    {
        timeInfluence |= _timeInfluence;
    }
    /// <summary>
    /// 移除
    /// </summary>
    /// <param name="_timeInfluence"></param>
    public void RemoveTimeInfluenceFlags(TimeInfluenceFlags _timeInfluence)
    {
        timeInfluence &= ~_timeInfluence;
    }

    public void Register_ScaleTimeScaleChange(Action _callBack)
    {
        localTimeScaleChangeDelegate += _callBack;
    }

    public void UnRegister_ScaleTimeScaleChange(Action _callBack)
    {
        localTimeScaleChangeDelegate -= _callBack;
    }
    private Coroutine catonCoroutine;
    /// <summary>
    /// The flags from before the running freeze; null while no freeze runs.
    /// </summary>
    private TimeInfluenceFlags? catonTimeInfluence;
    /// <summary>
    /// Stops a running stutter or freeze; a freeze stopped early gives back the flags it replaced.
    /// </summary>
    private void StopCaton()
    {
        if (catonCoroutine != null) 
        {
            StopCoroutine(catonCoroutine);
            timeInfluence = catonTimeInfluence ?? timeInfluence;
            catonTimeInfluence = null;
        }
    }
    /// <summary>
    /// 卡顿
    /// </summary>
    /// <param name="_time"></param>
    /// <param name="_weigth"></param>
    public void Caton(float _time,float _weigth)
    {
        StopCaton();
        catonCoroutine = StartCoroutine(CatonByCoroutine());
        IEnumerator CatonByCoroutine() 
        {
            localTimeScale = _weigth;
            float timer = 0;
            while (timer < _time)
            {
                // Counted in TimeScaleSystem.DeltaTime rather than this component's DeltaTime.
                timer += TimeScaleSystem.DeltaTime;
                yield return null;
            }
            localTimeScale = 1;
            catonCoroutine = null;
        }
    }
    /// <summary>
    /// 定格
    /// </summary>
    /// <param name="_time"></param>
    public void Caton(float _time)
    {
        StopCaton();
        catonCoroutine = StartCoroutine(CatonByCoroutine());
        IEnumerator CatonByCoroutine()
        {
            catonTimeInfluence = timeInfluence;
            timeInfluence = TimeInfluenceFlags.System | TimeInfluenceFlags.Local;
            localTimeScale = 0;
            // Advanced by the system scale only, so the freeze length ignores Global and the
            // easing.
            for (float t = 0; t < _time; t += TimeScaleSystem.SystemTimeScale * Time.deltaTime)
            {
                float progress = t / _time;
                localTimeScale = Mathf.Clamp01(progress * progress);
                yield return null;
            }
            localTimeScale = 1;
            catonCoroutine = null;
            // The flags set before the freeze are restored.
            timeInfluence = catonTimeInfluence.Value;
            catonTimeInfluence = null;
        }
    }


}
