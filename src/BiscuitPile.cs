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
        // Returns the assigned biscuit itself, not a new one, on every click.
        return realBiscuit;
    }
    public void PickUp(Transform parent)
    {
        container = parent;
        transform.SetParent(container);
        // Body stays physics-driven but ignores gravity, so it doesn't fall while attached to the
        // holder.
        rb.isKinematic = false;
        rb.useGravity = false;
    }
}
