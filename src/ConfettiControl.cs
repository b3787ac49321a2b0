/*
 * Shows the assigned confetti object when StartConfetti is called; nothing here hides it again.
 */
using UnityEngine;

public class ConfettiControl : MonoBehaviour
{

    public GameObject Confetti;

    public void StartConfetti() {
        Confetti.SetActive(true);
    }
}
