/*
 * Opens the purchase dialog when a "ShowBuyInfoDialog" event arrives, and returns to the Menu
 * scene from the exit button. The handler casts its argument to EventArgs_BuyInfo and passes it to
 * the dialog's Show.
 */
using MelriRo.Common.Event;
using MelriRo.Common.SceneModule;
using MelriRo.Logic.Save;
using UnityEngine;

namespace MelriRo.Scene.Update
{
    public class UIManager : MonoBehaviour
    {
        [SerializeField]
        private UI_BuyInfoDialogMono ui_BuyInfoDialogMono;
        private void Start()
        {
            EventManager.Instance.Register_Event("ShowBuyInfoDialog", Event_ShowBuyInfoDialog);
        }
        private void Event_ShowBuyInfoDialog(IEventArgs _args)
        {
            EventArgs_BuyInfo _buyInfo = _args as EventArgs_BuyInfo;
            ui_BuyInfoDialogMono.Show(_buyInfo);
        }

        public void MouseClick_ExitButton()
        {
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonExit);
            // The Update scene is unloaded from a callback handed to LoadScene rather than right
            // away.
            SceneSystem.Instance.LoadScene("Menu", null, null, () => { SceneSystem.Instance.UnLoadScene("Update"); }, null, null, null);
        }
    }
}
