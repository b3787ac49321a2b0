/*
 * Cycles a colour through the colors array every changeTime seconds, looping forever from Start.
 * It sets an Image's colour, or a Button's selected colour in button mode. With syncMusic set, the
 * audio starts after the first wait and is restarted before each later wait whenever it has
 * stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ColorCycler : MonoBehaviour
{

    [SerializeField]
    private float changeTime = 1f;
    [SerializeField]
    private Color[] colors;
    [SerializeField]
    private Image image;
    [SerializeField]
    private bool buttonMode;
    [SerializeField]
    private Button button;
    [SerializeField]
    private bool syncMusic;
    [SerializeField]
    private AudioSource audio;

    /// <summary>
    /// Stays true until the music first starts, so the first colour change and the music begin
    /// together after one full changeTime.
    /// </summary>
    private bool delayedStart = true;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Cycle());
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private IEnumerator Cycle() {
        while(true)
        {
            foreach (Color color in colors)
            {
                if ( !delayedStart && syncMusic && !audio.isPlaying) {
                    audio.Play();
                }
                yield return new WaitForSeconds(changeTime);

                if (delayedStart && syncMusic && !audio.isPlaying)
                {
                    audio.Play();
                    delayedStart = false;
                }

                if ( !buttonMode )
                {
                    image.color = color;
                } else
                {
                    // ColorBlock is a struct, so it is copied, edited and written back for the
                    // button to use the new colour.
                    ColorBlock b = button.colors;
                    b.selectedColor = color;
                    button.colors = b;
                }
            }
        }
    }
}
