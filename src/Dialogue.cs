/*
 * Shows two lists of lines as speech bubbles, alternating left then right by index, with a wait of
 * delay seconds after each line. When both lists are done it activates the enableAfter objects.
 * Start puts the buddy's name, or "Buddy" if none is stored, in place of the pattern in every
 * line, and starts the dialogue only when autoStart is on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VikingCrew.Tools.UI;

public class Dialogue : MonoBehaviour
{

    [SerializeField]
    private GameObject leftDialogue;
    [SerializeField]
    private GameObject rightDialogue;

    [SerializeField]
    private string[] leftStrings;
    [SerializeField]
    private SpeechBubbleManager.SpeechbubbleType leftType;
    [SerializeField]
    private string[] rightStrings;
    [SerializeField]
    private SpeechBubbleManager.SpeechbubbleType rightType;
    [SerializeField]
    private string buddyReplacementPattern = "<NAME>";

    [SerializeField]
    private float delay = 2f;

    [SerializeField]
    private bool autoStart = true;

    [SerializeField]
    private GameObject[] enableAfter;

    // Start is called before the first frame update
    void Start()
    {
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }

        for (int i = 0; i < leftStrings.Length; i++)
        {
            // Edits the serialized array in place, so the name is filled in once per Start.
            leftStrings[i] = leftStrings[i].Replace(buddyReplacementPattern, PersistentInfo.buddyName);
        }
        for (int i = 0; i < rightStrings.Length; i++)
        {
            rightStrings[i] = rightStrings[i].Replace(buddyReplacementPattern, PersistentInfo.buddyName);
        }

        if (autoStart)
        {
            StartCoroutine(StartDialogue());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private IEnumerator StartDialogue()
    {
        // Runs to the length of the longer list. For example, three left lines and one right line
        // play as left 0, right 0, left 1, left 2.
        int length = Mathf.Max(leftStrings.Length, rightStrings.Length);
        for (int i = 0; i < length; i++)
        {
            if (i < leftStrings.Length)
            {
                // An empty string shows no bubble but still waits the delay, so it can hold one
                // speaker's turn.
                if (leftStrings[i] != "")
                {
                    SpeechBubbleManager.Instance.AddSpeechBubble(leftDialogue.transform, leftStrings[i], leftType);
                }
                yield return new WaitForSeconds(delay);
            }

            if (i < rightStrings.Length)
            {
                if (rightStrings[i] != "")
                {
                    SpeechBubbleManager.Instance.AddSpeechBubble(rightDialogue.transform, rightStrings[i], rightType);
                }
                yield return new WaitForSeconds(delay);
            }
        }
        foreach(GameObject g in enableAfter)
        {
            g.SetActive(true);
        }
        yield return null;
    }
}
