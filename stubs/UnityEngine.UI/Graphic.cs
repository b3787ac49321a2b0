// Stand-in for the Unity engine (UnityEngine.UI), not the engine: nothing is drawn; graphics keep their colour, sprite and text.
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Base of the drawn UI elements: a colour, white by default.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    /// <summary>
    /// A UI image showing a sprite.
    /// </summary>
    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>
    /// A UI text label; its text is never null.
    /// </summary>
    public class Text : Graphic
    {
        private string content = "";

        public virtual string text
        {
            get { return content; }
            set { content = value ?? ""; }
        }
    }
}
