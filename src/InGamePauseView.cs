/*
 * In-game pause menu. Escape and OnClose only hide it. OnBackToLobby and OnStandUp both clear the
 * chat, reset GameManager's room flags, hide the control view and leave the current room.
 */
using UnityEngine;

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
    /// Unsubscribes from the room's updates and leaves the room, so the seat is freed for the others.
    /// </summary>
    public void OnBackToLobby()
    {
        Singleton<UIManager1>.Instance.chatView.FlushChatHistory();
        Singleton<GameManager>.Instance.isIamJoinedInRoom = false;
        Singleton<GameManager>.Instance.amIRoomCreator = false;
        Singleton<UIManager1>.Instance.controlView.HideView();
        appwarp.GetInstance().UnSubscribeRoom(appwarp.GetInstance().myCurrentRoomId);
        appwarp.GetInstance().LeaveRoom(appwarp.GetInstance().myCurrentRoomId);
        HideView();
    }

    /// <summary>
    /// Also takes the player out of the seat in the game view and in GameManager before leaving the
    /// room, using appwarp's myCurrentRoomId. Unlike OnBackToLobby, it does not call
    /// UnSubscribeRoom.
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
