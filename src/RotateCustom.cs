using UnityEngine;

/// <summary>
/// Turns its object every frame by rotationSpeed, in degrees per second on each axis.
/// </summary>
public class RotateCustom : MonoBehaviour
{
    [SerializeField]
    private Vector3 rotationSpeed;

    private void Update()
    {
        transform.Rotate(rotationSpeed * Time.deltaTime);
    }
}
