/*
 * Shows one speech bubble at dialogueSpawner when an object named "Player" enters the sphere
 * trigger, or after a delay in timer mode, but only if every required task toggle matches
 * requireCompleted. Start fills the buddy name into the text first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VikingCrew.Tools.UI;

public class DialogueTrigger : MonoBehaviour
{
    public string dialogue;

    public string buddyReplacementPattern = "<NAME>";

    [SerializeField]
    private SpeechBubbleManager.SpeechbubbleType type = SpeechBubbleManager.SpeechbubbleType.THINKING;
    [SerializeField]
    private float time = 2 * 60f;

    public GameObject dialogueSpawner;
    public Toggle[] requiredTasks;
    public bool requireCompleted;

    [SerializeField]
    bool timerMode;
    bool triggered;

    // Start is called before the first frame update
    void Start()
    {
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }

        // For example, "Hi <NAME>" becomes "Hi Buddy" when no name was stored.
        dialogue = dialogue.Replace(buddyReplacementPattern, PersistentInfo.buddyName);

        if (timerMode)
        {
            // Set up front so OnTriggerEnter can never show the bubble a second time.
            triggered = true;
            if (GetComponent<SphereCollider>())
                GetComponent<SphereCollider>().enabled = false;
            StartCoroutine(Timer());
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Timer()
    {
        yield return new WaitForSeconds(time);
        // Tasks are checked once, when the delay ends; if they don't match, the bubble never
        // appears.
        if (TasksMatch())
        {
            ShowDialogue();
        }
        yield return null;
    }

    bool TasksMatch()
    {
        // A null or empty array counts as a match.
        bool tasksDone = true;
        if (requiredTasks != null)
        {
            foreach (Toggle t in requiredTasks)
            {

                if (t.isOn != requireCompleted)
                {
                    tasksDone = false;
                }
            }
        }
        return tasksDone;
    }

    void OnTriggerEnter(Collider other)
    {
        if (!triggered && other.name == "Player" && TasksMatch())
        {
            ShowDialogue();
            triggered = true;
            GetComponent<SphereCollider>().enabled = false;
        }
    }

    public void ShowDialogue()
    {
        SpeechBubbleManager.Instance.AddSpeechBubble(dialogueSpawner.transform, dialogue, type);
    }
}
