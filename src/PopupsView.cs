/*
 * Routes popup requests to two child popups: a progress popup with heading and message, and a
 * message popup that closes itself after 3 seconds unless isAutoClose is false.
 */
using UnityEngine;
using System.Collections;

public class PopupsView : BaseView
{
    public Popup progressPopup;
    public MessagePopup messagePopup;

    void Start()
    {

    }

    void OnEnable()
    {
        Popup.onPopupClose += this.OnPopupClose;
    }

    void OnDisable()
    {
        Popup.onPopupClose -= this.OnPopupClose;
    }

    void Update()
    {

    }

    public void ShowProgressPopup(string heading, string message)
    {
        progressPopup.ShowView(heading, message);
    }

    public void HideProgressPopup()
    {
        progressPopup.HideView();
    }
    public void ShowMessagePopup(string message,bool isAutoClose = true)
    {
        // The timer of an earlier message must not hide this one.
        StopCoroutine("AutoCloseMessagePopup");
        messagePopup.ShowView(message);
        if (isAutoClose)
        {
            // Each auto-close message starts its own 3-second timer.
            StartCoroutine("AutoCloseMessagePopup");
        }
    }

    public void HideMessagePopup()
    {
        messagePopup.HideView();   
    }

    private void OnPopupClose()
    {

    }

    /// <summary>
    /// Runs under its name so that ShowMessagePopup can cancel it by that name.
    /// </summary>
    IEnumerator AutoCloseMessagePopup()
    {
        yield return new WaitForSeconds(3f);
        this.HideMessagePopup();
    }
}
