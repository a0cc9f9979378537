/*
 * Keeps the object this sits on alive across scene loads.
 */
using UnityEngine;

/// <summary>
/// 不在加载时销毁
/// </summary>
public class DontDestroyOnLoadCom : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
