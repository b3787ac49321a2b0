// Stand-in for the Unity engine (UnityEngine.UI), not the engine: no input or transitions; selectables select through the EventSystem and keep their state.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// The tints of a selectable in each state; defaultColorBlock holds Unity's defaults.
    /// </summary>
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block = new ColorBlock();
                block.normalColor = new Color(1f, 1f, 1f, 1f);
                block.highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
                block.pressedColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 1f);
                block.selectedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f);
                block.disabledColor = new Color(0.7843137f, 0.7843137f, 0.7843137f, 0.5019608f);
                block.colorMultiplier = 1f;
                block.fadeDuration = 0.1f;
                return block;
            }
        }
    }

    /// <summary>
    /// A UI element that can be selected: Select makes it the current EventSystem's selection.
    /// </summary>
    public class Selectable : UIBehaviour
    {
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        public virtual void Select()
        {
            if (EventSystem.current == null || EventSystem.current.alreadySelecting)
            {
                return;
            }
            EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    /// <summary>
    /// A button; onClick holds what a click runs.
    /// </summary>
    public class Button : Selectable
    {
        /// <summary>The event a click invokes.</summary>
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// An on/off switch.
    /// </summary>
    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    /// <summary>
    /// A text entry box; its text (never null) is shown in textComponent.
    /// </summary>
    public class InputField : Selectable
    {
        private string content = "";

        public Text textComponent { get; set; }

        public string text
        {
            get { return content; }
            set
            {
                content = value ?? "";
                if (textComponent != null)
                {
                    textComponent.text = content;
                }
            }
        }
    }
}
