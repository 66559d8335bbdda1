/*
 * A progress popup plays the PROGRESS_POPUP clip forward from its start when shown and backward
 * from its end when hidden. After one clip length it deactivates, raises the static onPopupClose
 * event and clears both labels; isVisible stays true until that delayed hide finishes.
 */
using UnityEngine;
using System.Collections;

public class Popup : BaseView
{
    public delegate void OnPopupClose();
    /// <summary>
    /// Static, so it fires for whichever Popup instance closes; PopupsView listens while enabled.
    /// </summary>
    public static event OnPopupClose onPopupClose;

    public tk2dTextMesh headingLabel;
    public tk2dTextMesh messageLabel;
    public Animation thisAnimation;

    private bool _isVisible;
    public bool isVisible
    {
        get
        {
            return _isVisible;
        }
        set
        {
            _isVisible = value;
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void ShowView(string heading, string message)
    {
        isVisible = true;
        // Stopping and rewinding lets a popup caught mid-hide restart forward from the beginning,
        // and the pending hide is dropped so it does not close the new one.
        StopAllCoroutines();
        thisAnimation.Stop();
        thisAnimation[Literals.PROGRESS_POPUP].speed = 1f;
        thisAnimation[Literals.PROGRESS_POPUP].time = 0f;
        thisAnimation.Play(Literals.PROGRESS_POPUP);
        this.headingLabel.text = heading;
        this.messageLabel.text = message;
        base.ShowView();
    }

    /// <summary>
    /// The close event and label clearing happen only through the coroutine, so if the GameObject
    /// is inactive, only the reverse animation is requested.
    /// </summary>
    public override void HideView()
    {
        thisAnimation.Stop();
        thisAnimation[Literals.PROGRESS_POPUP].speed = -1f;
        thisAnimation[Literals.PROGRESS_POPUP].time = thisAnimation[Literals.PROGRESS_POPUP].length;
        thisAnimation.Play(Literals.PROGRESS_POPUP);
        if (gameObject.active)
        {
            StartCoroutine(HidePopup(thisAnimation[Literals.PROGRESS_POPUP].length));
        }
    }

    /// <summary>
    /// Listeners run before the labels are cleared, so they can still read the heading and message.
    /// </summary>
    IEnumerator HidePopup(float time)
    {
        yield return new WaitForSeconds(time);
        isVisible = false;
        base.HideView();
        if (onPopupClose != null)
        {
            onPopupClose();
        }
        this.headingLabel.text = string.Empty;
        this.messageLabel.text = string.Empty;
    }
}
