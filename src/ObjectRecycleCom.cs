/*
 * Returns a pooled object by moving it back under its pool and deactivating it, which makes it
 * free for the pool's scan; without a pool it is destroyed.
 */
using UnityEngine;

/// <summary>
/// 对象回收
/// </summary>
public class ObjectRecycleCom : MonoBehaviour,IObjectRecycleCom,IObjectParentCom
{
    /// <summary>
    /// 父类对象池
    /// </summary>
    [HideInInspector]
    public ObjectPoolManager parentPool;
    public ObjectPoolManager Parent
    {
        get { return parentPool; }
        set { parentPool = value; }
    }

    /// <summary>
    /// 回收
    /// </summary>
    public void Recycle() 
    {
        if (parentPool == null)
        {
            Destroy(gameObject);
            return;
        }
        transform.SetParent(Parent.transform, false);
        gameObject.SetActive(false);
    }
}
