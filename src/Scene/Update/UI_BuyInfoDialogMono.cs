/*
 * Presents a purchase offer from EventArgs_BuyInfo and resolves it through the buy or exit button.
 * Show stores the offer, fills the text, and makes exactly one of three buttons visible. Either
 * click reports the outcome through onDialogFinish and hides the dialog. A buy also deducts the
 * price, and raises "MervelFinish" when every saved object level equals its target.
 */
using MelriRo.Common.Event;
using MelriRo.Logic.Mervel;
using MelriRo.Logic.Save;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MelriRo.Scene.Update
{
    public class UI_BuyInfoDialogMono : MonoBehaviour
    {
        [SerializeField]
        private TMP_Text contentTextCom;

        [SerializeField]
        private GameObject buyButtonObj;
        [SerializeField]
        private GameObject unBuyButtonObj;
        [SerializeField]
        private GameObject maxBuyButtonObj;
        
        /// <summary>
        /// Offer from the last Show; both click handlers read it, so Show must run first.
        /// </summary>
        private EventArgs_BuyInfo buyInfo;

        public void Show(EventArgs_BuyInfo _args)
        {
            this.buyInfo = _args;
            gameObject.SetActive(true);
            contentTextCom.text = _args.contentText;

            // Both price buttons get the text even while hidden; passing true lets
            // GetComponentInChildren find a TMP_Text on an inactive object.
            buyButtonObj.GetComponentInChildren<TMP_Text>(true).text = buyInfo.money.ToString();
            unBuyButtonObj.GetComponentInChildren<TMP_Text>(true).text = buyInfo.money.ToString();

            // Example: with isMax false and price 30, moeny 20 shows only unBuyButtonObj, while
            // moeny 30 passes CanBuy and shows buyButtonObj.
            if (buyInfo.isMax)
            {
                maxBuyButtonObj.SetActive(true);
                buyButtonObj.SetActive(false);
                unBuyButtonObj.SetActive(false);
            }
            else
            {
                maxBuyButtonObj.SetActive(false);
                if (ScoreManager.Instance.CanBuy(buyInfo.money))
                {
                    buyButtonObj.SetActive(true);
                    unBuyButtonObj.SetActive(false);
                }
                else
                {
                    buyButtonObj.SetActive(false);
                    unBuyButtonObj.SetActive(true);
                }

            }


            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogShow);
        }

        public void MouseClick_BuyButton()
        {
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonEnter);
            // The callback runs with true before ScoreManager.Buy deducts the price, so it sees
            // the balance from before the purchase.
            buyInfo.onDialogFinish?.Invoke(true);
            ScoreManager.Instance.Buy(buyInfo.money);
            gameObject.SetActive(false);
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogHide);

            //升级完成
            bool _isAllUp = true;
            // Each level is compared with one exact value, so a level above its target also clears
            // the flag.
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.caiBanLevel != 1)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.daoZiLevel != 2)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.rouChuiLevel != 2)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.guoFenHeLevel != 2)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.rouHe_JiPaiLevel != 0)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.rouHe_JiLiuLevel != 0)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.youGuo1Level != 1)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.youGuo2Level != 1)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.jiangHe_TianMianJiangLevel != 1)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.jiangHe_FanQieJiangLevel != 1)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.tiaoLiao_LaJiaoLevel != 1)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.tiaoLiao_ZiRanLevel != 1)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.shuaJiangPanLevel != 2)
                _isAllUp = false;
            if (SaveInfoSystem.Instance.SaveInfo_ObjectLevel.jiPaiGeLevel != 1)
                _isAllUp = false;

            // The check runs after every purchase, and the event takes finishDate from
            // SaveInfo_Date.
            if(_isAllUp)
            {
                Debug.Log(SaveInfoSystem.Instance.SaveInfo_Date.date);
                EventManager.Instance.Trigger_Event("MervelFinish",new EventArgs_MervelInfo() {
                    finishDate = SaveInfoSystem.Instance.SaveInfo_Date.date,
                    id = SaveInfo_Mervel.Mervel_全部精通
                });
            }
        }

        public void MouseClick_ExitButton()
        {
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonExit);
            // Exit reports false and leaves the money untouched.
            buyInfo.onDialogFinish?.Invoke(false);
            gameObject.SetActive(false);
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.DialogHide);
        }
    }
}
