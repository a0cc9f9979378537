/*
 * Gates and applies purchases against the saved money balance and shows it on screen. Awake
 * publishes the instance, Start shows the stored balance, and Buy subtracts, persists through
 * SaveMoney, then refreshes the text.
 */
using MelriRo.Logic.Save;
using TMPro;
using UnityEngine;

namespace MelriRo.Scene.Update
{
    public class ScoreManager : MonoBehaviour
    {
        public static ScoreManager Instance { get; private set; }

        [SerializeField]
        private TMP_Text scoreTextCom;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            scoreTextCom.text = SaveInfoSystem.Instance.SaveInfo_Money.moeny.ToString();
        }

        public bool CanBuy(int _money)
        {
            // Equality counts as affordable: with moeny 50, CanBuy(50) is true.
            return SaveInfoSystem.Instance.SaveInfo_Money.moeny >= _money;
        }
        public void Buy(int _money)
        {
            // Buy does no balance check of its own, so callers gate it with CanBuy first.
            SaveInfoSystem.Instance.SaveInfo_Money.moeny -= _money;
            SaveInfoSystem.Instance.SaveMoney();
            scoreTextCom.text = SaveInfoSystem.Instance.SaveInfo_Money.moeny.ToString();
        }
    }
}
