/*
 * Handles the buddy body's poses, clicks and NavMesh steering for BuddyController. Each Set method
 * clears every animator flag and then sets one. Follow points the agent at a target with a given
 * speed. A click from the player rears the dog up or shows a scared face, then freezes the agent
 * and starts the controller's Pet coroutine on this component. OnEnable must run first, since it
 * fetches the agent and the parent controller.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using VikingCrew.Tools;
using VikingCrew.Tools.UI;

public class BuddyMovement : InteractableObj
{
    public Animator buddyAnimator;
    private NavMeshAgent agent;
    private BuddyController buddyController;
    public GameObject buddyTarget;

    [SerializeField] private string clickMessage = "^_^";

    public void OnEnable()
    {
        agent = GetComponent<NavMeshAgent>();
        buddyController = GetComponentInParent<BuddyController>();

        if (buddyAnimator == null)
        {
            // Falls back to an Animator on this object when none is set in the inspector.
            buddyAnimator = GetComponent<Animator>();
        }
    }

    public Vector3 RandomNavSphere(Vector3 origin, float maxDist, int layermask)
    {
        float randomDist = Random.Range(1, maxDist);
        NavMeshHit navHit;
        NavMesh.SamplePosition((Random.insideUnitSphere * randomDist) + origin, out navHit, randomDist, layermask);

        return navHit.position;
    }

    public override InteractableObj EntryClick(PlayerController player) {
        if (!transform.parent.GetComponent<BuddyController>().scared)
        {
            ResetAnimationState();
            buddyAnimator.SetTrigger("rearUp");
            buddyController.Say(clickMessage);
        }
        else
        {
            buddyController.Say(">_<");
        }

        SayRandomPhrase sayRandomPhrases = GetComponent<SayRandomPhrase>();
        // A random phrase plays only if that component is present, enabled and not set to
        // hoverable.
        if (sayRandomPhrases && !sayRandomPhrases.isHoverable() && sayRandomPhrases.enabled) {
            sayRandomPhrases.PlayRandom();
        }

        // The agent stays at speed 0 until the next Follow call sets a speed again.
        agent.speed = 0;
        StartCoroutine(transform.parent.GetComponent<BuddyController>().Pet());
        return null;
    }

    public void SetSit()
    {
        ResetAnimationState();
        buddyAnimator.SetBool("sit", true);
    }

    public void SetStand()
    {
        ResetAnimationState();
        buddyAnimator.SetBool("stand", true);
    }

    public void SetWalk()
    {
        ResetAnimationState();
        buddyAnimator.SetBool("walk", true);
    }

    public void SetScared()
    {
        ResetAnimationState();
        buddyAnimator.SetBool("scared", true);
    }

    public void SetLying()
    {
        ResetAnimationState();
        buddyAnimator.SetBool("lying", true);
    }

    public void Follow(GameObject target, float movespeed)
    {
        // Speed and destination are both set on every call, so the last caller's speed wins.
        NavMeshAgent agent = GetComponent<NavMeshAgent>();
        agent.speed = movespeed;
        agent.destination = target.transform.position;
    }

    private float Distance2D(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(new Vector3(a.x, b.y, a.z), b);
    }

    /// <summary>
    /// Clears every state flag before one is set so only one pose is active.
    /// </summary>
    private void ResetAnimationState()
    {
        buddyAnimator.SetBool("walk", false);
        buddyAnimator.SetBool("sit", false);
        buddyAnimator.SetBool("rearUp", false);
        buddyAnimator.SetBool("stand", false);
        buddyAnimator.SetBool("scared", false);
        buddyAnimator.SetBool("lying", false);
    }

    //Rotates towards the target object
    //Used when LookAt cannot be reliably used
    public void RotateTowardTarget(GameObject followTarget)
    {
        var targetPosition = new Vector3(followTarget.transform.position.x, transform.position.y, followTarget.transform.position.z);

        // A zero direction gives no valid look rotation, so the dog keeps its heading when the
        // target is straight above or below it.
        if (targetPosition - transform.position != Vector3.zero)
        {
            var rotation = Quaternion.LookRotation(targetPosition - transform.position);
            // Turns at most 300 degrees per second, which at 60 frames per second is 5 degrees per
            // frame.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, 300 * Time.deltaTime);
        }
    }
}
