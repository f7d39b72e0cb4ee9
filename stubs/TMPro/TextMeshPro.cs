// Stands in for TextMesh Pro (TMPro): text components that keep their text and colour (TMPro.FastAction
// is the game's own, in src/TMPro).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// The world-space text component.
    public class TextMeshPro : Graphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value ?? ""; } }
    }
}
