/*
 * Plays a flash timeline at random intervals between minFlashTime and maxFlashTime seconds. Each
 * flash is followed, after a random delay, by the thunder clip at a random pitch.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class LightningFlash : MonoBehaviour
{
    [SerializeField]
    private float minFlashTime;
    [SerializeField]
    private float maxFlashTime;
    [SerializeField]
    private float minThunderDelay;
    [SerializeField]
    private float maxThunderDelay;
    private PlayableDirector director;
    private AudioSource thunder;
    private float timer;
    private float randomTime;


    void Start()
    {
        director = GetComponent<PlayableDirector>();
        thunder = GetComponent<AudioSource>();
        randomTime = Random.Range(minFlashTime, maxFlashTime);
    }

    
    void Update()
    {
        // The timer counts up by frame time; when it reaches the drawn interval, it resets and a
        // new interval is drawn. For example, an interval of 3 fires on the first frame where the
        // sum reaches 3. Pitch is set on the shared source, so a thunder still waiting plays at
        // the latest pitch.
        if(timer >= randomTime)
        {
            director.Play();
            timer = 0;
            randomTime = Random.Range(minFlashTime, maxFlashTime);
            thunder.pitch = Random.Range(0.5f, 1.5f);
            StartCoroutine(ThunderDelay());
        }
        timer += Time.deltaTime;
    }

    // Delays thunder sound effects slightly to give an illusion of the flash being farther away or closer, then plays the SFX
    IEnumerator ThunderDelay()
    {
        yield return new WaitForSeconds(Random.Range(minThunderDelay, maxThunderDelay));
        thunder.PlayOneShot(thunder.clip);
    }
}
