/*
 * Seats the player on the couch. A click freezes and places the player, sends the buddy to its sit
 * spot and queues a line of dialogue, then after a pause fades the screen to black with the fader
 * flagged for the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Couch : InteractableObj
{
    public ScreenFader screenFader;
    public Transform sitPosition;
    public GameObject buddySitPosition;
    public BuddyController buddy;

    [SerializeField]
    private string dialogue;

    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Couch start");
        buddy.WalkToTarget(buddySitPosition);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override InteractableObj EntryClick(PlayerController player)
    {
        // Hides the highlight outline while the player is seated.
        GetComponent<cakeslice.Outline>().enabled = false;
        player.movementControl.FreezeCharacter(true);
        player.reticle.enabled = false;
        player.transform.position = sitPosition.position;
        player.transform.rotation = sitPosition.rotation;
        buddy.Wander(false);
        buddy.WalkToTarget(buddySitPosition);
        VikingCrew.Tools.UI.SpeechBubbleManager.Instance.AddDelayedSpeechBubble(1, GameObject.Find("LeftDialogue").transform, dialogue);
        StartCoroutine(FadeToBlack());
        return null;
    }

    private IEnumerator FadeToBlack() {
        Debug.Log("Fade to Black");
        // Gives the line queued with a one-second delay time to show before the two-second fade
        // begins.
        yield return new WaitForSeconds(4f);
        screenFader.nextSceneOnFade = true;
        screenFader.FadeToBlack(2f);
        yield return null;
    }
}
