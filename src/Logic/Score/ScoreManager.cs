using MelriRo.Common.Event;
using MelriRo.Logic.Save;
using TMPro;
using UnityEngine;

namespace MelriRo.Logic.Score
{
    /// <summary>
    /// 今天的点赞数；一天结束时存入金钱
    /// </summary>
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance { get; private set; }

        [SerializeField] private TMP_Text scoreTextCom;

        public int score;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            scoreTextCom.text = score.ToString();
            EventManager.Instance.Register_Event("BattleTimerFinishBefore", Event_BattleTimerFinishBefore);
        }

        public void AddScore(int _score)
        {
            score += _score;
            scoreTextCom.text = score.ToString();
        }

        private void Event_BattleTimerFinishBefore(IEventArgs _args)
        {
            SaveInfoSystem.Instance.SaveInfo_Money.moeny += score;
            SaveInfoSystem.Instance.SaveMoney();
        }
    }
}
