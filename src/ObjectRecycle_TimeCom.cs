/*
 * Recycles an object once it has been enabled for waitTime of scaled time, returning it to its
 * Parent pool or destroying it when none is set.
 */
using UnityEngine;

/// <summary>
/// 对象回收 定时回收
/// </summary>
public class ObjectRecycle_TimeCom : MonoBehaviour,IObjectRecycleCom,IObjectParentCom
{
    [SerializeField]
    public ObjectPoolManager parentPool;
    /// <summary>
    /// 时间影响标记
    /// </summary>
    [SerializeField]
    private TimeScaleCom.TimeInfluenceFlags timeInfluenceFlags;
    /// <summary>
    /// 时间比例组件
    /// </summary>
    [SerializeField]
    private TimeScaleCom timeScaleCom;
    /// <summary>
    /// 等待时间
    /// </summary>
    [SerializeField]
    private float waitTime;
    private float timer;

    public ObjectPoolManager Parent { get; set; }

    private void OnEnable()
    {
        // Reset on each enable, so a pooled object that is reused later gets the full wait again.
        timer = 0;
    }
    private void Update()
    {
        // Each chosen flag multiplies in its scale, e.g. waitTime 2 with System and Global at 1
        // and Local at 0.5 takes 4 real seconds.
        float deltaTime = Time.deltaTime;
        if ((timeInfluenceFlags & TimeScaleCom.TimeInfluenceFlags.System) != 0) 
        {
            deltaTime *= TimeScaleSystem.SystemTimeScale;
        }
        if ((timeInfluenceFlags & TimeScaleCom.TimeInfluenceFlags.Global) != 0) 
        {
            deltaTime *= TimeScaleSystem.GlobalTimeScale;
        }
        if ((timeInfluenceFlags & TimeScaleCom.TimeInfluenceFlags.Local) != 0) 
        {
            deltaTime *= timeScaleCom.LocalTimeScale;
        }
        timer += deltaTime;
        if (timer >= waitTime)
        {
            Recycle();
        }
    }

    public void Recycle()
    {
        if (Parent == null){
            Destroy(gameObject);
            return;
        }
        transform.SetParent(Parent.transform, false);
        gameObject.SetActive(false);
    }
}
