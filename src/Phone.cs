/*
 * Runs a scripted phone conversation when the player interacts with this object. Start puts the
 * buddy's name into both line arrays, using "Buddy" if no name is set, and shows the opening
 * thought bubble. A click freezes the player and starts the Dialogue coroutine, which alternates
 * left and right lines two seconds apart. It then starts a fade to black with the fader flagged to
 * move on to the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VikingCrew.Tools.UI;

public class Phone: InteractableObj
{
    public ScreenFader screenFader;
    public GameObject taskList;

    [SerializeField]private GameObject leftDialogue;
    [SerializeField]private GameObject rightDialogue;

    [SerializeField]private string buddyReplacementPattern = "<NAME>";
    [SerializeField]private string[] leftStrings;
    [SerializeField]private string[] rightStrings;
    [SerializeField]private string startDialogue;
    void Start()
    {
        // The fallback is written into the shared static, so other scripts that read the name
        // later also see "Buddy".
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }
        // substitute in any custom names as they become available.
        for (int i = 0;i< leftStrings.Length;i++)
        {
            // The arrays are changed in place, so every occurrence of the pattern in each line is
            // replaced only once, at Start.
            leftStrings[i] = leftStrings[i].Replace(buddyReplacementPattern, PersistentInfo.buddyName);
        }
        for (int i = 0; i < rightStrings.Length; i++)
        {
            rightStrings[i] = rightStrings[i].Replace(buddyReplacementPattern, PersistentInfo.buddyName);
        }
        SpeechBubbleManager.Instance.AddSpeechBubble(leftDialogue.transform, startDialogue, SpeechBubbleManager.SpeechbubbleType.THINKING);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override InteractableObj EntryClick(PlayerController player)
    {
        player.FreezeCharacter(true);
        StartCoroutine(Dialogue());
        return null;
    }

    IEnumerator Dialogue()
    {
        // Lines alternate by index, left then right. For example, 3 left and 1 right lines play as
        // L0, R0, L1, L2. An empty string skips its bubble but still takes its 2-second pause.
        for (int i = 0; i < Mathf.Max(leftStrings.Length,rightStrings.Length); i++) {
            if (i < leftStrings.Length) {
                if (leftStrings[i] != "") {
                    SpeechBubbleManager.Instance.AddSpeechBubble(leftDialogue.transform, leftStrings[i]);
                }
                yield return new WaitForSeconds(2.0f);
            }
            if (i < rightStrings.Length) {
                if (rightStrings[i] != "") {
                    // The right side speaks from the right anchor, in the serious bubble style.
                    SpeechBubbleManager.Instance.AddSpeechBubble(rightDialogue.transform, rightStrings[i], SpeechBubbleManager.SpeechbubbleType.SERIOUS);
                }
                yield return new WaitForSeconds(2.0f);
            }
            
        }
        // One more 2-second pause after the last line before the fade starts.
        yield return new WaitForSeconds(2.0f);
        StartCoroutine(FadeToBlack());
        yield return null;
    }

    IEnumerator FadeToBlack()
    {
        // The flag is set before the fade starts, so this 2-second fade is one that moves on to
        // the next scene.
        screenFader.nextSceneOnFade = true;
        screenFader.FadeToBlack(2f);
        yield return null;
    }
}
