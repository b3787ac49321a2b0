/*
 * A throwable ball the buddy chases. Clicking it parents it to the player's hand, where Update
 * pins it in place. The next click throws it from throwPoint. If the buddy is neither sick nor
 * scared, this raises its heart rate and sends it chasing; otherwise a refusal marks Fetch done.
 * Awake can swap in a child model named by PersistentInfo.toy, and Update returns the ball to
 * spawnPoint whenever it falls to y 0 or below.
 */
using UnityEngine;
using VikingCrew.Tools.UI;
using cakeslice;

public class ToyBall : InteractableObj
{
    [SerializeField]
    private AudioClip bounceSound;
    [SerializeField]
    private AudioClip grabSound;
    [SerializeField]
    private AudioClip noticeSound;
    [SerializeField]
    private AudioClip blehSound;
    [SerializeField]
    private AudioClip favoriteSound;
    [SerializeField]
    private AudioClip chaseSound;
    private Transform playerHand;
    private Transform throwPoint;

    private Rigidbody rb;
    public float throwVelocity = 10f;
    public BuddyController buddy;
    private bool pickedUp = false;
    [SerializeField]
    private Transform container;
    private Transform buddyBody;
    private GameObject altToy;
    private AudioSource audio;
    [SerializeField]
    private GameObject taskList;
    public GameObject spawnPoint;
    public string buddyFavorite;
    private BuddyHeartBeat heart;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        buddyBody = buddy.buddyMesh.transform;
        audio = GetComponent<AudioSource>();
        heart = buddy.GetComponentInChildren<BuddyHeartBeat>();
        Debug.Log(PersistentInfo.toy);
        // When a child matching the saved toy name exists, its mesh collider and outline stand in
        // for this object's renderer, sphere collider and outline; otherwise the default ball
        // stays.
        if(!string.IsNullOrEmpty(PersistentInfo.toy))
        {
            if (altToy = transform.Find(PersistentInfo.toy)?.gameObject)
            {
                GetComponent<MeshRenderer>().enabled = false;
                GetComponent<SphereCollider>().enabled = false;
                if (GetComponent<Outline>().enabled)
                {
                    GetComponent<Outline>().enabled = false;
                    altToy.GetComponent<Outline>().enabled = true;
                }
                
                altToy.GetComponent<MeshCollider>().enabled = true;
                altToy.SetActive(true);
            }
        }
        
    }

    private void Update()
    {
        // Resets position and spin together so a fallen ball does not keep its falling speed after
        // respawning.
        if (transform.position.y <= 0)
        {
            transform.position = spawnPoint.transform.position;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
        if (pickedUp)
        {
            transform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// Returns itself where the other interactables here return null.
    /// </summary>
    public override InteractableObj EntryClick(PlayerController player)
    {
        Debug.Log(player);
        playerHand = player.playerHand;
        throwPoint = player.throwPoint;
        PickUp(playerHand);
        return this;
    }
    public override InteractableObj OnClick()
    {
        rb.useGravity = true;
        ThrowBall();
        if (!buddy.Sick() && !buddy.scared)
        {
            heart.changeBPM(120, 10 );
            if (buddy.checkFavorite(buddyFavorite))
            {
                buddy.Play(favoriteSound);
            }
            else
            {
                buddy.Play(chaseSound);
            }
            buddy.Chase(gameObject);
        }
        else
        {
            buddy.Say("...");
            buddy.Play(blehSound);
            if(taskList)
            {
                taskList.GetComponent<TaskList>().CheckTask("Fetch", true);
            }
            SpeechBubbleManager.Instance.AddSpeechBubble(GameObject.Find("LeftDialogue").transform, "Not interested?", SpeechBubbleManager.SpeechbubbleType.THINKING);
        }
        return null;

    }

    // Throws the ball!
    public void ThrowBall()
    {
        // DropBall zeroes the velocity, so the throw speed must be set after it; with
        // throwVelocity 10 the ball leaves at 10 units per second along the hand's forward.
        transform.position = throwPoint.position;
        DropBall();
        rb.velocity = playerHand.forward * throwVelocity;
    }

    // Drops the ball at current position
    public void DropBall()
    {
        pickedUp = false;
        transform.SetParent(null);
        rb.isKinematic = false;
        rb.useGravity = true;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
    }

    // Picks the ball up and sets it to the desired parent
    public void PickUp(Transform parent)
    {
        pickedUp = true;
        container = parent;
        transform.SetParent(container);
        // Gravity is off and Update keeps localPosition at zero, so the ball rides with the parent
        // without falling.
        rb.isKinematic = false;
        rb.useGravity = false;
        transform.rotation = Quaternion.identity;
        // The notice cue plays only when the parent is the player's hand, but the buddy walks to
        // the player on every pickup.
        if (container == playerHand && !buddy.Sick() && !buddy.scared)
        {

            buddy.Say("!!!");
            buddy.Play(noticeSound);
        }
        if (!buddy.Sick() && !buddy.scared)
        {
            heart.changeBPM(120, 5 );
        }
        
        buddy.WalkToPlayer();
        audio.PlayOneShot(grabSound);
    }

    private void OnCollisionEnter(Collision collision)
    {
        // The bounce sound needs a speed above 1 and no parent, so a held or slowly rolling ball
        // stays quiet.
        if(rb.velocity.magnitude > 1 && transform.parent == null)
        {
            audio.PlayOneShot(bounceSound);
        }
    }

}
