using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KeyboardKey : MonoBehaviour
{
    [SerializeField]
    KeyType keyType;
    [SerializeField]
    InputField textArea;
    [SerializeField]
    bool shiftOn = false;
    [SerializeField]
    AudioClip keySound;

    AudioSource audio;

    string buttonText;

    [System.Serializable]
    public enum KeyType
    {
        Letter,
        Space,
        Delete,
        Shift
    }

    // Start is called before the first frame update
    void Start()
    {
        buttonText = GetComponentInChildren<Text>().text;
        if (keyType == KeyType.Shift)
        {
            // Draws every key in the case for the starting shiftOn: false shows lowercase and true
            // shows uppercase.
            ChangeCase(true);
        }
        audio = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
            
    }

    // Presses a button and adds its text to the text area, unless it is a special button such as delete, shift and space. Also changes key pitch to make keystroke sounds interesting.
    public void Press()
    {
        // The AudioSource is also fetched here in case Press runs before Start has.
        if(!audio)
        {
            audio = GetComponent<AudioSource>();
        }

        if(keyType == KeyType.Letter)
        {
            audio.PlayOneShot(keySound);
            // Appends the label as currently shown, so the shift state decides the letter's case.
            textArea.text = textArea.text + GetComponentInChildren<Text>().text;
        }
        else if (keyType == KeyType.Space)
        {
            audio.PlayOneShot(keySound);
            textArea.text = textArea.text + " ";
        }
        else if (keyType == KeyType.Delete)
        {
            audio.PlayOneShot(keySound);
            // Delete on empty text plays the sound but changes nothing.
            if (textArea.text.Length > 0)
            {
                textArea.text = textArea.text.Remove(textArea.text.Length - 1);
            }
        }
        else if (keyType == KeyType.Shift)
        {
            if(shiftOn)
            {
                // Turning shift off gives a lower pitch and turning it on a higher one. The pitch
                // stays set on this key's source.
                audio.pitch = 0.9f;
                audio.PlayOneShot(keySound);
            }
            else
            {
                audio.pitch = 1.1f;
                audio.PlayOneShot(keySound);
            }
            ChangeCase(false);
            
        }
        
    }

    // Changes the case of all of the keyboard keys by inspecting the current state of the keys and inverting them accordingly
    void ChangeCase(bool matchState)
    {
        if (matchState)
        {
            shiftOn = !shiftOn;
        }

        GameObject[] keys = GameObject.FindGameObjectsWithTag("Key");
        foreach(GameObject key in keys)
        {

            string buttonText = key.GetComponentInChildren<Text>().text;
            if (shiftOn)
            {
                key.GetComponentInChildren<Text>().text = buttonText.ToLower();

            }
            else
            {
                key.GetComponentInChildren<Text>().text = buttonText.ToUpper();
            }
        }
        shiftOn = !shiftOn;
    }
}
