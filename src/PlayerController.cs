using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

/// <summary>
/// The player's clicks and treat: a click uses what is held or the interactable under the
/// reticle, and ticks the task named after that interactable.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Transform playerHand;
    public Transform throwPoint;
    public Image reticle;
    public GameObject treat;
    public PlayerMovement movementControl;

    [SerializeField]
    private Transform playerCamera;
    [SerializeField]
    private float reach = 3f;

    private InteractableObj held;

    private void Awake()
    {
        if (movementControl == null)
        {
            movementControl = GetComponent<PlayerMovement>();
        }
    }

    private void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    public void Interact(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            // A held object takes the next click and returns what is held after it.
            if (held != null)
            {
                held = held.OnClick();
            }
            else if (Physics.Raycast(playerCamera.position, playerCamera.forward, out RaycastHit hit, reach))
            {
                // The collider may sit on a child of the interactable, like the ball's toys.
                InteractableObj obj = hit.collider.GetComponentInParent<InteractableObj>();
                if (obj != null && obj.interactable && obj.enabled)
                {
                    held = obj.EntryClick(this);
                    // An object named after a task ticks it; other names tick nothing.
                    TaskList tasks = FindObjectOfType<TaskList>();
                    if (tasks != null)
                    {
                        tasks.CheckTask(obj.gameObject.name, true);
                    }
                }
            }
        }
    }

    public void Treat(InputAction.CallbackContext context)
    {
        if (context.phase == InputActionPhase.Started)
        {
            treat.SetActive(!treat.activeSelf);
        }
    }

    public void FreezeCharacter(bool freeze)
    {
        movementControl.FreezeCharacter(freeze);
    }

    /// <summary>
    /// Hides the treat before the first yield, so the sitting dog starts only one treat.
    /// </summary>
    public IEnumerator eatTreat()
    {
        treat.SetActive(false);
        yield return null;
    }
}
