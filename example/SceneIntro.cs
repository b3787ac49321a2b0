/*
 * Builds the opening cut scene. It sets up the shared prefabs and the HUD, a camera whose VHS
 * effect starts disabled, and a canvas holding the pre-text panel, the scrapbook with six photo
 * frames and a hidden fast-forward HUD. A CutScene object then receives all of these pieces, plus
 * the fader's image, sounds and music, as name and value pairs. The disabled effect and the hidden
 * HUD mean the scene opens with neither showing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Example.Host;

namespace Example
{
    public static partial class Scenes
    {
        /// <summary>
        /// Scene 1: the opening cut scene. Pre-text, then the scrapbook whose photos cross-fade in
        /// turn, fast-forwarding (VHS effect, FF HUD and sound) after the third; it fades to black
        /// and goes on to the home.
        /// </summary>
        public static void Intro()
        {
            Prefabs.Common();
            Prefabs.Hud(out Image heart, out ScreenFader fader);
            // The heart image from the HUD is hidden, and nothing in this scene shows it again.
            heart.gameObject.SetActive(false);
            GameObject camera = Make("Main Camera", null, 0, 1f, -10f);
            camera.AddComponent<Camera>();
            // The MainCamera tag is what Unity's Camera.main looks up.
            camera.tag = "MainCamera";
            VHSPostProcessEffect vhs = camera.AddComponent<VHSPostProcessEffect>();
            // Starts off, so the opening frames render without the VHS look.
            vhs.enabled = false;

            GameObject canvas = new GameObject("IntroCanvas", typeof(RectTransform));
            GameObject intro = Ui("PreTextPanel", canvas.transform);
            TextMeshProUGUI preText = Ui("PreText", intro.transform).AddComponent<TextMeshProUGUI>();
            preText.text = "Every dog has a story. This is yours.";
            Image scrapbook = Ui("Scrapbook", canvas.transform).AddComponent<Image>();
            scrapbook.sprite = Art("scrapbook", 800, 600);
            // Six frames, named and given art from 1 to 6 through i + 1, so Frame 1 holds photo 1.
            Image[] frames = new Image[6];
            for (int i = 0; i < frames.Length; i++)
            {
                frames[i] = Ui("Frame " + (i + 1), scrapbook.transform).AddComponent<Image>();
                frames[i].sprite = Art("photo " + (i + 1), 300, 200);
            }
            GameObject hudFF = Ui("FF HUD", canvas.transform);
            hudFF.AddComponent<Image>().sprite = Art("fast forward", 64, 32);
            hudFF.SetActive(false);

            GameObject cutScene = new GameObject("CutScene");
            cutScene.AddComponent<AudioSource>();
            // The black screen is the HUD fader's own Image. startAfterIndex 2 is the third entry
            // of the zero-based frames array, which is Frame 3.
            Add<CutScene>(cutScene, "frames", frames, "crossFade", true, "blackScreen", fader.GetComponent<Image>(),
                "preTextMode", true, "preText", preText, "fastForwardMode", true, "startAfterIndex", 2,
                "VHS", vhs, "FFHUD", hudFF, "FFSound", Clip("fast forward", 1.5f), "pauseSprite", Art("pause", 64, 32),
                "music", Clip("intro music", 20f));
        }
    }
}
