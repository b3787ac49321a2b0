/*
 * Reacts to an item dropped on this target, in a way chosen by mode. In "food" mode the buddy
 * walks to the stand point and waits until it is horizontally close to the item. If the item name
 * matches the favourite food, the buddy eats it and the counter goes up; otherwise it rejects the
 * item and knocks it away. In "toy" mode a match with the stored temperament string puts the toy
 * in the buddy's mouth, records it and fades to the next scene; otherwise the buddy knocks the toy
 * away and sits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using cakeslice;
using UnityEngine.UI;
using VikingCrew.Tools.UI;
public class PickerTarget : MonoBehaviour
{
    public BuddyController buddy;
    [SerializeField]private Counter counterItem;
    public GameObject standPoint;
    [SerializeField]private GameObject dialogueSpawn;
    public string mode = "food";
    [SerializeField]private string dislikeDialogue;
    [SerializeField]private SpeechBubbleManager.SpeechbubbleType dislikeType;
    [SerializeField]private AudioClip dislikeSound;
    [SerializeField] private string likeDialogue;
    [SerializeField]private SpeechBubbleManager.SpeechbubbleType likeType;
    [SerializeField]private AudioClip likeSound;
    [SerializeField]private AudioClip chewSound;
    /// <summary>
    /// These flags make each food-mode like or dislike bubble appear once per target. The toy-mode
    /// like bubble does not check them.
    /// </summary>
    private bool saidDislike = false;
    private bool saidLike = false;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void itemPlaced(GameObject item, string itemName)
    {
        // Each call starts its own coroutine, so items placed in quick succession are handled at
        // the same time.
        StartCoroutine(lookAt(item,itemName));
    }

    IEnumerator lookAt(GameObject item, string itemName)
    {
        // Any mode other than "food" or "toy" does nothing except the final yield.
        switch (mode)
        {
            case "food":
                buddy.WalkToTarget(standPoint);
                Debug.Log("Distance: " + Distance2D(buddy.movementControl.transform.position, item.transform.position));
                // Checked once per physics step. The loop has no other exit, so the reaction waits
                // for as long as the buddy stays more than 0.7 units away horizontally.
                while (Distance2D(buddy.movementControl.transform.position, item.transform.position) > 0.7f)
                {
                    Debug.Log("Distance: " + Distance2D(buddy.movementControl.transform.position, item.transform.position));
                    yield return new WaitForFixedUpdate();
                    
                }
                // The buddy faces the target both before and after the 2-second pause.
                buddy.movementControl.transform.LookAt(transform);
                yield return new WaitForSeconds(2);
                buddy.movementControl.transform.LookAt(transform);
                if (itemName == PersistentInfo.favoriteFood)
                {
                    buddy.GetComponentInChildren<BuddyHeartBeat>().changeBPM(120, 10);
                    buddy.Say("<3<3<3");
                    buddy.movementControl.buddyAnimator.Play("LookAtFloor");
                    if (!saidLike) {
                        SpeechBubbleManager.Instance.AddDelayedSpeechBubble(1, dialogueSpawn.transform, likeDialogue, likeType);
                        saidLike = true;
                    }
                    buddy.Play(chewSound);
                    yield return new WaitForSeconds(1f);
                    // The item is hidden one second after the chew sound, and only liked food
                    // counts toward the counter.
                    item.SetActive(false);
                    counterItem.countUp();
                    buddy.Play(likeSound);
                }
                else
                {
                    buddy.Say(">_<");
                    buddy.Play(dislikeSound);
                    buddy.movementControl.buddyAnimator.Play("RearUp");
                    // The force is (500, 500, 0), pushing up and along +X. The item must have a
                    // Rigidbody here, or GetComponent returns null and the call throws.
                    item.GetComponent<Rigidbody>().AddForce(new Vector3(1, 1, 0) * 500);
                    if (!saidDislike)
                    {
                        SpeechBubbleManager.Instance.AddDelayedSpeechBubble(1, dialogueSpawn.transform, dislikeDialogue, dislikeType);
                        saidDislike = true;
                    }
                }
                break;
            case "toy":
                Vector3 startingScale = item.transform.localScale;
                // Halves the item's scale, for example (1,1,1) becomes (0.5,0.5,0.5). Neither
                // branch restores it.
                item.transform.localScale = startingScale/2;
                yield return new WaitForSeconds(1);
                buddy.movementControl.buddyAnimator.Play("LookAtFloor");
                
                yield return new WaitForSeconds(2);

                // A toy counts as liked when its itemName equals the stored temperament string.
                if (itemName == PersistentInfo.temperament)
                {
                    buddy.GetComponentInChildren<BuddyHeartBeat>().changeBPM(120);
                    // The Rigidbody is removed before the toy is parented, so physics no longer
                    // moves it away from the mouth.
                    Destroy(item.GetComponent<Rigidbody>());
                    item.transform.position = buddy.buddyMouth.transform.position;
                    item.transform.SetParent(buddy.buddyMouth.transform);
                    buddy.movementControl.buddyAnimator.SetBool("play", true);
                    // Stores the GameObject's name, not itemName.
                    PersistentInfo.toy = item.name;
                    buddy.Play(likeSound);
                    SpeechBubbleManager.Instance.AddDelayedSpeechBubble(1, dialogueSpawn.transform, likeDialogue, likeType);
                    yield return new WaitForSeconds(3);
                    // Uses the first ScreenFader found and sets its flag before fading, as the
                    // phone does.
                    FindObjectOfType<ScreenFader>().nextSceneOnFade = true;
                    FindObjectOfType<ScreenFader>().FadeToBlack();
                }
                else
                {
                    buddy.movementControl.buddyAnimator.Play("RearUp");
                    buddy.Play(dislikeSound);
                    // A gentler push than the 500 used in food mode.
                    item.GetComponent<Rigidbody>().AddForce(new Vector3(1, 1, 0) * 200);
                    buddy.movementControl.SetSit();
                }
                break;
        }
        yield return null;
    }

    private float Distance2D(Vector3 a, Vector3 b)
    {
        // Uses b's height for a, so only the horizontal gap counts. For example, a=(0,5,0) and
        // b=(3,0,4) give 5.
        return Vector3.Distance(new Vector3(a.x, b.y, a.z), b);
    }
}
