/*
 * Builds the farewell scene without a player: shared pieces, the HUD, a fixed camera, the lying
 * dog and a chain of dialogue boxes under DialogueChoices, which is given the camera and the
 * heart's animator.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// The goodbye: the dog lies on its blanket while the player steps through the choice boxes;
        /// the last one says goodbye, fades out, slows the heart to a stop and goes on to the last
        /// scene.
        /// </summary>
        public static void Farewell()
        {
            Prefabs.Common();
            GameObject hud = Prefabs.Hud(out Image heart, out ScreenFader fader);
            // Given to DialogueChoices as its heartAnimator.
            Animator heartAnimator = heart.gameObject.AddComponent<Animator>();
            GameObject view = Make("Main Camera", null, 0, 1.2f, 0);
            view.tag = "MainCamera";
            Camera camera = view.AddComponent<Camera>();
            // Built by hand because no player exists here, at the offset Prefabs.Player uses.
            Make("LeftDialogue", view.transform, -0.6f, 0.2f, 1.5f);
            // Null player and task list leave the dog's player, inFrontOfPlayer and treat fields
            // null.
            Prefabs.Dog(0, 1.5f, null, heart, null, "lyingDown", true);

            DialogueChoices choices = Add<DialogueChoices>(Ui("Choices", hud.transform), "mainCamera", camera, "heartAnimator", heartAnimator);
            // Each row holds the box text at index 0, then its button labels.
            string[][] boxes =
            {
                new[] { "*name* rests a tired head on your lap.", "Stroke Ears", "Hold Paw" },
                new[] { "*name*'s tail thumps softly, once.", "Whisper Thanks", "Stay Close" },
                new[] { "It's time to let *name* go.", "Say Goodbye" },
            };
            GameObject[] boxObjects = new GameObject[boxes.Length];
            for (int i = 0; i < boxes.Length; i++)
            {
                boxObjects[i] = Ui("Box " + (i + 1), choices.transform);
                Ui("Text", boxObjects[i].transform).AddComponent<TextMeshProUGUI>().text = boxes[i][0];
                for (int b = 1; b < boxes[i].Length; b++)
                {
                    // For three boxes, only i == 2 gets PressEndButton; the cast gives both
                    // branches one delegate type.
                    UiButton(boxes[i][b], boxObjects[i].transform, i < boxes.Length - 1 ? (UnityAction)choices.PressChoiceButton : choices.PressEndButton);
                }
                // Only Box 1 starts visible.
                boxObjects[i].SetActive(i == 0);
            }
            Set(choices, "dialogueBoxes", boxObjects);
        }
    }
}
