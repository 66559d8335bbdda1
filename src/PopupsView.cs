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
        // Popup.onPopupClose is static, so it keeps this view alive until the handler is removed
        // in OnDisable.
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
        messagePopup.ShowView(message);
        if (isAutoClose)
        {
            // Each call starts its own 3-second timer, and none is cancelled. A timer from an
            // earlier message also hides a later one when it fires.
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

    IEnumerator AutoCloseMessagePopup()
    {
        yield return new WaitForSeconds(3f);
        this.HideMessagePopup();
    }
}
