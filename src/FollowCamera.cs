/*
 * Each frame, turns toward the target and then yaws by yOffset degrees about its own up axis.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    private void Update()
    {
        transform.LookAt(target);
        transform.Rotate(0, yOffset, 0);
    }
    public float yOffset = -6;
    public Transform target;
    private Vector3 velocity = Vector3.zero;
}
