using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Walks the player with a CharacterController and turns the body (yaw) and camera (pitch) from
/// the look input; a frozen player can still look around but does not walk.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    [SerializeField]
    private Transform playerCamera;
    [SerializeField]
    private float speed = 4f;
    [SerializeField]
    private float lookSpeed = 0.1f;

    private CharacterController controller;
    private Vector2 moveInput;
    private Vector2 lookInput;
    private float pitch;
    private bool frozen;

    private void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    private void Update()
    {
        transform.Rotate(0, lookInput.x * lookSpeed, 0);
        // Pitch is kept apart from the camera's rotation so it can be clamped short of straight
        // up or down.
        pitch = Mathf.Clamp(pitch - lookInput.y * lookSpeed, -80f, 80f);
        playerCamera.localRotation = Quaternion.Euler(pitch, 0, 0);

        if (!frozen)
        {
            Vector3 direction = transform.right * moveInput.x + transform.forward * moveInput.y;
            controller.Move(direction * speed * Time.deltaTime);
        }
    }

    public void Move(InputAction.CallbackContext context)
    {
        moveInput = context.ReadValue<Vector2>();
    }

    public void Look(InputAction.CallbackContext context)
    {
        lookInput = context.ReadValue<Vector2>();
    }

    public void FreezeCharacter(bool freeze)
    {
        frozen = freeze;
    }
}
