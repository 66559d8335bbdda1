/*
 * Animated popup with a heading and a message. Showing plays the PROGRESS_POPUP clip forward.
 * Hiding plays it backward, then after the clip's length deactivates the popup, raises the static
 * onMessageClose event and clears both labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Message : BaseView
{
    public delegate void OnMessageClose();

    public tk2dTextMesh headingLabel;
    public tk2dTextMesh messageLabel;
    public Animation thisAnimation;

    /// <summary>
    /// Static, so every subscriber hears the close of any Message instance.
    /// </summary>
    public static event OnMessageClose onMessageClose;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void ShowView(string heading, string message)
    {
        // Stopping and rewinding to 0 restarts the opening from the start, even during a close, and
        // a hide still waiting from an earlier close no longer closes this one.
        StopAllCoroutines();
        thisAnimation.Stop();
        thisAnimation[Literals.PROGRESS_POPUP].speed = 1f;
        thisAnimation[Literals.PROGRESS_POPUP].time = 0;
        thisAnimation.Play(Literals.PROGRESS_POPUP);
        headingLabel.text = heading;
        messageLabel.text = message;
        base.ShowView();
    }

    public override void HideView()
    {
        thisAnimation.Stop();
        thisAnimation[Literals.PROGRESS_POPUP].speed = -1f;
        // Starting at the clip's end with speed -1 plays it in reverse. The wait below equals the
        // clip length, so the popup is deactivated when the reverse play ends.
        thisAnimation[Literals.PROGRESS_POPUP].time = thisAnimation[Literals.PROGRESS_POPUP].length;
        thisAnimation.Play(Literals.PROGRESS_POPUP);
        // A coroutine cannot start on an inactive object, so an inactive popup only has its
        // animation reset.
        if (gameObject.active)
        {
            StartCoroutine(HidePopup(thisAnimation[Literals.PROGRESS_POPUP].length));
        }
    }

    IEnumerator HidePopup(float time)
    {
        yield return new WaitForSeconds(time);
        base.HideView();
        if (onMessageClose != null)
        {
            onMessageClose();
        }
        headingLabel.text = string.Empty;
        messageLabel.text = string.Empty;
    }

    /// <summary>
    /// Waits the same clip length as HideView before closing, but does not start the reverse clip.
    /// </summary>
    public void OnClose()
    {
        if (gameObject.activeSelf)
        {
            StartCoroutine(HidePopup(thisAnimation[Literals.PROGRESS_POPUP].length));
        }
    }
}
