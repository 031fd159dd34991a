// Stand-in for TextMesh Pro: text components that hold what they would draw.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { Left, Center, Right }

    public class TMP_Text : Behaviour
    {
        public string text = "";
        public Color color;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text
    {
        public float fontSize;
        public TextAlignmentOptions alignment;
    }
}
