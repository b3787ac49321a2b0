using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class FootSteps : MonoBehaviour
{
    [SerializeField]
    private AudioClip[] stepSounds;
    private CharacterController charController;
    private NavMeshAgent navAgent;

    private float stepTime;
    private AudioSource audio;
    [SerializeField]
    private float speedMultiplier = 1;
    [SerializeField]
    bool walking = true;
    [SerializeField]
    float pitchHigh = 1.2f;
    [SerializeField]
    float pitchLow = 0.8f;

    // Start is called before the first frame update
    void Start()
    {
        if (GetComponent<CharacterController>())
        {
            charController = GetComponent<CharacterController>();
        }
        if (GetComponent<NavMeshAgent>())
        {
            navAgent = GetComponent<NavMeshAgent>();
        }
        audio = GetComponent<AudioSource>();
        StartCoroutine(PlayFootsteps());
    }

// Update is called once per frame
void Update()
{
        
}

/// <summary>
/// Clearing walking ends this loop for good. Start runs only once, so setting walking again does
/// not restart it.
/// </summary>
private IEnumerator PlayFootsteps()
    {
        while (walking)
        {
            // Speeds of 1 or below play nothing, which also keeps the division below from ever
            // using zero.
            if (GroundCheck() && GetSpeed() > 1)
            {
                PlayRandomStep();
                // The step interval shrinks as speed rises. With speedMultiplier 1 at speed 4, a
                // step plays every 0.25 s.
                yield return new WaitForSeconds(speedMultiplier / GetSpeed());
            }
            
            yield return null;
        }
        yield return null;
    }

    // Checks whether or not the character is touching the ground
    bool GroundCheck()
    {
        // Without a CharacterController, as with a NavMeshAgent, the character always counts as
        // grounded.
        if (!charController || charController.isGrounded)
        {
            return true;
        }
        return false;
    }

    // Plays a random step sound from the stepSounds array
    void PlayRandomStep()
    {
        audio.pitch = Random.Range(pitchLow, pitchHigh);
        // Integer Random.Range excludes the upper bound, so every index is valid. An empty
        // stepSounds array throws here.
        audio.PlayOneShot(stepSounds[Random.Range(0, stepSounds.Length)]);
    }

    // Gets a speed vector for the character depending on what type characterController they have (NavMesh or CharacterController)
    private float GetSpeed()
    {
        // When both components exist, the CharacterController's speed wins over the
        // NavMeshAgent's.
        if (charController)
        {
            return charController.velocity.magnitude;
        }
        if (navAgent)
        {
            return navAgent.velocity.magnitude;
        }
        return 0;
    }
}
