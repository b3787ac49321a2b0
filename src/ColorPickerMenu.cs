using UnityEngine;
using UnityEngine.UI;


public class ColorPickerMenu : MenuControl
{
    public Buddy buddy;
    public Button defaultButton;

    public void OnEnable()
    {
        // The default button is selected every time the menu is enabled.
        defaultButton.Select();
    }

    // Swaps the main buddy color, and sets the saved information to be passed to other scenes
    public void SetBodyColor(Buddy selectedBuddy)
    {
        // Chained assignment: the same material goes on the mesh and into PersistentInfo.
        buddy.buddyMesh.material = PersistentInfo.buddyColor = selectedBuddy.GetBuddySkinTone();
    }

    // Swaps the collar color, persisting the change for later scenes
    public void SetCollarColor(Material color)
    {
        buddy.collarMesh.material = PersistentInfo.buddyCollarColor = color;
    }
}
