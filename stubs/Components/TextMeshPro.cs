// Stand-in for TextMesh Pro's UI text (TMPro.TMP_Text, TextMeshProUGUI). It lays out and draws
// nothing: it keeps the text and colour the scripts set.

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        private string shown = "";

        public virtual string text
        {
            get { return shown; }
            set { shown = value ?? ""; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
