using UnityEngine;
using cakeslice;
/// <summary>
/// An item that, when clicked, jumps above a PickerTarget and tells the target it was placed.
/// </summary>
public class PickerItem : InteractableObj
{
    public Transform targetPosition;
    public string itemName;
    public float spawnHeight = 1.0f;
    public string buddyReplacementPattern = "<NAME>";
    public string dialogue;

    public GameObject dialogueSpawner;

    [SerializeField]private bool storeMode;
    [SerializeField]private AudioClip bounceSound;
    [SerializeField]private AudioClip pickupSound;

    private Transform startingPosition;
    private Rigidbody rb;
    private AudioSource audio;
    
    // Start is called before the first frame update
    void Start()
    {
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }
        // substitute in any custom names as they become available.
        

        dialogue = dialogue.Replace(buddyReplacementPattern, PersistentInfo.buddyName);

        // This keeps the Transform reference, not a copy, so it follows the item as it moves.
        startingPosition = this.transform;
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override InteractableObj EntryClick(PlayerController player)
    {
        moveItem();
        return null;
    }

    public void moveItem()
    {
        audio.PlayOneShot(pickupSound);
        // The item is put half of spawnHeight above the target, for example 0.5 units up with the
        // default 1.0.
        transform.position = new Vector3(targetPosition.position.x, targetPosition.position.y + (spawnHeight / 2), targetPosition.position.z);
        if (storeMode) {
            GetComponent<Outline>().enabled = false;
            GetComponent<RotateCustom>().enabled = false;
            // In store mode the first move adds a Rigidbody; a later move keeps the one it has.
            if (!rb)
            {
                rb = gameObject.AddComponent<Rigidbody>();
            }
        }
        // itemName is what the target compares against the buddy's favourite food or temperament.
        targetPosition.GetComponent<PickerTarget>().itemPlaced(this.gameObject,itemName);
    }
    void OnCollisionEnter(Collision collision)
    {
        // rb is only set after a store-mode move; an item hit before that stays quiet.
        if (storeMode && rb) {
            if (rb.velocity.magnitude > .1f)
            {
                Debug.Log("Squeak!");
                audio.PlayOneShot(bounceSound);
            }
        }
    }
}
