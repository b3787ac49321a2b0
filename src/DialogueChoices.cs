/*
 * Runs an end-of-game choice sequence. Start raises the camera to cameraOffset and puts the
 * buddy's name into every TextMeshPro text under this object. Each choice press hides the current
 * dialogue box and shows the next one. The end press hides all the boxes, shows a farewell bubble
 * and starts the closing sequence.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VikingCrew.Tools.UI;

public class DialogueChoices : MonoBehaviour
{
    [SerializeField]
    private GameObject[] dialogueBoxes;
    [SerializeField]
    private float cameraOffset = 0.5f;
    [SerializeField]
    private Camera mainCamera;
    [SerializeField]
    private Animator heartAnimator;
    [SerializeField]
    private string nameString = "*name*";

    private int currentBoxIndex;

    // Start is called before the first frame update
    void Start()
    {
        Vector3 cameraPosition = mainCamera.transform.localPosition;
        mainCamera.transform.localPosition = new Vector3(cameraPosition.x, cameraOffset, cameraPosition.z);

        if (PersistentInfo.buddyName == null)
        {
            PersistentInfo.buddyName = "Buddy";
        }

        // Passing true includes inactive children, so boxes not yet shown also get the name.
        TextMeshProUGUI[] allText = GetComponentsInChildren<TextMeshProUGUI>(true);
        foreach (TextMeshProUGUI text in allText)
        {
            text.text = text.text.Replace(nameString, PersistentInfo.buddyName);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PressChoiceButton() {
        dialogueBoxes[currentBoxIndex].SetActive(false);
        // Boxes appear strictly in array order, and the index is never reset within the scene.
        currentBoxIndex++;
        dialogueBoxes[currentBoxIndex].SetActive(true);
    }

    public void PressEndButton() {
        foreach(GameObject dialogueBox in dialogueBoxes)
        {
            dialogueBox.SetActive(false);
        }
        SpeechBubbleManager.Instance.AddSpeechBubble(GameObject.Find("LeftDialogue").transform, "Goodbye buddy, you'll always be in my heart...", SpeechBubbleManager.SpeechbubbleType.NORMAL);
        StartCoroutine(End());
    }

    private IEnumerator End() {
        FindObjectOfType<ScreenFader>().FadeToBlack();
        FindObjectOfType<BuddyHeartBeat>().changeBPMSmoothed(0f, 14f);
        heartAnimator.SetBool("Centered", true);
        // Waits 22 seconds after starting the fade, the heartbeat change and the heart animation,
        // then loads the next scene in build order.
        yield return new WaitForSeconds(22f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}
