/*
 * Drives a selectable buddy on a selection screen. A click or a UI call hands it to the
 * BuddySelectorController, or shows a speech bubble when it can't be picked. The first child
 * Outline marks UI selection. While wanderMode is set, it roams the NavMesh through its
 * BuddyMovement: it picks a random point after each random interval and chooses a sit, stand or
 * walk pose from the agent's speed. Start must run before Update, because Update uses the movement
 * and agent references that Start fetches.
 */
using UnityEngine;
using VikingCrew.Tools.UI;
using VikingCrew.Tools;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.AI;
using cakeslice;

public class Buddy : MonoBehaviour, ISelectHandler, IDeselectHandler {

    #region Info
    public string buddyName = "Nameless Buddy";
    public string temperment = "laid-back";
    public string food = "kibble";
    public string activity = "eating";
    #endregion
    public BuddySelectorController bsc;
    public bool buddySelectable = true;
    private Vector3 _initialpos;
    public Vector3 Initialpos
    {
        get { return _initialpos; }
        private set { _initialpos = value; }
    }

    public SkinnedMeshRenderer buddyMesh;
    public MeshRenderer collarMesh;


    [SerializeField]
    private string unselectableText;
    [SerializeField]
    private GameObject dialogueSpawn;

    [SerializeField]
    private AudioSource audio;
    [SerializeField]
    private AudioClip hoverSound;
    [SerializeField]
    private AudioClip selectSound;

    public bool wanderMode = true;
    public float wanderMinTime = 3f;
    public float wanderMaxTime = 10f;
    public float wanderRadius = 10f;
    /// <summary>
    /// Starts above wanderTime, which stays 0 until the first pick, so the first Update chooses a
    /// destination at once.
    /// </summary>
    private float wanderTimer = 5f;
    private float wanderTime;
    private BuddyMovement movementControl;
    NavMeshAgent agent;

    void Start()
    {
        cakeslice.Outline[] outlines = GetComponentsInChildren<cakeslice.Outline>();
        if(outlines.Length > 0) {
            // Only the first Outline found among the children is used; it starts off and is
            // switched by OnSelect and OnDeselect.
            outlines[0].enabled = false;
        }

        movementControl = GetComponent<BuddyMovement>();
        agent = GetComponent<NavMeshAgent>();
    }

    void Awake()
    { 
        // Awake runs before any Start or Update, so this records the placed position before
        // wandering moves the buddy.
        Initialpos = transform.position;
    }

    void OnMouseUp() {
        // Ignores clicks that land on a UI element over the buddy, so pressing a button does not
        // also select it.
        if(buddySelectable && !EventSystem.current.IsPointerOverGameObject()) {
            audio.PlayOneShot(selectSound);
            bsc.SelectBuddy(this);
        }
    }

    // If the dog is a wanderer (at the start of the game)
    public void Update()
    {
        if(wanderMode) {
            wanderTimer += Time.deltaTime;
            // When the interval expires, pending coroutines are stopped, a point within
            // wanderRadius is sampled and walked to, and a new interval between wanderMinTime and
            // wanderMaxTime is drawn.
            if (wanderTimer >= wanderTime) {
                StopAllCoroutines();
                Vector3 newPos = movementControl.RandomNavSphere(transform.position, wanderRadius, -1);
                agent.SetDestination(newPos);
                movementControl.SetWalk();

                wanderTimer = 0;
                wanderTime = Random.Range(wanderMinTime, wanderMaxTime);
            }
            SitStandWalk();
        }
    }

    public void SitStandWalk()
    {
        float velocity = agent.velocity.magnitude;

        if (velocity < 0.1f) {
            // A long current interval means a long pause. With wanderMaxTime 10, an interval of 7
            // sits and one of 4 stands.
            if (wanderTime > wanderMaxTime / 2) {
                movementControl.SetSit();
            }else {
                movementControl.SetStand();
            }
        }else {
            movementControl.SetWalk();
        }
    }

    public void OnSelect(BaseEventData eventData) {
        cakeslice.Outline[] outlines = GetComponentsInChildren<cakeslice.Outline>();
        outlines[0].enabled = true;
    }
    
    
    public void OnDeselect(BaseEventData eventData) {
        cakeslice.Outline[] outlines = GetComponentsInChildren<cakeslice.Outline>();
        outlines[0].enabled = false;
    }


    public void selectBuddy() {
        if(buddySelectable) {
            Debug.Log("SelectBuddy");
            audio.PlayOneShot(selectSound);
            bsc.SelectBuddy(this);
        }else {
            // A buddy that can't be selected answers with unselectableText, anchored at
            // dialogueSpawn.
            SpeechBubbleManager.Instance.AddSpeechBubble(dialogueSpawn.transform, unselectableText);
        }
    }

    public override string ToString()
    {
        return buddyName;
    }

    public Material GetBuddySkinTone() {
        return buddyMesh.material;
    }

    public Material GetBuddyCollarColor() {
        return collarMesh.material;
    }
}
