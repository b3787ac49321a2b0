/*
 * Recolours a UI element to match the buddy material stored in PersistentInfo. Outside colour mode
 * it swaps the Image sprite; in colour mode it sets the Image colour, or the Button's selected
 * colour in button mode. Targets left empty in the inspector fall back to components on the same
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSwap : MonoBehaviour
{
    [SerializeField]
    Image targetImage;
    [SerializeField]
    Sprite greenImage;
    [SerializeField]
    Sprite purpleImage;
    [SerializeField]
    Sprite yellowImage;
    [SerializeField]
    bool colorMode;
    [SerializeField]
    Color greenColor;
    [SerializeField]
    Color purpleColor;
    [SerializeField]
    Color yellowColor;
    [SerializeField]
    bool buttonMode;
    [SerializeField]
    Button targetButton;
    [SerializeField]
    Material debugOverride;

    string buddyColor;

    void Start()
    {
        if (!targetButton && GetComponent<Button>())
        {
            targetButton = GetComponent<Button>();
        }
        if (!targetImage && GetComponent<Image>()) {
            targetImage = GetComponent<Image>();
        }

        // A material set in the inspector overwrites the shared PersistentInfo.buddyColor, so
        // later scenes read it too.
        if( debugOverride ) {
            PersistentInfo.buddyColor = debugOverride;
        }
        
        if (PersistentInfo.buddyColor != null)
        {
            // Picks a pair by the first space-separated word of the material name, so "Purple
            // Body" gives "Purple". A first word that matches no case leaves the target unchanged.
            buddyColor = PersistentInfo.buddyColor.name.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries)[0];
            switch (buddyColor)
            {
                case "Blue":
                    Change(greenImage, greenColor);
                    break;

                case "Purple":
                    Change(purpleImage, purpleColor);
                    break;

                case "Yellow":
                    Change(yellowImage, yellowColor);
                    break;

            }
        } else
        {
            // With no material stored, the green sprite and colour pair is used.
            Change(greenImage, greenColor);
        }
    }

    private void Change(Sprite sprite, Color color)
    {
        if (!colorMode)
        {
            targetImage.sprite = sprite;
        } else
        {
            if (!buttonMode)
            {
                targetImage.color = color;
            } else
            {
                // ColorBlock is a struct, so it is copied, edited and assigned back.
                ColorBlock colorBlock = targetButton.colors;
                colorBlock.selectedColor = color;
                targetButton.colors = colorBlock;
            }
        }        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
