/*
 * Sets Instance in Awake and, in Start, writes the saved day number from SaveInfoSystem into
 * dateTextCom, so the label shows the day as it was when the scene started.
 */
using MelriRo.Logic.Save;
using TMPro;
using UnityEngine;

namespace MelriRo.Logic.GameDate
{
    /// <summary>
    /// 游戏日期管理器
    /// </summary>
    public class GameDateManager: MonoBehaviour
    {
        public static GameDateManager Instance { get; private set; }

        [SerializeField] private TMP_Text dateTextCom;

        private void Awake()
        {
            Instance = this;
        }

        public void Start()
        {
            dateTextCom.text = $"第{SaveInfoSystem.Instance.SaveInfo_Date.date}天";
        }
    }
}
