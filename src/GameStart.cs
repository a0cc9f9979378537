using MelriRo.Common.SceneModule;
using MelriRo.Logic.Save;
using UnityEngine;

/// <summary>
/// 启动：创建常驻系统，应用保存的音量，播放音乐，读取菜单场景
/// </summary>
public class GameStart : MonoBehaviour
{
    /// <summary>
    /// SceneSystem、SaveInfoSystem、AudioSystem、ObjectPoolSystem
    /// </summary>
    [SerializeField] private GameObject[] systemPrefabs;
    [SerializeField] private AudioClip bgmAudioClip;

    private void Awake()
    {
        // Instantiate runs each prefab's Awake at once, and that is where SceneSystem sets
        // Instance. The lines below depend on this order.
        foreach (var prefab in systemPrefabs)
        {
            Instantiate(prefab);
        }
        AudioSystem.single.BGMVolume = SaveInfoSystem.Instance.SaveInfo_SystemSetting.bgmVolume;
        AudioSystem.single.AudioVolume = SaveInfoSystem.Instance.SaveInfo_SystemSetting.audioVolume;
        AudioSystem.PlayBGM(bgmAudioClip);
        // Null callbacks are allowed because every one is invoked with ?.
        SceneSystem.Instance.LoadScene("Menu", null, null, null, null, null, null);
    }
}
