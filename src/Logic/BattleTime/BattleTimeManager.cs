/*
 * Counts a battle down from timer seconds and redraws the clock each frame. It plays a warning
 * clip once when five seconds remain. At zero it raises the finish events and stops itself.
 * Instance is set in Awake so other code can reach it, and SetTimer only replaces the remaining
 * time.
 */
using MelriRo.Common.Event;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelriRo.Logic.BattleTime
{
    /// <summary>
    /// 战斗计时器系统
    /// </summary>
    public class BattleTimeManager: MonoBehaviour
    {
        public static BattleTimeManager Instance { get; private set; }
        [SerializeField] private float timer;
        [SerializeField] private TMP_Text timeTextCom;

        [SerializeField] private AudioClip timeQuickAudioClip;
        [SerializeField] private AudioClip timeFinishAudioClip;

        private void Awake()
        {
            Instance = this;
        }

        public void Start()
        {
        }

        public void SetTimer(float _timer)
        {
            timer = _timer;
        }

        private bool isQuick = false;
        void Update()
        {
            timer -= Time.deltaTime;

            int minutes = (int)(timer / 60);
            // Example: timer 125.7 gives minutes 2 and seconds (int)5.7 = 5, shown as 02:05; a
            // slightly negative timer on the last frame still truncates to 00:00.
            int seconds = (int)(timer % 60);
            timeTextCom.text = $"{minutes:D2}:{seconds:D2}";

            if(timer <= 5 && !isQuick)
            {
                isQuick = true;
                AudioSystem.PlayAudio(timeQuickAudioClip, 0.5f);
            }

            // The events fire in the order Before, Finish, Later within one frame, and UIManager
            // relies on Later coming after Finish.
            if(timer <= 0)
            {
                // 触发战斗时间到达前
                EventManager.Instance.Trigger_Event("BattleTimerFinishBefore", null);
                // 触发战斗时间到达
                EventManager.Instance.Trigger_Event("BattleTimerFinish", null);
                // Disabling the component stops further Update calls, so this block runs only once
                // per countdown.
                enabled = false;
                // 触发战斗时间到达后
                EventManager.Instance.Trigger_Event("BattleTimerFinishLater", null);
                AudioSystem.PlayAudio(timeFinishAudioClip, 0.5f);
            }
        }
    }
}
