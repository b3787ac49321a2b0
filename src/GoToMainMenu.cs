using UnityEngine;
using UnityEngine.SceneManagement;

public class GoToMainMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Loads the scene at build index 0 as soon as this object starts.
        SceneManager.LoadScene(0);
    }

// Update is called once per frame
void Update()
{
        
}
}
