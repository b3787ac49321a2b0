using UnityEngine;

public class BiscuitPile : InteractableObj
{
    private Transform playerHand;
    public BuddyController buddy;
    public GameObject spawnPoint;
    private Rigidbody rb;
    private bool pickedUp;
    [SerializeField]
    private Transform container;
    public float throwVelocity = 10.0f;
    public InteractableObj realBiscuit;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }
    public override InteractableObj EntryClick(PlayerController player)
    {
        // Every click hands out a new biscuit, made from realBiscuit at the spawn point.
        return Instantiate(realBiscuit, spawnPoint.transform.position, spawnPoint.transform.rotation);
    }
    public void PickUp(Transform parent)
    {
        container = parent;
        transform.SetParent(container);
        // The body is kinematic and ignores gravity, so it stays with the holder while attached.
        rb.isKinematic = true;
        rb.useGravity = false;
    }
}
