// Stand-in for TextMeshPro (TMPro): a text with a colour. Not TextMeshPro's code; written from how
// the game calls it. See README.
namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text;

        public TMP_Text() { raycastTarget = false; }
    }
}
