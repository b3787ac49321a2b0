/*
 * Lets the player fill a food bowl and then draws every buddy in the level to it. When filling is
 * allowed, a click freezes the player and shows the fill line. It then runs a coroutine that
 * reveals the food bits one by one, unfreezes the player and sends each BuddyController to
 * eatPoint. EmptyBowl hides bits up to eatAmount, then clears interactable and marks the Feed task
 * done. While filling is disabled, a click only shows disabledReason, and the lock lifts once
 * enableTrigger becomes active.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VikingCrew.Tools.UI;
using cakeslice;

public class FoodBowl : InteractableObj
{
    public int eatAmount = 5;
    public List<GameObject> foodBits;
    public Transform eatPoint;

    public bool fillDisabled;
    public string disabledReason;

    public string buddyReplacementPattern = "<NAME>";
    public string fillDialogue;
    public GameObject dialogueSpawner;

    public GameObject enableTrigger;
    public string buddyFavorite;
    [SerializeField]
    string unfinishedDialogue;
    [SerializeField]
    AudioClip fillSound;

    TaskList tasks;
    PlayerController player;

    private void Start()
    {
        tasks = FindObjectOfType<TaskList>();
        // Falls back to "Buddy" when no name was chosen, so the Replace below never gets a null;
        // the name is baked into fillDialogue once, here.
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }
        fillDialogue = fillDialogue.Replace(buddyReplacementPattern, PersistentInfo.buddyName);
    }

    public void Update()
    {
        // Polls each frame; once enableTrigger is active the lock lifts for good, since nothing
        // here sets fillDisabled back to true.
        if (fillDisabled)
        {
            if (enableTrigger.activeSelf)
            {
                fillDisabled = false;
            }
        }
    }

    public override InteractableObj EntryClick(PlayerController player)
    {
        
        if (!fillDisabled)
        {
            if (enableTrigger != null)
            {
                enableTrigger.SetActive(false);
            }
            this.player = player;
            player.movementControl.FreezeCharacter(true);
            StartCoroutine(FillBowl());
            SpeechBubbleManager.Instance.AddSpeechBubble(dialogueSpawner.transform, fillDialogue, SpeechBubbleManager.SpeechbubbleType.NORMAL);
        }
        else
        {
            SpeechBubbleManager.Instance.AddSpeechBubble(dialogueSpawner.transform, disabledReason, SpeechBubbleManager.SpeechbubbleType.THINKING);
        }
       
        return null;
    }

    // Sets which of the food bits in the meshGroup are visible
    IEnumerator ChangeBowlState(bool fill)
    {
        if (foodBits == null)
        {
            throw new System.Exception("Food Bits not set in the food bowl, cannot continue");
        }
        Debug.Log("Bowl state changing");
        int bitsEaten = 0;
        foreach (GameObject foodBit in foodBits)
        {
            foodBit.SetActive(fill);
            bitsEaten++;
            // With eatAmount 5 and 8 bits, the fifth hidden bit ends the loop before its wait and
            // shows unfinishedDialogue. With exactly 5 bits the loop ends without dialogue, and
            // with fewer bits than eatAmount all are hidden and no dialogue appears.
            if(!fill && bitsEaten == eatAmount)
            {
                if(bitsEaten == foodBits.Count)
                {

                    break;
                }
                else
                {
                    SpeechBubbleManager.Instance.AddSpeechBubble(dialogueSpawner.transform, unfinishedDialogue, SpeechBubbleManager.SpeechbubbleType.THINKING);
                }
                break;
            }
            yield return new WaitForSeconds(0.5f);
        }
        if (!fill)
        {
            interactable = false;
            tasks.CheckTask("Feed", true);
        }
    }

    IEnumerator FillBowl()
    {
        GetComponent<AudioSource>().PlayOneShot(fillSound);
        GetComponent<Outline>().enabled = false;
        // Waits for every bit to appear, half a second apart, before freeing the player and
        // calling the buddies.
        yield return StartCoroutine(ChangeBowlState(true));
        player.movementControl.FreezeCharacter(false);
        CallAllBuddies();
    }

    public IEnumerator EmptyBowl()
    {
        yield return StartCoroutine(ChangeBowlState(false));
    }

    // Call all the buddies the level has to a food bowl
    public void CallAllBuddies()
    {
        foreach (BuddyController buddyController in FindObjectsOfType<BuddyController>())
        {
            buddyController.checkFavorite(buddyFavorite);
            buddyController.Wander(false);
            buddyController.movementControl.SetWalk();
            buddyController.RunToFood(gameObject, eatPoint.gameObject);
        }
    }
}
