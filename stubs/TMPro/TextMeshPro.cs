// Stand-in for TextMesh Pro (TMPro), not the package: nothing is drawn; TMP text is a UI Graphic keeping its text and colour.
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Base of TextMesh Pro text; its text is never null.
    /// </summary>
    public abstract class TMP_Text : Graphic
    {
        private string content = "";

        public virtual string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }

    /// <summary>
    /// TextMesh Pro text on a UI canvas.
    /// </summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
