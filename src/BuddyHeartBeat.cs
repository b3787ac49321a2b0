/*
 * Beats a heart on an endless loop. Each beat swaps the UI heart sprite, rumbles the gamepad with
 * a strength that falls off with the player's distance, and waits for a time derived from
 * heartRate. Other code sets heartRate through the changeBPM overloads; the timed and smoothed
 * ones run coroutines. StopCalmDown keeps a pending timed reset from overriding a newer rate.
 * stopRumble stops every coroutine, the heartbeat included, and StartHeart starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class BuddyHeartBeat : MonoBehaviour
{
    public float heartRate = 80;
    public float maxIntensity = 0.3f;
    public float minIntensity;
    public float minDistance = 0.3f;
    public float maxDistance = 4.0f;
    private float defaultRate;
    public GameObject player;

    [SerializeField]
    private GameObject heartUI;
    [SerializeField]
    private Sprite bigHeart;
    [SerializeField]
    private Sprite littleHeart;
    Image heart;
    RectTransform heartTransform;
    private Coroutine calmDown;

    private void Start()
    {
        // The loop starts before heart and heartTransform are assigned. This works because it
        // waits one second before touching them.
        StartCoroutine(HeartBeat());
        defaultRate = heartRate;
        heart = heartUI.GetComponent<Image>();
        heartTransform = heartUI.GetComponent<RectTransform>();
    }

    IEnumerator HeartBeat()
    {
        yield return new WaitForSeconds(1f);

        while (true)
        {
            float dist;
            if (player)
            {
                Vector3 playerPosition = player.transform.position;
                Vector3 heartPosition = this.transform.position;

                playerPosition.y = 0;
                heartPosition.y = 0;

                dist = Vector3.Distance(heartPosition, playerPosition);
            }
            else
            {
                // With no player the distance is 0, which gives the strongest rumble.
                dist = 0;
            }

            // InverseLerp clamps, so distances up to 0.3 give maxIntensity and beyond 4.0 give
            // minIntensity. With the defaults, 2.15 is halfway and rumbles at 0.15.
            float distanceFraction = Mathf.InverseLerp(minDistance, maxDistance, dist);

            float intensity = Mathf.Lerp(maxIntensity, minIntensity, distanceFraction);

            heart.sprite = bigHeart;
            heartTransform.sizeDelta = new Vector2(bigHeart.bounds.size.x * 100, bigHeart.bounds.size.y * 100);
            // Seconds per beat: 80 BPM gives 0.75 s. That splits into 0.1875 s after the
            // left-motor pulse and 0.5625 s after the right-motor one.
            float waitTime = 1 / (heartRate / 60);
            StartCoroutine(Rumble(intensity, 0, 0.1f));
            heart.sprite = littleHeart;
            heartTransform.sizeDelta = new Vector2(littleHeart.bounds.size.x * 100, littleHeart.bounds.size.y * 100);
            yield return new WaitForSeconds(waitTime * 0.25f);

            StartCoroutine(Rumble(0, intensity, 0.1f));
            heart.sprite = bigHeart;
            heartTransform.sizeDelta = new Vector2(bigHeart.bounds.size.x * 100, bigHeart.bounds.size.y * 100);
            yield return new WaitForSeconds(waitTime * 0.75f);
        }
    }

    IEnumerator Rumble(float left, float right, float seconds)
    {
        float timePassed = 0;
        // Sets the motors every frame for the given time, then zeroes them; with no gamepad
        // connected it only waits.
        while (timePassed < seconds)
        {
            if (Gamepad.current != null)
            {
                Gamepad.current.SetMotorSpeeds(left, right);
            }
            timePassed += Time.deltaTime;
            yield return null;
        }
        if (Gamepad.current != null)
        {
            Gamepad.current.SetMotorSpeeds(0, 0);
        }
    }

    public void StartHeart()
    {
        StartCoroutine(HeartBeat());
    }

    private void StopCalmDown()
    {
        if (calmDown != null)
        {
            StopCoroutine(calmDown);
            calmDown = null;
        }
    }

    public void changeBPM()
    {
        StopCalmDown();
        heartRate = defaultRate;
    }

    public void changeBPM(float BPM)
    {
        StopCalmDown();
        heartRate = BPM;
    }

    public void changeBPM(float BPM, float timeUntilReset)
    {
        StopCalmDown();
        heartRate = BPM;
        // The reset coroutine is kept so that a later change can cancel it.
        calmDown = StartCoroutine(CalmDown(timeUntilReset));
    }

    public void changeBPMSmoothed(float finalBPM, float changeTime)
    {
        StopCalmDown();
        StartCoroutine(smoothChange(finalBPM, changeTime));
    }

    IEnumerator CalmDown(float time)
    {
        yield return new WaitForSeconds(time);
        // Restores the rate read at Start once the delay has passed.
        heartRate = defaultRate;
    }

    IEnumerator smoothChange(float finalBPM, float changeTime)
    {
        float elapsedTime = 0;
        float startingBPM = heartRate;

        while (elapsedTime < changeTime)
        {
            // Lerps from the rate at the start of the change to finalBPM over changeTime seconds.
            heartRate = Mathf.Lerp(startingBPM, finalBPM, (elapsedTime / changeTime));
            elapsedTime += Time.deltaTime;
            // A ramp that drops below 5 BPM shows the small heart and stops early, and the line
            // after the loop still sets finalBPM.
            if (heartRate < 5)
            {
                heart.sprite = littleHeart;
                heartTransform.sizeDelta = new Vector2(littleHeart.bounds.size.x * 100, littleHeart.bounds.size.y * 100);
                heartRate = 0;
                break;
            }
            yield return null;
        }

        heartRate = finalBPM;

        yield return null;
    }

    public void stopRumble()
    {
        StopAllCoroutines();
        if (Gamepad.current != null)
        {
            Gamepad.current.SetMotorSpeeds(0, 0);
        }
    }
}
