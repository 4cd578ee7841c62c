// Stand-in for TextMeshPro's TMP_Text and TextMeshProUGUI (TextMeshPro is not available here).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";

        internal override void CopyFrom(Component source, Cloner cloner)
        {
            base.CopyFrom(source, cloner);
            text = ((TMP_Text)source).text;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}
