/*
 * Pauses and resumes the game from an input action. Pause shows the menu, frees and shows the
 * cursor, stops time and audio, and records the previous cursor state and selected UI element.
 * Continue restores each of these. PersistentInfo.paused is the shared flag that decides which of
 * the two a toggle calls.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using UnityEngine.EventSystems;

public class PauseMenu : MonoBehaviour
{

    [SerializeField]
    private GameObject menuPanel;
    private CursorLockMode lockMode;
    private bool cursorVisible;
    private GameObject selectedButton;

    void Start()
    {
        lockMode = Cursor.lockState;
        cursorVisible = Cursor.visible;
        // Records the current state so Continue has values to restore even if it runs before any
        // Pause.
        selectedButton = EventSystem.current.currentSelectedGameObject;
        
    }

    void Update()
    {
        
    }
 
    public void TogglePause(InputAction.CallbackContext context)
    {
        // Only the Started phase toggles, so one press does not toggle again on its later
        // performed or canceled callbacks.
        if(context.phase == InputActionPhase.Started)
        {
            Debug.Log(GameObject.Find("Menu"));
            if (!PersistentInfo.paused)
            {
                Pause();
            } else
            {
                Continue();
            }
        }
    }

    public void Pause()
    {
        Debug.Log("Pause");
        selectedButton = EventSystem.current.currentSelectedGameObject;
        if (FindObjectOfType<BuddyHeartBeat>())
        {
            FindObjectOfType<BuddyHeartBeat>().stopRumble();
        }
        menuPanel.SetActive(true);        
        lockMode = Cursor.lockState;
        Cursor.lockState = CursorLockMode.None;
        cursorVisible = Cursor.visible;
        Cursor.visible = true;
        PersistentInfo.paused = true;
        // Focuses the first button in the panel for controller navigation, so the panel needs at
        // least one Button.
        menuPanel.GetComponentsInChildren<Button>()[0].Select();

        // With timeScale at 0, scaled time stops, so WaitForSeconds coroutines and deltaTime-based
        // movement halt until Continue sets it back to 1.
        Time.timeScale = 0f;
        AudioListener.pause = true;
    }

    public void Continue()
    {
        Debug.Log("Continue");

        Time.timeScale = 1f;
        if (FindObjectOfType<BuddyHeartBeat>())
        {
            FindObjectOfType<BuddyHeartBeat>().StartHeart();
        }

        AudioListener.pause = false;
        if (selectedButton)
        {
            // Any Selectable gets focus back: a button, a toggle or an input field.
            selectedButton.GetComponent<Selectable>().Select();
        }
        menuPanel.SetActive(false);
        Cursor.lockState = lockMode;
        Cursor.visible = cursorVisible;
        PersistentInfo.paused = false;
    }

    public void Quit()
    {
        Application.Quit();
    }
}
