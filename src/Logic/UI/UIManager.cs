/*
 * Drives the battle scene's dialogs. In Start it registers for the timer finish events and for
 * ShowTalk. When the timer finishes it shows the score dialog and pauses time, and the later event
 * advances the saved day and saves. Menu buttons pause and resume through Time.timeScale. Sliders
 * change AudioSystem volumes at once but save them only when the menu closes after a change. Exit
 * and finish buttons leave through SceneSystem.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MelriRo.Common.Event;
using MelriRo.Common.SceneModule;
using MelriRo.Logic.BattleTime;
using MelriRo.Logic.Save;
using MelriRo.Logic.Score;

namespace MelriRo.Logic.UI
{
    /// <summary>
    /// Payload for ShowTalk; followTransform must be set, since the talk bubble reads its position
    /// right away.
    /// </summary>
    public class EventArgs_TalkInfo: IEventArgs
    {
        public Transform followTransform;
        public string talkContent;
    }

    /// <summary>
    /// UI的菜单管理
    /// </summary>
    public class UIManager: MonoBehaviour
    {
        [Header("外部")]
        [SerializeField] private BattleTimeManager battleTimerManagerMono;

        [Header("菜单对话框")]
        [SerializeField] private GameObject menuDialogObj;
        // 设置音量滑块
        [SerializeField] private Slider bgmVolumeSliderCom;
        [SerializeField] private Slider audioVolumnSliderCom;

        [Header("战斗计时完成对话框")]
        [SerializeField] private GameObject battleTimerFinishDialog;
        [SerializeField] private TMP_Text battleTimerFinishDialog_ContentTextCom;

        [Header("谈话对话框")]
        [SerializeField] private UI_TalkDialogMono ui_TalkDialogMono;

        private void Start()
        {
            EventManager.Instance.Register_Event("BattleTimerFinish", Event_BattleTimerFinish);
            EventManager.Instance.Register_Event("BattleTimerFinishLater", Event_BattleTimerFinishLater);
            EventManager.Instance.Register_Event("ShowTalk", Event_ShowTalk);
        }

        /// <summary>
        /// BattleTimeManager raises this after BattleTimerFinish, so the day advances and is saved
        /// once per finished countdown; GameDateManager shows the new day when the battle scene
        /// starts again.
        /// </summary>
        private void Event_BattleTimerFinishLater(IEventArgs obj)
        {
            SaveInfoSystem.Instance.SaveInfo_Date.date++;
            SaveInfoSystem.Instance.SaveData();
        }

        private void Event_ShowTalk(IEventArgs _args)
        {
            // A payload of any other type becomes null here and the next line throws, so senders
            // must pass EventArgs_TalkInfo.
            EventArgs_TalkInfo eventArgs_TalkInfo = _args as EventArgs_TalkInfo;
            ui_TalkDialogMono.ShowTalkInfo(eventArgs_TalkInfo.followTransform, eventArgs_TalkInfo.talkContent);
        }
        private void Event_BattleTimerFinish(IEventArgs obj)
        {
            battleTimerFinishDialog.SetActive(true);
            // With timeScale 0, deltaTime is 0 and scaled animations stop until a button sets it
            // back to 1.
            Time.timeScale = 0;
            // The score is read once, at the moment the countdown ends.
            battleTimerFinishDialog_ContentTextCom.text = $"今天你获得{ScoreManager.Instance.score}点赞哦！";
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogShow);
        }

        public void MouseClick_MenuButton()
        {
            // 打开菜单对话框
            menuDialogObj.SetActive(true);
            // 暂停时间
            Time.timeScale = 0;
            // 获取音量设置
            bgmVolumeSliderCom.value = AudioSystem.single.BGMVolume;
            audioVolumnSliderCom.value = AudioSystem.single.AudioVolume;
            // 播放音频
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogShow);
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonEnter);
        }
        public void MouseClick_MenuDialog_ContinueButton()
        {
            // 关闭菜单对话框
            menuDialogObj.SetActive(false);
            // 恢复时间
            Time.timeScale = 1;

            // 存储音量设置
            if (audioVolumeChange)
            {
                // Saves only if a slider changed; both volumes are written together and stored in
                // one call.
                SaveInfoSystem.Instance.SaveInfo_SystemSetting.audioVolume = audioVolumnSliderCom.value;
                SaveInfoSystem.Instance.SaveInfo_SystemSetting.bgmVolume = bgmVolumeSliderCom.value;
                SaveInfoSystem.Instance.SaveSystemSetting();
            }
            // 播放音频
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogHide);
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonExit);
        }
        public void MouseClick_MenuDialog_ExitButton()
        {
            // The timer is disabled first so it cannot raise finish events once timeScale returns
            // to 1 while the Menu scene loads.
            battleTimerManagerMono.enabled = false;
            // 关闭菜单对话框
            menuDialogObj.SetActive(false);
            // 恢复时间
            Time.timeScale = 1;
            // 播放音频
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogHide);
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonExit);
            // 存储音量设置
            if (audioVolumeChange)
            {
                SaveInfoSystem.Instance.SaveInfo_SystemSetting.audioVolume = audioVolumnSliderCom.value;
                SaveInfoSystem.Instance.SaveInfo_SystemSetting.bgmVolume = bgmVolumeSliderCom.value;
                SaveInfoSystem.Instance.SaveSystemSetting();
            }

            // The callback given here unloads the Battle scene.
            SceneSystem.Instance.LoadScene("Menu", null, null, () =>
            {
                SceneSystem.Instance.UnLoadScene("Battle");
            }, null, null, null);
        }

        /// <summary>
        /// UI滑块事件-BGM音量
        /// </summary>
        /// <param name="_value"></param>
        public void OnValueChange_BGM(float _value)
        {
            // The volume is applied at once so the change can be heard; saving waits until the
            // dialog closes.
            AudioSystem.single.BGMVolume = _value;
            audioVolumeChange = true;
        }
        /// <summary>
        /// UI滑块事件-音效音量
        /// </summary>
        /// <param name="_value"></param>
        public void OnValueChange_Audio(float _value)
        {
            AudioSystem.single.AudioVolume = _value;
            // Marks the settings as changed so the next menu close writes them to the save.
            audioVolumeChange = true;
        }

        // 是否修改会音量设置
        private bool audioVolumeChange = false;


        /// <summary>
        /// Restarts the battle through the None scene. The callbacks given to LoadScene unload
        /// Battle, then load Battle again without a transition and unload None, so Battle comes
        /// back freshly loaded.
        /// </summary>
        public void MouseClick_BattleTimerFinish_ContinueButton()
        {
            // 音效
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogHide);
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonExit);
            // 恢复时间
            Time.timeScale = 1;
            // Time.timeScale is global and persists across scene loads, so it is restored here
            // before the new scene starts.
            battleTimerFinishDialog.SetActive(false);
            // 重新读取Battle场景
            SceneSystem.Instance.LoadScene("None", null, null, () =>
            {
                SceneSystem.Instance.UnLoadScene("Battle");
            },
            null,
            () =>
            {
                SceneSystem.Instance.LoadSceneNoTransition("Battle", null, () =>
                {
                    SceneSystem.Instance.UnLoadScene("None");
                }, null, null);
            }, null);

        }
        public void MouseClick_BattleTimerFinish_MenuButton()
        {
            // 音效
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogHide);
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonExit);
            // 恢复时间
            Time.timeScale = 1;
            battleTimerFinishDialog.SetActive(false);
            SceneSystem.Instance.LoadScene("Menu", null, null, () =>
            {
                SceneSystem.Instance.UnLoadScene("Battle");
            }, null, null, null);
        }
    }
}
