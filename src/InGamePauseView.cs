using UnityEngine;

/// <summary>
/// In-game pause menu. Escape and OnClose only hide it and leave the player at the table.
/// </summary>
public class InGamePauseView : BaseView {

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	    if(Input.GetKeyDown(KeyCode.Escape) )
        {
            HideView();
        }
	}

    public void OnClose()
    {
        HideView();
    }

    /// <summary>
    /// Only unsubscribes from the room's updates. The seat and room membership stay, unlike in
    /// OnStandUp.
    /// </summary>
    public void OnBackToLobby()
    {
        Singleton<UIManager1>.Instance.chatView.FlushChatHistory();
        Singleton<GameManager>.Instance.isIamJoinedInRoom = false;
        Singleton<GameManager>.Instance.amIRoomCreator = false;
        Singleton<UIManager1>.Instance.controlView.HideView();
        appwarp.GetInstance().UnSubscribeRoom(appwarp.GetInstance().myCurrentRoomId);
        HideView();
    }

    /// <summary>
    /// Clears the local room flags and the seat before asking AppWarp to leave the room.
    /// </summary>
    public void OnStandUp()
    {
        Singleton<UIManager1>.Instance.chatView.FlushChatHistory();
        Singleton<GameManager>.Instance.isIamJoinedInRoom = false;
        Singleton<GameManager>.Instance.amIRoomCreator = false;
        Singleton<UIManager1>.Instance.controlView.HideView();
        HideView();
        Singleton<UIManager1>.Instance.gameview.StandUpMeFromMySit();
        Singleton<GameManager>.Instance.StandUpMeFromThisRoom();
        appwarp.GetInstance().LeaveRoom(appwarp.GetInstance().myCurrentRoomId);
    }
}
