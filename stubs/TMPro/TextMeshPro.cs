// Stands in for TextMesh Pro (TMPro): text components that keep their text and colour (TMPro.FastAction
// is the game's own, in src/TMPro).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4610 }
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public class TMP_FontAsset : ScriptableObject { }

    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";
        public float fontSize = 36f;
        public TMP_FontAsset font;
        public FontStyles fontStyle;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public bool richText = true;
        public bool enableWordWrapping = true;
        public bool enableAutoSizing;
        public float characterSpacing;
        public float lineSpacing;
        public int maxVisibleCharacters = 99999;

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }
        public Color32 faceColor { get { return color; } set { color = value; } }
        public void SetText(string value) { text = value; }
        public void SetText(string format, float arg0) { text = string.Format(format.Replace("{0}", "{0:0.##}"), arg0); }
        public float preferredWidth { get { return m_text.Length * fontSize / 2f; } }
        public float preferredHeight { get { return fontSize; } }
        public void ForceMeshUpdate() { }
    }

    /// The world-space text component.
    public class TextMeshPro : TMP_Text
    {
        public int sortingOrder;
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
    }

    /// The UI text component.
    public class TextMeshProUGUI : TMP_Text { }
}
