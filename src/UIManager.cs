/*
 * Drives the screen flow from network callbacks raised through appwarp and the delegate classes.
 * Handlers are subscribed in OnEnable and removed in OnDisable. Connecting builds the local player
 * data, sends it as custom user data and joins the lobby, after which the room view is shown.
 * JoinRandonRoom looks for a matching room: it creates one if none exist, or otherwise fetches
 * live info for the first match, which records the joined-user count and subscribes. Picking a
 * seat sends the player data again with isJoinRequest set, and the resulting success callback
 * joins the room. totalJoinedUsers is shared across the join, leave, subscribe and quit paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client;

public class UIManager :Singleton<UIManager>
{

	//View
	public bool isDebug;
	public TempMainView mainView;
	public ConnectingView connectingView;
	public RoomView roomView;
	public TempGameView gameview;
	public TempControlView controlView;

	/// <summary>
	/// Count of users in the current room. It is set from live room info and adjusted by join and
	/// leave notices.
	/// </summary>
	private int totalJoinedUsers;
	private string[] joinedUsers;
	private MatchedRoomsEvent roomMatchedEvent;
	private int roomMatchedQueryIndex;
	/// <summary>
	/// Marks that the next custom-data success comes from a seat click and should lead to a room
	/// join.
	/// </summary>
	private bool isJoinRequest;

	private void Awake()
	{
		// Runs in Awake, before OnEnable subscribes the handlers, so the seat entries exist before
		// any callback fills them.
		gameview.InitializePlayerList();
	}
	// Use this for initialization
	private void Start()
	{
	
	
	}

	private void OnEnable()
	{	
		GameDelegate.onAllJoinedUserLiveInfoDone += OnAllJoinedUserLiveInfoDone;
		ConnectionRequestDelegate.onConnectToNetwork += OnConnectToNetwork;
		LobbyRequestDelegate.onJoinLobbyDone += OnJoinLobbyDone;
		ZoneRequestDelegate.onCreateRoomDone += OnCreateRoomDone;
		ZoneRequestDelegate.onSetCustomUserDataSuccess += OnSetCustomUserDataSuccess;
		ZoneRequestDelegate.onSetCustomUserDataFail += OnSetCustomUserDataFail;
		ZoneRequestDelegate.onGetMatchedRoomsDone += OnGetMatchedRoomDone;
		RoomRequestDelegate.onJoinRoomSucess += OnJoinRoomSuccess;
		RoomRequestDelegate.onJoinRoomFail += OnJoinRoomFail;
		RoomRequestDelegate.onSubscrubeRoomSucess += OnSubscribeRoomSuccess;
		RoomRequestDelegate.onSubscrubeRoomFail += OnSubscribeRoomFail;
		RoomRequestDelegate.onGetLiveRoomInfoSuccess += OnGetLiveRoomInfoSuccess;
		RoomRequestDelegate.onGetLiveRoomInfoFail += OnGetLiveRoomInfoFail;
		NotifyDelegate.onUserJoinedRoom += OnUserJoinedRoom;
		NotifyDelegate.onUserLeftRoom += OnUserLeftRoom;
		NotifyDelegate.onMoveCompleted += OnMoveCompleted;
	}

	private void OnDisable()
	{
		GameDelegate.onAllJoinedUserLiveInfoDone -= OnAllJoinedUserLiveInfoDone;
		ConnectionRequestDelegate.onConnectToNetwork -= OnConnectToNetwork;
		LobbyRequestDelegate.onJoinLobbyDone -= OnJoinLobbyDone;
		ZoneRequestDelegate.onCreateRoomDone -= OnCreateRoomDone;
		ZoneRequestDelegate.onSetCustomUserDataSuccess -= OnSetCustomUserDataSuccess;
		ZoneRequestDelegate.onSetCustomUserDataFail -= OnSetCustomUserDataFail;
		RoomRequestDelegate.onJoinRoomSucess -= OnJoinRoomSuccess;
		ZoneRequestDelegate.onGetMatchedRoomsDone -= OnGetMatchedRoomDone;
		RoomRequestDelegate.onJoinRoomFail -= OnJoinRoomFail;
		RoomRequestDelegate.onSubscrubeRoomSucess -= OnSubscribeRoomSuccess;
		RoomRequestDelegate.onSubscrubeRoomFail -= OnSubscribeRoomFail;
		RoomRequestDelegate.onGetLiveRoomInfoSuccess -= OnGetLiveRoomInfoSuccess;
		RoomRequestDelegate.onGetLiveRoomInfoFail -= OnGetLiveRoomInfoFail;
		NotifyDelegate.onUserJoinedRoom -= OnUserJoinedRoom;
		NotifyDelegate.onUserLeftRoom -= OnUserLeftRoom;
		NotifyDelegate.onMoveCompleted -= OnMoveCompleted;
	}

	// Update is called once per frame
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.G))
		{
			// Pressing G logs the current connection state.
			Debug.Log(appwarp.GetInstance().GetConnectionState());
		}
	
	}

	private void OnApplicationQuit()
	{
		DisconnectFromNetwork();
	}
	public void JoinOnSitButtonClick()
	{
		Debug.Log(appwarp.GetInstance().myCurrentRoomId);
		isJoinRequest = true;
		appwarp.GetInstance().SetCustomUserData(Singleton<GameManager>.Instance.iam.id,Utility.ParsePlayerStructureToJson(Singleton<GameManager>.Instance.iam));
	}

	//--------------------------------------------------------------------------
	#region application
	private void Log(string message)
	{
		if (isDebug)
		{
			Debug.Log(message);
		}
	}
	private void DisconnectFromNetwork()
	{
		// If fewer than two users are counted, such as only this player, the room is left and
		// deleted before disconnecting. With two or more, the client only disconnects.
		if (totalJoinedUsers < 2)
		{
			appwarp.GetInstance().LeaveRoom(appwarp.GetInstance().myCurrentRoomId);
			appwarp.GetInstance().DeleteRoom(appwarp.GetInstance().myCurrentRoomId);

		}
		appwarp.GetInstance().DisconnectFromNetwork();
	}



	//--------------------------------------------------------------------------

	private PlayerStructure CreateMyData()
	{
		// Both id and name come from the username. The player starts at local seat 1 with
		// playerPosition -1 and no amount.
		return new PlayerStructure(){name=appwarp.GetInstance().username,id=appwarp.GetInstance().username,playerPosition = -1,playerLocalPosition = 1,totalAmountHave = 0};
	}

	#endregion
	//-------------------------------------------------------------------------
	#region Notify api Callback

	private void OnConnectToNetwork(GameNetworkConnectionState state)
	{

		if (Utility.IsValidNetworkConnectionState(state))
		{
			Log("Succesfully Connected To Warp Network");
			// The player data is rebuilt here even though OnConnect already built it, and is sent
			// before joining the lobby.
			Singleton<GameManager>.Instance.iam = CreateMyData();
			appwarp.GetInstance().SetCustomUserData(Singleton<GameManager>.Instance.iam.id,Utility.ParsePlayerStructureToJson(Singleton<GameManager>.Instance.iam));
			appwarp.GetInstance().JoinLobby();
		}
		else
		{
			Log("Error In Connecting To Warp Network");
		}
	}

	public void OnJoinLobbyDone(GameNetworkConnectionState state,LobbyData lobbyData)
	{
		if (Utility.IsValidNetworkConnectionState(state))
		{
			Log("Succesfully Joined To Lobby");
			connectingView.HideView();
			roomView.ShowView();
		}
		else
		{
			Log("Error In Joinning Lobby");
		}
	}

	//--Room

	public void OnCreateRoomDone(GameNetworkConnectionState state,RoomData roomData)
	{
		if (Utility.IsValidNetworkConnectionState(state))
		{
			appwarp.GetInstance().myCurrentRoomId = roomData.getId();
			Singleton<GameManager>.Instance.amIRoomCreator = true;
			appwarp.GetInstance().SubscribeRoom(roomData.getId());

		}
		else
		{
			Log("Error in creating room");
		}

	}

	public void OnSetCustomUserDataSuccess(LiveUserInfoEvent liveUserInfo)
	{
		Log(liveUserInfo.getCustomData());
		// The same success event follows both the send on connect and the send on seat click. Only
		// the flagged seat path joins, and the flag is cleared first so a later success does not
		// join again.
		if (isJoinRequest)
		{
			isJoinRequest = false;
			appwarp.GetInstance().JoinRoomWithId(appwarp.GetInstance().myCurrentRoomId);
		}
	}
	public void OnSetCustomUserDataFail()
	{
	}
	public void OnJoinRoomSuccess(RoomData roomData)
	{
		Log("Room Join Success = " + roomData.getId());
	}

	public void OnJoinRoomFail(RoomData roomData)
	{
		Log("Room Join Failed");
	}

	public void OnGetMatchedRoomDone(MatchedRoomsEvent matchedRoom)
	{
		Debug.Log(matchedRoom.getResult());
		if (matchedRoom.getResult() == WarpResponseResultCode.SUCCESS)
		{
			Debug.Log("Length = " + matchedRoom.getRoomsData().Length);
			// An empty result leads to creating a room. Otherwise only the first matched room is
			// used, and a non-success result does nothing.
			if (matchedRoom.getRoomsData().Length == 0)
			{
			//Room not found, create room here
				appwarp.GetInstance().CreateNewRoom();
			}
			else
			{
				appwarp.GetInstance().GetLiveRoomInfo(matchedRoom.getRoomsData()[0].getId());
			}
		}
		
	}
	public void OnSubscribeRoomSuccess(RoomData roomData)
	{
		Log("Room Subscribe Success = " + roomData.getId());
		appwarp.GetInstance().myCurrentRoomId = roomData.getId();
		// The room creator, or a player entering an empty room, goes straight to the game view.
		// Otherwise OnAllJoinedUserLiveInfoDone makes that switch once the other players' details
		// arrive.
		if (Singleton<GameManager>.Instance.amIRoomCreator || totalJoinedUsers.Equals(0))
		{
			roomView.HideView();
			gameview.ShowView();
		}
	}

	public void OnSubscribeRoomFail(RoomData roomData)
	{

	}

	public void OnGetLiveRoomInfoSuccess(LiveRoomInfoEvent liveRoomInfoEvent)
	{
		if (liveRoomInfoEvent.getResult() == WarpResponseResultCode.SUCCESS) 
		{
			appwarp.GetInstance().SubscribeRoom(liveRoomInfoEvent.getData().getId());
			Singleton<GameManager>.Instance.myRoomProperties = liveRoomInfoEvent.getProperties();
			// A null joined-user array counts as zero users.
			if (liveRoomInfoEvent.getJoinedUsers() == null)
			{
				totalJoinedUsers = 0;
			}
			else
			{

				totalJoinedUsers = liveRoomInfoEvent.getJoinedUsers().Length;
				Singleton<GameManager>.Instance.SetConnectedPlayersInThisRoom(liveRoomInfoEvent.getJoinedUsers());
				Singleton<GameManager>.Instance.GetConnectedPlayersDetails();
				
			}

		}
		Log("Total user in room = " + totalJoinedUsers);
	}
	public void OnGetLiveRoomInfoFail()
	{
	}
	#endregion
	
	#region Notify Port
	public void OnUserJoinedRoom(RoomData roomData, string username)
	{
		Log("Joined user : " + username);
		
		// Only joins to the current room change the count.
		if(roomData.getId().Equals(appwarp.GetInstance().myCurrentRoomId))
		{
			totalJoinedUsers += 1;
		}
		if (username.Equals(Singleton<GameManager>.Instance.iam.id))
		{
			// A count of 1 after this player's own join means they are alone in the room, and only
			// then is SetDabboToMe called.
			if (totalJoinedUsers.Equals(1))
			{

				Singleton<GameManager>.Instance.SetDabboToMe();
			}
			Singleton<GameManager>.Instance.AddJoinPlayer(Singleton<GameManager>.Instance.iam.id,Singleton<GameManager>.Instance.iam);
		
		}
		else
		{
			// For other users, their live info is requested rather than read from this notice.
			appwarp.GetInstance().GetLiveUserInfo(username);
		}
	}

	public void OnUserLeftRoom(RoomData roomData, string username)
	{
		if(roomData.getId().Equals(appwarp.GetInstance().myCurrentRoomId))
		{
			totalJoinedUsers -= 1;
			Singleton<GameManager>.Instance.RemoveJoinedPlayer(username);

		}
	}

	public void OnMoveCompleted(MoveEvent moveEvent)
	{
		// The turn is passed on by name, and SetTurn ignores a name not seated at the table.
		gameview.SetTurn(moveEvent.getNextTurn());
		// The control view is shown only when the next turn belongs to this client's username.
		if (moveEvent.getNextTurn().Equals(appwarp.GetInstance().username))
		{
			controlView.ShowView();
		}
		else
		{
			controlView.HideView();
		}
	}



	public void OnAllJoinedUserLiveInfoDone(bool isSuccessed)
	{
		roomView.HideView();
		gameview.ShowView();
		// Seats are placed from GameManager's joined players, using each player's
		// playerLocalPosition as the seat key.
		gameview.SetJoinedPlayersSit(Singleton<GameManager>.Instance.joinedPlayers);
	}

	#endregion


	//--------------------------------------------------------------------------


	//UI Methods called on UI event
	#region UIEvent
	public void OnConnect()
	{
		appwarp.GetInstance().username = mainView.nameText;
		// The username is copied from the input before the player data is built, since
		// CreateMyData reads it.
		Singleton<GameManager>.Instance.iam = CreateMyData();
		appwarp.GetInstance().ConnectToNetwork();
		mainView.HideView();
		connectingView.ShowView();
	}

	public void JoinRandonRoom()
	{
		// The table properties are set before the matched-room query that uses them.
		Singleton<TableInfo>.Instance.SetTableProperties();
		appwarp.GetInstance().GetRoomWithProperties();
	}


	#endregion

	private IEnumerator GetJoiedUserDetails()
	{
		yield return 0;
	}
}
