/*
 * Blinks both eye animators together in an endless coroutine. When stayClosed is set, blinking
 * never starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuddyEyes : MonoBehaviour
{
    public float timeEyeOpen = 2.0f;
    public float timeEyeClosed = 0.3f;
    private bool eyeOpen = true;

    private void Start()
    {
        if (!stayClosed)
        {
            StartCoroutine(Blink());
        }
    }

    IEnumerator Blink()
    {
        while (true)
        {
            // eyeOpen starts true, so the first pass closes the eyes. Each phase lasts its set
            // time ±20%, so the default 2 seconds open becomes 1.6 to 2.4.
            eyeOpen = !eyeOpen;
            EyeOpen(eyeOpen);

            if (eyeOpen)
            {
                yield return new WaitForSeconds(Random.Range(timeEyeOpen * 0.8f, timeEyeOpen * 1.2f));
            } else
            {
                yield return new WaitForSeconds(Random.Range(timeEyeClosed * 0.8f, timeEyeClosed * 1.2f));
            }
        }
    }

    public Animator eyeLeft;
    public Animator eyeRight;
    [SerializeField]
    private bool stayClosed;

    private void EyeOpen(bool open)
    {
        eyeLeft.SetBool("EyeOpen", open);
        eyeRight.SetBool("EyeOpen", open);
    }
}
