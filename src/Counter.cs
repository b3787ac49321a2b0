/*
 * Counts calls to countUp. On exactly the triggerAt-th call it posts a message bubble, activates a
 * set of objects, and can also enable every MonoBehaviour on them and on itself. Start puts the
 * buddy's name from PersistentInfo into the message, using "Buddy" when no name is stored.
 */
using UnityEngine;

public class Counter : MonoBehaviour
{
    [SerializeField]
    private int triggerAt;
    [SerializeField]
    private GameObject[] objectsToEnable;
    [SerializeField]
    private string enableMessage;
    [SerializeField]
    private bool enableScripts = true;
    [SerializeField]
    private bool enableSelf = true;
    [SerializeField]
    private string buddyReplacementPattern = "<NAME>";

    private int counter = 0;

    // Start is called before the first frame update
    void Start()
    {
        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }
        enableMessage = enableMessage.Replace(buddyReplacementPattern, PersistentInfo.buddyName);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void countUp() {
        counter++;
        Debug.Log("Counting Up: " + counter);
        // The check is for equality, so it fires once; later calls push the counter past triggerAt
        // and do nothing. A triggerAt of 0 or less never fires.
        if(counter == triggerAt)
        {
            Debug.Log("Counter triggered");
            enableObjects();
        }
    }

    private void enableObjects() {
        VikingCrew.Tools.UI.SpeechBubbleManager.Instance.AddSpeechBubble(GameObject.Find("LeftDialogue").transform, enableMessage);
        foreach(GameObject g in objectsToEnable)
        {
            g.SetActive(true);
            if (enableScripts) {
                foreach (MonoBehaviour script in g.GetComponents<MonoBehaviour>()) {
                    script.enabled = true;
                }
            }
        }
        if( enableSelf ) {
            // This list includes the Counter itself, so a disabled Counter is switched on when it
            // triggers.
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>()) {
                script.enabled = true;
            }
        }
    }
}
