using MelriRo.Common.SceneModule;
using UnityEngine;

namespace MelriRo.Scene.Menu
{
    public class UIManager : MonoBehaviour
    {
        public void MouseClick_StartButton()
        {
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonEnter);
            SceneSystem.Instance.LoadScene("Battle", null, null, () => { SceneSystem.Instance.UnLoadScene("Menu"); }, null, null, null);
        }

        public void MouseClick_UpdateButton()
        {
            AudioSystem.PlayUIAudio(AudioSystem.UIAudioEnum.ButtonEnter);
            SceneSystem.Instance.LoadScene("Update", null, null, () => { SceneSystem.Instance.UnLoadScene("Menu"); }, null, null, null);
        }
    }
}
