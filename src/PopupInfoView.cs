/*
 * A timed info message: showing it sets the text, and a positive time starts a named coroutine
 * that hides the view and clears the text once that time has passed.
 */
using UnityEngine;
using System.Collections;

public class PopupInfoView : BaseView
{
    public tk2dTextMesh messageLabel;
    public Animator thisAnimator;

    /// <summary>
    /// True only while the timer is waiting, so HideView stops the coroutine only when one is
    /// pending.
    /// </summary>
    bool isPopupHideProcessStarting;

    /// <summary>
    /// A time of zero or less leaves the message up until HideView is called.
    /// </summary>
    public void ShowView(string message, float time = 0)
    {
        // An earlier timer must not hide this message.
        StopCoroutine("_ProcessHidePopupInfo");
        messageLabel.text = message;
        base.ShowView();
        if (time > 0)
        {
            StartCoroutine("_ProcessHidePopupInfo", time);
        }
    }
    public void HideView()
    {
        if (isPopupHideProcessStarting)
        {
            StopCoroutine("_ProcessHidePopupInfo");
        }
        base.HideView();
        messageLabel.text = string.Empty;
    }

    #region CoroutineMethod
    IEnumerator _ProcessHidePopupInfo(float time)
    {
        isPopupHideProcessStarting = true;
        yield return new WaitForSeconds(time);
        isPopupHideProcessStarting = false;
        HideView();
    }
    #endregion CoroutineMethod

    #region Callback Method
    /// <summary>
    /// Deactivates the view without touching the text or the timer.
    /// </summary>
    public void OnPopupHideAnimationOver()
    {
        base.HideView();
    }
    #endregion Callback Method
}
