/*
 * Container for a Message popup. ShowMessage shows the container and the popup, and HideMessage
 * starts the popup's closing. The container hides itself when Message raises onMessageClose, which
 * it listens to only while enabled.
 */
using UnityEngine;

public class MessageView : BaseView {

    public Message messagePopup;

	void Start () {
	    
	}

    void OnEnable()
    {
        Message.onMessageClose += OnMessageClose;
    }

    void OnDisable()
    {
        Message.onMessageClose -= OnMessageClose;
    }
	
	// Update is called once per frame
	void Update () {
	    
	}

    public void ShowMessage(string heading, string message)
    {
        ShowView();
        messagePopup.ShowView(heading, message);
    }

    public void HideMessage()
    {
        messagePopup.HideView();
    }

    void OnMessageClose()
    {
        HideView();
    }
}
