/*
 * Shows an achievement popup. ShowMervelInfo sets the title text, activates the object, restarts
 * the clock and plays the gain clip. Update then fades the image and text with alphaCurve and
 * slides the image horizontally with anchoredPositionCurve. Once three seconds have passed, it
 * hands the object back through IObjectRecycleCom.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace MelriRo.Logic.Mervel
{
    public class UI_MervelInfoDialog : MonoBehaviour
    {
        [SerializeField] private Image mainImageCom;
        [SerializeField] private TMP_Text textCom;
        [SerializeField] private AnimationCurve alphaCurve;
        [SerializeField] private AnimationCurve anchoredPositionCurve;
        [SerializeField] private AudioClip gainAudioClip;

        private IObjectRecycleCom objectRecycleCom;

        private void Awake()
        {
            objectRecycleCom = GetComponent<IObjectRecycleCom>();
        }

        private float timer;
        public void ShowMervelInfo(string _mervelTitleName)
        {
            textCom.text = _mervelTitleName + "\r\n成就达成！";
            gameObject.SetActive(true);

            // Reset before the first Update so both curves start from their values at time 0.
            timer = 0;
            mainImageCom.color = new Color(1, 1, 1, alphaCurve.Evaluate(0));
            textCom.color = new Color(1, 1, 1, alphaCurve.Evaluate(0));
            AudioSystem.PlayAudio(gainAudioClip, 0.5f);
        }

        private void Update()
        {
            // Unscaled time keeps the popup animating and expiring while Time.timeScale is 0, as
            // when the menu or finish dialog is open.
            timer += Time.unscaledDeltaTime;
            mainImageCom.color = new Color(1, 1, 1, alphaCurve.Evaluate(timer));
            textCom.color = new Color(1, 1, 1, alphaCurve.Evaluate(timer));
            mainImageCom.rectTransform.anchoredPosition = new Vector2(anchoredPositionCurve.Evaluate(timer), 0);
            if(timer >= 3)
            {
                objectRecycleCom.Recycle();
            }
        }
    }
}
