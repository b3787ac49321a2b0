using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Gives this button focus on Start so keyboard or gamepad input has a starting target.
/// </summary>
public class ButtonSelectSelf : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Selecting self...");
        GetComponent<Button>().Select();
        Debug.Log(EventSystem.current.currentSelectedGameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
