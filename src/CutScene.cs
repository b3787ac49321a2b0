/*
 * Plays a slideshow of UI images. Start hides every frame and its child images. playScene can
 * first fade a line of text in and out and reveal the scrapbook background, then fades in the
 * first frame and steps through the rest every waitTime seconds. Each fade runs as its own Fade
 * coroutine, so steps overlap instead of waiting on each other. A fast-forward effect can start
 * after a chosen frame and shorten waitTime for the frames still to come, and after a final pause
 * nextSceneOnFade makes the closing fades load the next build scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class CutScene : MonoBehaviour
{
    public float defaultFadeTime = 1.5f;
    public bool goToNextScene = true;

    public Image[] frames;
    [SerializeField]
    private bool fadeBlack = true;
    [SerializeField]
    private bool crossFade;
    [SerializeField]
    private bool fadeOut;
    [SerializeField]
    private Image blackScreen;
    [SerializeField]
    private float waitTime = 1f;
    [SerializeField]
    private float fastWaitTime = 0.5f;
    [SerializeField]
    private bool preTextMode;
    [SerializeField]
    private TextMeshProUGUI preText;
    [SerializeField]
    private bool fastForwardMode;
    [SerializeField]
    private int startAfterIndex;
    [SerializeField]
    private VHSPostProcessEffect VHS;
    [SerializeField]
    private GameObject FFHUD;
    [SerializeField]
    private AudioClip FFSound;
    [SerializeField]
    private Sprite pauseSprite;
    [SerializeField]
    private AudioClip music;

    /// <summary>
    /// Fade checks this when it ends. It is set only after the last frame, so earlier fades never
    /// change the scene.
    /// </summary>
    private bool nextSceneOnFade = false;

    public void Start()
    {
        if (preTextMode)
        {
            preText.color = new Color(1f, 1f, 1f, 0f);
        }
        foreach (Image f in frames)
        {
            f.color = Color.clear;
            foreach (Image childF in f.gameObject.GetComponentsInChildren<Image>())
            {
                childF.color = new Color(1f, 1f, 1f, 0f);
            }
        }
        StartCoroutine(playScene());
    }

    private IEnumerator playScene()
    {
        if (preTextMode)
        {
            Debug.Log("Pre Text Mode");
            // The first frame's parent serves as the scrapbook background and is hidden before the
            // text appears.
            Image scrapbook = frames[0].transform.parent.GetComponent<Image>();
            scrapbook.color = new Color(1f, 1f, 1f, 0f);
            yield return new WaitForSeconds(1f);
            StartCoroutine(FadeText(Color.white, 1f));
            // The text fades in over one second, holds until the six-second mark, then fades out
            // over one more second.
            yield return new WaitForSeconds(6f);
            StartCoroutine(FadeText(new Color(1f, 1f, 1f, 0f), 1f));
            yield return new WaitForSeconds(1f);
            preText.transform.parent.gameObject.SetActive(false);
            // Passing false fades the scrapbook but not its frames, which stay hidden until their
            // own turn.
            StartCoroutine(Fade(Color.white, defaultFadeTime, scrapbook, false));
            if (music)
            {
                GetComponent<AudioSource>().PlayOneShot(music, 0.2f);
            }
            yield return new WaitForSeconds(defaultFadeTime);
        }

        Image currentFrame;
        yield return new WaitForSeconds(waitTime);
        Debug.Log("Should FadeIn");
        // FadeIn only starts a coroutine, so the wait after it is what spaces the frames apart.
        FadeIn(frames[0]);
        currentFrame = frames[0];
        yield return new WaitForSeconds(waitTime);

        // A startAfterIndex of 0 starts fast-forward right after the first frame. Otherwise it
        // starts once frame startAfterIndex has been shown and its wait has passed.
        if (fastForwardMode && startAfterIndex == 0)
        {
            StartCoroutine(fastForward());
        }

        if (frames.Length > 1)
        {
            Debug.Log("long frames");
            for (int i = 1; i < frames.Length; i++)
            {
                CrossFade(currentFrame, frames[i]);
                currentFrame = frames[i];
                // WaitForSeconds reads waitTime again on each pass, so once fastForward switches
                // it the later frames move faster. With waitTime 1 and fastWaitTime 0.5, four more
                // frames take 2 seconds instead of 4.
                yield return new WaitForSeconds(waitTime);

                if (fastForwardMode && i == startAfterIndex)
                {
                    StartCoroutine(fastForward());
                }
            }
        }
        yield return new WaitForSeconds(5f);
        // When goToNextScene is false, the scene stays in place after the last fade.
        nextSceneOnFade = goToNextScene;
        if (fadeOut)
        {
            FadeOut(currentFrame);
        }
        if (fadeBlack)
        {
            FadeToBlack(blackScreen);
        }
        yield return null;
    }

    private IEnumerator fastForward()
    {
        // Applies to the very next wait in playScene, because this coroutine runs up to its first
        // yield inside StartCoroutine.
        waitTime = fastWaitTime;
        VHS.enabled = true;
        FFHUD.SetActive(true);
        GetComponent<AudioSource>().Stop();
        GetComponent<AudioSource>().PlayOneShot(FFSound);
        // Keeps the fast-forward look for the length of the sound, then shows the pause icon for
        // two seconds before hiding the HUD.
        yield return new WaitForSeconds(FFSound.length);
        FFHUD.GetComponent<Image>().sprite = pauseSprite;
        VHS.enabled = false;
        yield return new WaitForSeconds(2f);
        FFHUD.SetActive(false);
        yield return null;
    }

    private void CrossFade(Image first, Image second)
    {
        if (crossFade)
        {
            FadeOut(first);
        }
        FadeIn(second);
    }

    /// <summary>
    /// This three-argument form always fades the child images as well.
    /// </summary>
    private IEnumerator Fade(Color color, float fadeTime, Image image)
    {
        StartCoroutine(Fade(color, fadeTime, image, true));

        yield return null;
    }

    private IEnumerator Fade(Color color, float fadeTime, Image image, bool fadeSubImages)
    {
        float elapsedTime = 0.0f;
        // Every image lerps from the parent's starting colour rather than its own, so children
        // snap to that colour on the first step.
        Color startColor = image.color;

        Image[] images = image.gameObject.GetComponentsInChildren<Image>();
        // The last step is the one that starts at or past fadeTime, so the target colour is set.
        bool finished;
        do
        {
            finished = elapsedTime >= fadeTime;
            // The fraction elapsedTime / fadeTime runs from 0 to at least 1, and Color.Lerp clamps
            // it. With fadeTime 1.5, a step at 0.75 seconds gives the halfway colour.
            image.color = Color.Lerp(startColor, color, elapsedTime / fadeTime);
            if (fadeSubImages)
            {
                foreach (Image im in images)
                {
                    im.color = Color.Lerp(startColor, color, elapsedTime / fadeTime);
                }
            }
            else
            {
                foreach (Image im in images)
                {
                    bool subImage = false;
                    // Skips any image that is a frame or a child of a frame, so only the parent
                    // and its other images fade.
                    foreach (Image f in frames)
                    {
                        if (im == f)
                        {
                            subImage = true;
                        }
                        foreach (Image cf in f.GetComponentsInChildren<Image>())
                        {
                            if (im == cf)
                            {
                                subImage = true;
                            }
                        }
                    }
                    if (!subImage)
                    {
                        im.color = Color.Lerp(startColor, color, elapsedTime / fadeTime);
                    }

                }
            }
            elapsedTime += Time.deltaTime;
            yield return null;
        } while (!finished);

        // When nextSceneOnFade is set, the next scene in build order loads as soon as this fade
        // ends.
        if (nextSceneOnFade)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }

    private void FadeOut(Image image)
    {
        Debug.Log("FadeOut");
        FadeOut(defaultFadeTime, image);
    }

    private void FadeOut(float fadeTime, Image image)
    {
        StartCoroutine(Fade(Color.clear, fadeTime, image));
    }

    private void FadeIn(Image image)
    {
        Debug.Log("FadeIn");
        FadeIn(defaultFadeTime, image);
    }

    private void FadeIn(float fadeTime, Image image)
    {
        StartCoroutine(Fade(Color.white, fadeTime, image));
    }

    private void FadeToBlack(Image image)
    {
        StartCoroutine(Fade(Color.black, defaultFadeTime, image));
    }

    private IEnumerator FadeText(Color color, float fadeTime)
    {
        Debug.Log("FadeText");
        float elapsedTime = 0.0f;
        Color startColor = preText.color;
        do
        {
            preText.color = Color.Lerp(startColor, color, elapsedTime / fadeTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        } while (elapsedTime < fadeTime);
        // Unlike Fade, this loop can end short of the target, so the target colour is set exactly
        // here.
        preText.color = color;
    }

    void Update()
    {

    }
}
