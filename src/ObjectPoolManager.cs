/*
 * Pools copies of one prefab as children of this object, where an inactive child counts as free
 * and an active one as busy. GetFreeObject hands out the first inactive child or instantiates a
 * new one. Both caching coroutines grow the pool in the background by at most one object per
 * frame, because each creation needs a grant from ObjectPoolSystem.NewCache. Every object made
 * here gets this pool as its IObjectParentCom parent, so its recycle component can put it back
 * under this transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池管理
/// </summary>
public class ObjectPoolManager : MonoBehaviour,IObjectPoolManager
{
    [SerializeField]
    public GameObject prefab;

    /// <summary>
    /// 唤醒缓存数
    /// </summary>
    [SerializeField]
    public int awakeCacheCount;
    /// <summary>
    /// 默认缓存数量
    /// </summary>
    [SerializeField]
    public int defaultCacheCount;
    private void Start()
    {
        // Warm-up only runs for a positive count, and the objects appear over the following
        // frames, not at once.
        if (awakeCacheCount > 0) 
        {
            StartCoroutine(AwakeCacheObject());
        }
    }
    /// <summary>
    /// 获取闲置的对象 没有则创建
    /// </summary>
    /// <returns></returns>
    public GameObject GetFreeObject 
    {
        get 
        {
            // Each call made while below the default count starts another top-up coroutine, and
            // the scan below still runs now against the current children.
            if (transform.childCount < defaultCacheCount) 
            {
                StartCoroutine(DefaultCacheObject());
            }
            //遍历查找空闲的对象
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (!child.gameObject.activeSelf) 
                {
                    // A found child is handed out without being activated here, and ObjectGetFree
                    // is called only when the child has an IObjectActiveCom.
                    child.GetComponent<IObjectActiveCom>()?.ObjectGetFree();
                    return child.gameObject;
                }
            }
            //没有空闲的对象，创建新的对象
            GameObject obj = Instantiate(prefab, transform, false);
            obj.SetActive(false);
            IObjectParentCom objectParentCom = obj.GetComponent<IObjectParentCom>();
            if (objectParentCom != null)
            {
                objectParentCom.Parent = this;
            }
            IObjectActiveCom objectActiveCom = obj.GetComponent<IObjectActiveCom>();
            if (objectActiveCom == null)
            {
                return obj;
            }
            objectActiveCom.ObjectGetFree();
            return obj;
        }
    }
    public int BusyCount 
    {
        get 
        {
            int busyCount = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                // Only children still under this transform are seen, so an object moved elsewhere
                // while in use is not counted.
                if (child.gameObject.activeSelf) 
                {
                    busyCount++;
                }
            }

            return busyCount;
        }
    }

    public List<GameObject> GetBusyObjects 
    {
        get 
        {
            List<GameObject> list = new List<GameObject>();
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }
    }

    private IEnumerator AwakeCacheObject() 
    {
        while (transform.childCount < awakeCacheCount)
        {
            // Without a grant this frame the loop just waits, so creation stalls for as long as
            // nothing sets the flag.
            if (ObjectPoolSystem.NewCache)
            {
                GameObject obj = Instantiate(prefab, transform, false);
                obj.SetActive(false);
                IObjectParentCom objectParentCom = obj.GetComponent<IObjectParentCom>();
                if (objectParentCom != null)
                {
                    objectParentCom.Parent = this;
                }
            }
            yield return null;
        }
    }
    private IEnumerator DefaultCacheObject()
    {
        while (transform.childCount < defaultCacheCount)
        {
            if (ObjectPoolSystem.NewCache)
            {
                GameObject obj = Instantiate(prefab, transform, false);
                obj.SetActive(false);
                IObjectParentCom objectParentCom = obj.GetComponent<IObjectParentCom>();
                if (objectParentCom != null)
                {
                    objectParentCom.Parent = this;
                }
            }
            yield return null;
        }
    }
}
