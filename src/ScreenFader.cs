/*
 * Every fade runs as one coroutine that lerps the Image's alpha from its current value, so a fade
 * cut short makes the next one start from wherever it stopped.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades a full-screen black Image in or out; a fade to black can load the next scene when it ends.
/// </summary>
public class ScreenFader : MonoBehaviour
{
    public bool nextSceneOnFade;

    [SerializeField]
    private float fadeTime = 2f;

    private Image image;
    /// <summary>
    /// Handle of the running fade, or null when none runs; StartFade stops it only when it is set.
    /// </summary>
    private Coroutine fade;

    private void Awake()
    {
        image = GetComponent<Image>();
    }

    public void FadeToBlack()
    {
        FadeToBlack(fadeTime);
    }

    public void FadeToBlack(float seconds)
    {
        StartFade(1f, seconds);
    }

    public void FadeToClear(float seconds)
    {
        StartFade(0f, seconds);
    }

    // A new fade replaces the one still running.
    private void StartFade(float targetAlpha, float seconds)
    {
        if (fade != null)
        {
            StopCoroutine(fade);
        }
        fade = StartCoroutine(Fade(targetAlpha, seconds));
    }

    private IEnumerator Fade(float targetAlpha, float seconds)
    {
        Color color = image.color;
        float startAlpha = color.a;
        float elapsedTime = 0;
        // When seconds is zero or less, the loop never runs and the alpha jumps straight to the
        // target below.
        while (elapsedTime < seconds)
        {
            elapsedTime += Time.deltaTime;
            // Fading from 0 to 1 over 2 s, 0.5 s elapsed gives alpha 0.25; Lerp clamps t, so a
            // frame overshooting seconds lands on the target.
            color.a = Mathf.Lerp(startAlpha, targetAlpha, elapsedTime / seconds);
            image.color = color;
            yield return null;
        }
        color.a = targetAlpha;
        image.color = color;
        fade = null;
        // Only a fade to full black loads a scene, the one at the active build index plus one.
        if (targetAlpha == 1f && nextSceneOnFade)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        }
    }
}
