/*
 * Recycles an object a delay after Recycle is called rather than after it is enabled: the call
 * only arms a scaled timer, and Update returns the object to its Parent pool or destroys it once
 * waitTime has passed.
 */
using UnityEngine;

/// <summary>
/// 对象回收 触发式回收
/// 先执行触发回收方法，再关闭组件
/// </summary>
public class ObjectRecycle_TriggerTimeCom : MonoBehaviour, IObjectRecycleCom, IObjectParentCom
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
    private bool isRecycle;
    public ObjectPoolManager Parent { get; set; }

    private void OnEnable()
    {
        timer = 0;
        // Both reset on enable, so an object taken again from the pool waits for a fresh Recycle
        // call.
        isRecycle = false;
    }
    private void Update()
    {
        if (!isRecycle) { return; }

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
        // Deactivation stops Update, so the object is handed back only once per arming.
        if (timer >= waitTime)
        {
            if (Parent == null){
                Destroy(gameObject);
                return;
            }
            transform.SetParent(Parent.transform, false);
            gameObject.SetActive(false);
        }
    }

    public void Recycle()
    {
        // Calling it again while armed does not restart the timer.
        isRecycle = true;
    }
}
