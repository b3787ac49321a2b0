/*
 * Final builds the epilogue scene. It adds the shared objects, a camera carrying FinalScene with
 * left and right dialogue anchors in front of it, and a canvas image of a blank polaroid frame
 * with LoadPolaroid on it. It then creates an Epilogue Dialogue that is given both anchors, its
 * lines and an inactive Main Menu object carrying GoToMainMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The epilogue: the polaroid of the dog on the wall, a last exchange, then back to the
        /// main menu (scene 0).
        /// </summary>
        public static void Final()
        {
            Prefabs.Common();
            GameObject view = Make("Main Camera", null, 0, 1.6f, 0);
            view.tag = "MainCamera";
            view.AddComponent<Camera>();
            view.AddComponent<FinalScene>();
            GameObject left = Make("LeftDialogue", view.transform, -0.6f, 0.2f, 1.5f);
            // Same offsets as the player's anchors in Prefabs.Player, so lines sit where they do
            // in the first-person scenes.
            GameObject right = Make("RightDialogue", view.transform, 0.6f, 0.2f, 1.5f);

            GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
            Image polaroid = Ui("Polaroid", canvas.transform).AddComponent<Image>();
            polaroid.sprite = Art("empty polaroid frame", 300, 360);
            polaroid.gameObject.AddComponent<LoadPolaroid>();

            GameObject menu = Make("Main Menu", null);
            // Starts inactive and is handed to the epilogue as its only enableAfter entry.
            menu.SetActive(false);
            menu.AddComponent<GoToMainMenu>();
            Add<Dialogue>(Make("Epilogue", null), "leftDialogue", left, "rightDialogue", right,
                "leftStrings", new[] { "I still keep this picture of <NAME>.", "Thank you for everything, <NAME>." },
                "rightStrings", new[] { "Those were good years, weren't they?" },
                "enableAfter", new[] { menu });
        }
    }
}
