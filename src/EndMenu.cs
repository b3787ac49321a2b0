using UnityEngine;
using UnityEngine.UI;
using VikingCrew.Tools.UI;

public class EndMenu : MenuControl
{
    public string congratzText;
    public Text textBox;
    public ConfettiControl congratzConfetti;
    public Button defaultButton;
    public string buddyReplacementPattern = "<NAME>";

    public void OnEnable()
    {
        // The default button is selected again on every enable.
        defaultButton.Select();
    }

    // Sets the buddy name on the text box and starts the confetti particle system
    public void DisplayBuddyName(string buddyName)
    {
        // Uses the name passed in, not the one in PersistentInfo. Every placeholder occurrence is
        // replaced.
        textBox.text = congratzText.Replace(buddyReplacementPattern, buddyName);
        congratzConfetti.StartConfetti();
    }

    // Performs an action expected at the end of the game, and collects any data saved for any future uses
    public void NextScene()
    {
        ScreenFader fader = FindObjectOfType<ScreenFader>();
        // The flag is set before the fade starts, so it is already in place while the fade runs.
        fader.nextSceneOnFade = true;
        fader.FadeToBlack();
    }
}
