/*
 * Runs the in-game buddy. Start applies the saved colors and the starting state. Update coughs
 * when sick, wanders, drifts back to wandering when bored, and watches the scared dog's
 * conditions. Tasks run as chains of coroutines on this component, each step starting the next
 * (chase, return, drop, sit; run to bowl, eat, walk, sit; walk, sit). Most task starts cancel the
 * running chain with StopAllCoroutines first. The stopped, scared, lyingDown and wanderMode flags
 * are shared between Update and these chains and decide which of them moves the dog. Poses and
 * steering go through BuddyMovement, heart rate through BuddyHeartBeat, and finished tasks are
 * reported to TaskList by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using VikingCrew.Tools.UI;

public class BuddyController : MonoBehaviour
{
    public BuddyMovement movementControl;
    public BuddyGuide guide;
    public NavMeshAgent agent;

    public GameObject player;
    public GameObject inFrontOfPlayer;
    public GameObject buddyMouth;

    /// <summary>
    /// The moving body; the chains measure every distance from this object, not from the
    /// controller's own transform.
    /// </summary>
    private GameObject buddy;
    public GameObject buddyMesh;
    public GameObject collarMesh;
    
    [SerializeField]
    private AudioClip coughSound;
    [SerializeField]
    private AudioClip excitedSound;
    [SerializeField]
    private AudioClip chaseSound;
    [SerializeField]
    private AudioClip returnSound;
    [SerializeField]
    private AudioClip sadSound;
    [SerializeField]
    private AudioClip eatSound;
    [SerializeField]
    private AudioClip dropSound;
    [SerializeField]
    private AudioClip treatSound;
    [SerializeField]
    private AudioClip petSound;
    [SerializeField]
    private AudioClip favoriteSound;

    public float walkSpeed;

    [SerializeField]
    private float minCoughTime = 10f;
    [SerializeField] 
    private float maxCoughTime = 40f;

    public float wanderRadius;
    public float wanderMaxTime;
    public float wanderMinTime;
    public float attentionSpan;
    private bool wanderMode;
    private float wanderTimer;
    private float wanderTime;
    /// <summary>
    /// Grows only while the dog is neither wandering, stopped nor lying down. Reaching
    /// attentionSpan sends it back to wandering. Chase, RunToFood and Go reset it.
    /// </summary>
    private float boredomTimer;

    public GameObject taskList;

    public bool stopped;
    public bool scared;
    [SerializeField]
    private bool sick;
    [SerializeField]
    private bool lyingDown;
    [SerializeField]
    private bool old;

    private float coughTimer;
    private float coughTime;
    

    public GameObject treat;

    [SerializeField]
    private bool runToPlayerAtStart;
    [SerializeField]
    private string coughMessage = "*cough*";
    [SerializeField]
    private string eatMessage;
    public string favoriteMessage = "<3";

    private BuddyHeartBeat heart;

    private AudioSource buddyAudio;

    private void Start()
    {
        buddy = movementControl.gameObject;

        heart = GetComponentInChildren<BuddyHeartBeat>();

        // Saved materials are applied only when both are set, so a half-saved choice leaves the
        // scene's materials in place.
        if (PersistentInfo.buddyColor != null && PersistentInfo.buddyCollarColor != null)
        {
            buddyMesh.GetComponent<Renderer>().material = PersistentInfo.buddyColor;
            collarMesh.GetComponent<Renderer>().material = PersistentInfo.buddyCollarColor;
        }

        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }

        // A body material whose name contains "Yellow" widens the body by 0.1 on its local x
        // scale.
        if (buddyMesh.GetComponent<Renderer>().material.name.Contains("Yellow"))
        {
            Debug.Log("Thicc");
            movementControl.gameObject.transform.localScale += new Vector3(0.1f, 0, 0);
        }

        if (lyingDown)
        {
            movementControl.SetLying();
        } else {
            if (!stopped)
            {
                wanderTimer = wanderTime;
                // Wander also zeroes wanderTimer. With wanderTime still 0, the first wandering
                // Update picks a destination at once.
                Wander(true);
            }

            coughTimer = 0;
            coughTime = Random.Range(minCoughTime, maxCoughTime);

            if (scared)
            {
                movementControl.SetScared();
            }
        }

        if (old)
        {
            Renderer mesh = buddyMesh.GetComponent<Renderer>();
            Color.RGBToHSV(mesh.material.color, out float hue, out float sat, out float val);
            // Keeps hue and value and cuts saturation to 60%, so a saturation of 0.5 becomes 0.3.
            mesh.material.color = Color.HSVToRGB(hue, 0.6f * sat, val);
        }

        if (scared)
        {
            heart.changeBPM(140f);
        }

        if (runToPlayerAtStart)
        {
            WalkToPlayer();
            heart.changeBPM(120f, 5f);
        }
        buddyAudio = movementControl.GetComponent<AudioSource>();
    }


    public void Update()
    {
        if (sick)
        {
            coughTimer += Time.deltaTime;
            // With the defaults, each cough comes 10 to 40 seconds after the last and raises the
            // heart to 120 BPM for 2 seconds.
            if (coughTimer >= coughTime)
            {
                heart.changeBPM(120f, 2f);
                Say(coughMessage);
                // The pitch stays on the shared AudioSource, so clips played later through Play
                // also use it.
                buddyAudio.pitch = Random.Range(1f, 1.5f);
                Play(coughSound);
                coughTimer = 0;
                coughTime = Random.Range(minCoughTime, maxCoughTime);
            }
        }

        if (!stopped && !lyingDown)
        {
            // If the dog is a wanderer (at the start of the game)
            if (wanderMode)
            {
                boredomTimer = 0;

                wanderTimer += Time.deltaTime;
                // On each expiry, running chains are cancelled, a point within wanderRadius is
                // sampled and walked to, and a new interval is drawn.
                if (wanderTimer >= wanderTime)
                {
                    StopAllCoroutines();
                    Vector3 newPos = RandomNavSphere(transform.position, wanderRadius, -1);
                    agent.SetDestination(newPos);
                    movementControl.SetWalk();

                    wanderTimer = 0;
                    wanderTime = Random.Range(wanderMinTime, wanderMaxTime);
                }
                SitStandWalk();
            }
            // Dog is no longer wandering and is not currently completing a task
            else
            {
                boredomTimer += Time.deltaTime;
                // Sitting or a finished chain doesn't reset this timer, so after attentionSpan
                // seconds the dog cancels what it is doing and wanders again.
                if (boredomTimer >= attentionSpan)
                {
                    StopAllCoroutines();
                    Wander(true);
                }
            }

        } else if (scared)
        {
            // Reached only when the dog is stopped or lying down. An active treat lets it recover
            // once Lights, TV and Curtains are all checked; with no active treat it holds the
            // scared pose every frame.
            if (treat != null && treat.activeSelf)
            {
                if (taskList.GetComponent<TaskList>().GetTaskStatus("Lights") && taskList.GetComponent<TaskList>().GetTaskStatus("TV") && taskList.GetComponent<TaskList>().GetTaskStatus("Curtains"))
                {
                    scared = false;
                    stopped = false;
                    WalkToPlayer();
                }
            } else
            {
                movementControl.SetScared();
            }
        }
    }

    public void SitStandWalk()
    {
        float velocity = agent.velocity.magnitude;

        if (velocity < 0.1f)
        {
            // The pause length decides the pose. With wanderMaxTime 10, an idle dog whose current
            // interval is above 5 seconds sits; otherwise it stands.
            if (wanderTime > wanderMaxTime / 2)
            {
                movementControl.SetSit();
            }
            else
            {
                movementControl.SetStand();
            }
        }
        else
        {
            movementControl.SetWalk();
        }
    }

    public Vector3 RandomNavSphere(Vector3 origin, float maxDist, int layermask)
    {
        // Picks a radius from 1 to maxDist and a random point inside a sphere of that radius
        // around origin. It then snaps that point to the nearest NavMesh position no farther than
        // the same radius. A layermask of -1 accepts every area.
        float randomDist = Random.Range(1, maxDist);
        NavMeshHit navHit;
        NavMesh.SamplePosition((Random.insideUnitSphere * randomDist) + origin, out navHit, randomDist, layermask);

        return navHit.position;
    }

    public void Wander(bool wander)
    {
        wanderTimer = 0;
        // Only changes the mode; the next Update does the moving.
        wanderMode = wander;
    }

    public void Chase(GameObject ball)
    {
        StopAllCoroutines();
        // Cancels the running chain and leaves wandering, so Update counts boredom instead of
        // picking new points.
        wanderMode = false;
        boredomTimer = 0;
        StartCoroutine(ChaseBall(ball));
    }

    public void RunToFood(GameObject bowl, GameObject eatPoint)
    {
        StopAllCoroutines();
        boredomTimer = 0;
        // Unlike Chase, this leaves wanderMode alone; Follow clears it on the first step toward
        // the bowl.
        StartCoroutine(RunToBowl(bowl, eatPoint));
    }

    private void Follow(GameObject target, float speed)
    {
        wanderMode = false;
        // While stopped, the agent keeps its last destination. The calling loop keeps running and
        // resumes steering once stopped is cleared.
        if (!stopped)
        {
            movementControl.Follow(target, speed);
        }
    }

    IEnumerator ChaseBall(GameObject target) {

        movementControl.SetWalk();
        // Uses full 3D distance, so the ball's height counts, unlike the 2D checks in the walking
        // steps.
        while (Vector3.Distance(buddy.transform.position, target.transform.position) > 0.4f) {
            Follow(target, walkSpeed);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForFixedUpdate();
        StartCoroutine(ReturnBall(target));
    }

    IEnumerator ReturnBall(GameObject ball)
    {
        Play(returnSound);
        // A sick dog reaches the ball but doesn't carry it back. The Fetch task is still checked,
        // and the chain ends here.
        if (!sick)
        {
            ball.GetComponent<ToyBall>().PickUp(buddyMouth.transform);
            yield return new WaitForFixedUpdate();
            StartCoroutine(Walk(inFrontOfPlayer, DropBall(ball)));
        } else
        {
            taskList.GetComponent<TaskList>().CheckTask("Fetch", true);
            Say("blehhhh") ;
        }
    }

    IEnumerator DropBall(GameObject ball)
    {
        Play(dropSound);
        ball.GetComponent<ToyBall>().DropBall();
        taskList.GetComponent<TaskList>().CheckTask("Fetch", true);
        yield return new WaitForFixedUpdate();
        StartCoroutine(Sit(player));
    }

    IEnumerator RunToBowl(GameObject bowl, GameObject eatPoint)
    {
        Play(excitedSound);
        heart.changeBPM(120f, 5f);
        while (Distance2D(buddy.transform.position, eatPoint.transform.position) > 0.3f)
        {
            Follow(eatPoint, walkSpeed);
            yield return new WaitForFixedUpdate();
        }
        StartCoroutine(EatFromBowl(bowl));
    }

    IEnumerator EatFromBowl(GameObject bowl)
    {
        Play(eatSound);
        Debug.Log("EatFromBowl");
        movementControl.SetSit();
        buddy.transform.LookAt(bowl.transform);
        // Waits until the bowl's EmptyBowl coroutine finishes before the message, the Feed check
        // and the walk back.
        yield return StartCoroutine(bowl.GetComponent<FoodBowl>().EmptyBowl());
        // An empty eatMessage shows no bubble.
        if (eatMessage != "")
        {
            Say(eatMessage);
        }
        if (taskList)
        {
            taskList.GetComponent<TaskList>().CheckTask("Feed", true);
        }

        StartCoroutine(Walk(inFrontOfPlayer, Sit(player)));
    }

    public void WalkToPlayer()
    {
        StartCoroutine(Walk(inFrontOfPlayer, Sit(player)));
    }

    public void WalkToTarget(GameObject target)
    {
        StopAllCoroutines();
        movementControl.SetWalk();
        StartCoroutine(Walk(target, Sit(target)));
    }

    IEnumerator Walk(GameObject target, IEnumerator nextAction)
    {
        // If the dog is already stopped, nextAction never starts and the chain ends.
        if (!stopped)
        {
            movementControl.SetWalk();
            while (Distance2D(buddy.transform.position, target.transform.position) > 0.4f)
            {
                // Stopping mid-walk leaves the loop early but still starts nextAction.
                if (stopped)
                {
                    break;
                }
                Follow(target, walkSpeed);
                yield return new WaitForFixedUpdate();
            }
            yield return new WaitForFixedUpdate();
            StartCoroutine(nextAction);
        }
    }

    public void Stop()
    {
        stopped = true;
    }

    public void Go()
    {
        stopped = false;
        // Zeroing the boredom timer keeps a long pause from sending the dog straight back to
        // wandering.
        boredomTimer = 0;
    }

    IEnumerator EatTreat(GameObject target, IEnumerator nextAction)
    {
        Play(treatSound);
        // The bubble appears after one second and is anchored to a scene object found by the name
        // "LeftDialogue".
        SpeechBubbleManager.Instance.AddDelayedSpeechBubble(1.0f, GameObject.Find("LeftDialogue").transform, eatMessage);
        heart.changeBPM();
        stopped = true;
        // This coroutine runs on this component, so a StopAllCoroutines here also cancels it.
        StartCoroutine(player.GetComponent<PlayerController>().eatTreat());

        // stopped holds the dog for these 3 seconds, so Update neither wanders nor counts boredom
        // in the meantime.
        yield return new WaitForSeconds(3);
        stopped = false;
        StartCoroutine(Sit(target));
        taskList.GetComponent<TaskList>().CheckTask("Treat", true);
        taskList.GetComponent<TaskList>().EnableSecondary();
    }

    /// <summary>
    /// Stays seated while the target is within 4 units and no Stop holds the dog. Once it moves
    /// away, the dog walks back in front of the player unless it is wandering.
    /// </summary>
    IEnumerator Sit(GameObject target) {
        Debug.Log("Sit");
        movementControl.SetSit();
        while (Distance2D(buddy.transform.position, target.transform.position) < 4.0f && !stopped)
        {
            movementControl.RotateTowardTarget(target);

            if (treat != null && treat.activeSelf)
            {
                // The treat chain takes over from this one and sits again when the treat is eaten.
                StartCoroutine(EatTreat(target, Sit(target)));
                yield break;
            }
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForFixedUpdate();
        if (!wanderMode)
        {
            // The new Sit keeps the original target, so walking and sitting alternate until the
            // dog wanders again or the chain is cancelled.
            StartCoroutine(Walk(inFrontOfPlayer, Sit(target)));
        }
    }

    public IEnumerator SitAndLook(GameObject target)
    {
        // Runs Sit as its own coroutine, so this one ends a frame later while the sitting
        // continues.
        StartCoroutine(Sit(target));
        buddy.transform.LookAt(target.transform);
        yield return null;
    }

    public IEnumerator Pet()
    {
        Play(petSound);
        // BuddyMovement.EntryClick starts this on its own component, so StopAllCoroutines on this
        // controller doesn't end it. The walk it starts at the end runs here instead.
        if (!scared) {
            heart.changeBPM(100f, 5f);
            Stop();
            if (taskList) {
                taskList.GetComponent<TaskList>().CheckTask("Pet", true);
            }
            yield return new WaitForSeconds(3f);
            Go();
            // After the 3-second pause the dog leaves wandering and goes to the player. The Follow
            // steps restore walkSpeed on the agent that EntryClick set to 0.
            Wander(false);
            WalkToPlayer();
        }
        else {
            // A scared dog plays both the pet sound and this one, and neither stops nor checks the
            // Pet task.
            Play(sadSound);
        } 
    }

    public bool checkFavorite(string other)
    {
        // Exact, case-sensitive match against the saved favourite activity.
        if (other == PersistentInfo.favoriteActivity) {
            Play(favoriteSound);
            Say(favoriteMessage);
            return true;
        }
        return false;
    }

    private float Distance2D(Vector3 a, Vector3 b)
    {
        // Ignores height by giving a the y of b, so a (1, 5, 1) and b (4, 0, 5) are 5 apart.
        return Vector3.Distance(new Vector3(a.x, b.y, a.z), b);
    }

    public bool Sick()
    {
        return sick;
    }

    public void Say(string text)
    {
        SpeechBubbleManager.Instance.AddSpeechBubbleNoBlip(buddyMesh.transform, text);
    }

    public void Play(AudioClip audio)
    {
        // Every clip plays at half volume through the body's AudioSource, overlapping any clip
        // already playing.
        buddyAudio.PlayOneShot(audio, 0.5f);
    }

    
}
