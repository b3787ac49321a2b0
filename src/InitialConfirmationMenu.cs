using UnityEngine;
using UnityEngine.UI;

public class InitialConfirmationMenu : MenuControl
{
    public Text temperment;
    public Text favoriteFood;
    public Text favoriteActivity;
    public Button defaultButton;

    public void OnEnable()
    {
        defaultButton.Select();
    }

    // Fills the description text boxes with the information available on the current buddy
    public void Fill(Buddy buddy)
    {
        // Each heading is on its own line, with the value tab-indented beneath it.
        temperment.text = "Temperment: \n\t" + buddy.temperment;
        favoriteFood.text = "Favorite Food: \n\t" + buddy.food;
        favoriteActivity.text = "Favorite Activity: \n\t" + buddy.activity;
    }
}
