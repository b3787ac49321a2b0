using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class PersistentInfo : MonoBehaviour
{
    //Buddy customization settings
    public string defaultName; //variable name + unity values
    public Material defaultColor;
    public Material defaultCollarColor;
    /// <summary>
    /// These statics outlive the instance and are read by other scripts, which fall back to "Buddy"
    /// while the name is still null.
    /// </summary>
    public static string buddyName; // Variables that can be accessed by all classes in the scene.
    public static Material buddyColor;
    public static Material buddyCollarColor;
    public static string favoriteFood = "watermelon";
    public static string favoriteActivity = "eating";
    public static string temperament = "laid-back";
    public static string toy = "Octopus Toy";
    public static int currentScene;
    public static bool paused = false;
    public static Sprite polaroidImage;
    // Start is called before the first frame update
    void Start()
    {
        // Runs at Start and overwrites any name or materials assigned before it, then resets
        // currentScene to 0.
        buddyName = defaultName;
        buddyColor = defaultColor;
        buddyCollarColor = defaultCollarColor;
        currentScene = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
