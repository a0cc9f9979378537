/*
 * Hands out one cache-creation grant per frame: NewCache returns true once, to its first reader,
 * then false until LateUpdate rearms it.
 */
using UnityEngine;

/// <summary>
/// 对象池系统
/// </summary>
public class ObjectPoolSystem : MonoBehaviour
{
    private static bool newCache;
    /// <summary>
    /// 是否创建新的缓存
    /// </summary>
    public static bool NewCache
    {
        get 
        {
            if (newCache)
            {
                newCache = false;
                return true;
            }
            return false;
        }
    }
    /// <summary>
    /// 最后一帧标记还原
    /// </summary>
    private void LateUpdate()
    {
        newCache = true;
    }
}
