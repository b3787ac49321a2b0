using UnityEngine;
using UnityEngine.UI;

public class NamePickerMenu : MenuControl
{
    public Text inputText;
    public string buddyName;
    public Button defaultButton;

    public void OnEnable()
    {
        defaultButton.Select();
    }

    // Sets the inputted text as the new buddy name
    public void ConfirmName()
    {
        // Empty input is stored as an empty name. Other scenes default only a null name to
        // "Buddy".
        buddyName = inputText.text;
        PersistentInfo.buddyName = buddyName;
    }

    // Returns the inputted name
    public string BuddyName()
    {
        // Returns the live input, even before ConfirmName is called.
        return inputText.text;
    }
}
