/*
 * Fades a full-screen sprite from clear to opaque, swaps which objects are active while the screen
 * is covered, then fades back to clear and hides this view. Each half of the fade lasts the given
 * time. The work runs as a coroutine on this view, so the view's object must be active when
 * StartFadingAlpha is called.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Full-screen fade between screens: fades in, swaps the shown and hidden objects, fades out.
/// </summary>
public class AlphaView : BaseView
{
    public SpriteRenderer alphaSpriteRenderer;

    public void StartFadingAlpha(float time, GameObject[] toShow, GameObject[] toHide)
    {
        StartCoroutine(FadeAlpha(time, toShow, toHide));
    }

    private IEnumerator FadeAlpha(float time, GameObject[] toShow, GameObject[] toHide)
    {
        float i = 0.0f;
        // rate is the share of a fade covered per second: time 0.5 gives 2, so i passes 1 after
        // about half a second of frames.
        float rate = 1.0f / time;
        Color alphaColor = alphaSpriteRenderer.color;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            // Lerp clamps i, so an overshoot such as 1.03 on the last frame still gives alpha 1.
            alphaColor.a = Mathf.Lerp(0.0f, 1.0f, i);
            alphaSpriteRenderer.color = alphaColor;
            yield return 0;
        }
        // Objects are hidden before others are shown, so an object listed in both arrays ends up
        // active.
        foreach (GameObject obj in toHide)
        {
            obj.SetActive(false);
        }
        foreach (GameObject obj in toShow)
        {
            obj.SetActive(true);
        }
        i = 0.0f;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            alphaColor.a = Mathf.Lerp(1.0f, 0.0f, i);
            alphaSpriteRenderer.color = alphaColor;
            yield return 0;
        }
        // Deactivating this view once it is transparent also ends the coroutine.
        HideView();
    }
}
