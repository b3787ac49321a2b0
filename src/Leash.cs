/*
 * Runs the walk task when the leash is clicked. With a healthy buddy, it freezes the player and
 * calls the buddy over. A timed sequence then hides behind a fade to black, moves the sun and
 * teleports the player to returnPosition, then fades back and marks Walk done. With a sick buddy,
 * it instead plays a short exchange of speech bubbles and a sound, which also marks Walk done.
 * Either path clears interactable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VikingCrew.Tools.UI;

public class Leash : InteractableObj
{
    public ScreenFader screenFader;
    public CutScene cutScene;
    public Transform returnPosition;
    public GameObject taskList;
    public BuddyController buddy;
    private BuddyHeartBeat heart;

    [SerializeField]
    private string failMessageBefore;
    [SerializeField]
    private string failMessageAfter;
    [SerializeField]
    private string buddyReplacementPattern = "<NAME>";
    [SerializeField]
    private AudioClip failSound;
    [SerializeField]
    private AudioClip leashAudio;
    [SerializeField]
    private AudioClip walkAudio;

    public string buddyFavorite;


    private PlayerController thePlayer;


    private void Start()
    {
        heart = buddy.GetComponentInChildren<BuddyHeartBeat>();

        // Substitutes the buddy name, defaulting to "Buddy", into both fail lines once at start.
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }
        failMessageBefore = failMessageBefore.Replace(buddyReplacementPattern, PersistentInfo.buddyName);
        failMessageAfter = failMessageAfter.Replace(buddyReplacementPattern, PersistentInfo.buddyName);
    }

    private void Update()
    {
        
    }

    public override InteractableObj EntryClick(PlayerController player)
    {
        if(!buddy.Sick())
        {
            heart.changeBPM(120, 10 );
            buddy.checkFavorite(buddyFavorite);
            thePlayer = player;
            player.movementControl.FreezeCharacter(true);
            buddy.Wander(false);
            buddy.WalkToPlayer();
            interactable = false;
            
            StartCoroutine(FadeThroughBlack());
        }
        else
        {
            buddy.WalkToPlayer();
            StartCoroutine(failTask());
        }
        return null;
    }

    /// <summary>
    /// Timeline: the first line appears at once, the buddy's "..." and failSound follow after 2 s,
    /// and the thinking line after 4 s; the Walk task is still counted as done.
    /// </summary>
    IEnumerator failTask()
    {
        interactable = false;
        SpeechBubbleManager.Instance.AddSpeechBubble(GameObject.Find("LeftDialogue").transform, failMessageBefore, SpeechBubbleManager.SpeechbubbleType.NORMAL);
        
        yield return new WaitForSeconds(2);
        buddy.Say("...");
        buddy.Play(failSound);
        yield return new WaitForSeconds(2);
        SpeechBubbleManager.Instance.AddSpeechBubble(GameObject.Find("LeftDialogue").transform, failMessageAfter, SpeechBubbleManager.SpeechbubbleType.THINKING);
        taskList.GetComponent<TaskList>().CheckTask("Walk", true);
        GetComponent<cakeslice.Outline>().enabled = false;
        yield return null;
    }

    // Performs a fade to black, then after a delay performs a cutscene followed by a fade from black to normal. Used to mask lighting changes
    IEnumerator FadeThroughBlack()
    {
        if(leashAudio)
        {
            GetComponent<AudioSource>().PlayOneShot(leashAudio);
        }
        
        GetComponent<cakeslice.Outline>().enabled = false;
        thePlayer.reticle.enabled = false;
        screenFader.FadeToBlack(2f);
        cutScene.enabled = true;

        // At 2 s the screen is fully black, so the sun change and the teleport happen unseen.
        yield return new WaitForSeconds(2);
        if (walkAudio)
        {
            GetComponent<AudioSource>().PlayOneShot(walkAudio);
        }
        
        StartCoroutine(taskList.GetComponent<TaskList>().moveSun(0, 0.1f));
        thePlayer.transform.position = returnPosition.position;
        thePlayer.transform.rotation = returnPosition.rotation;
        
        // The fade back begins at 8 s and control returns to the player then, while the screen
        // keeps clearing for 2 s more.
        yield return new WaitForSeconds(6);

        screenFader.FadeToClear(2f);
        thePlayer.movementControl.FreezeCharacter(false);
        taskList.GetComponent<TaskList>().CheckTask("Walk", true);
        thePlayer.reticle.enabled = true;
        yield return null;
    }

}
