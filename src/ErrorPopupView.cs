/*
 * Animated message popup. ShowView cancels any pending hide, plays PROGRESS_POPUP forward and sets
 * the heading and message. HideView plays the clip backwards; after the clip's length it hides
 * through the base, raises onPopupClose and clears both labels.
 */
using UnityEngine;
using System.Collections;

public class ErrorPopupView : BaseView 
{

    public delegate void OnPopupClose();
    /// <summary>
    /// Static, so handlers hear every popup instance close, not just one.
    /// </summary>
    public static event OnPopupClose onPopupClose;

    public tk2dTextMesh headingLabel;
    public tk2dTextMesh messageLabel;

    public Animation thisAnimation;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowView(string heading, string message)
    {
        // A hide still waiting from an earlier HideView would close this popup.
        StopAllCoroutines();
        thisAnimation.Stop();
        thisAnimation[Literals.PROGRESS_POPUP].speed = 1;
        thisAnimation[Literals.PROGRESS_POPUP].time = 0.0f;
        thisAnimation.Play(Literals.PROGRESS_POPUP);
        headingLabel.text = heading;
        messageLabel.text = message;
        base.ShowView();
    }

    public override void HideView()
    {
        thisAnimation.Stop();
        thisAnimation[Literals.PROGRESS_POPUP].speed = -1;
        thisAnimation[Literals.PROGRESS_POPUP].time = thisAnimation[Literals.PROGRESS_POPUP].length;
        thisAnimation.Play(Literals.PROGRESS_POPUP);
        // On an inactive object the clip still reverses, but no coroutine starts, so onPopupClose
        // is not raised and the labels keep their text.
        if (gameObject.active)
        {
            StartCoroutine(HidePopup(thisAnimation[Literals.PROGRESS_POPUP].length));
        }
    }

    IEnumerator HidePopup(float time)
    {
        yield return new WaitForSeconds(time);
        base.HideView();
        if (onPopupClose != null)
        {
            onPopupClose();
        }
        headingLabel.text = string.Empty;
        messageLabel.text = string.Empty;
    }
}
