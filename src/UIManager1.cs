/*
 * Links the main screens to the multiplayer client: while enabled it subscribes to the game and
 * network events and answers each callback with the next request or a change of view. Signing in
 * raises the login event, which connects; on connect it saves this player's data and joins the
 * lobby. A room search either creates a room and subscribes to it or reads a room's live info,
 * which subscribes and loads the seated players. Sitting saves the player data first and joins
 * only when that save succeeds, guided by isJoinRequest. totalJoinedUsers follows the join and
 * leave notifications and decides who gets the dabbo and whether quitting deletes the room.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;

/// <summary>
/// Drives the sign-in, lobby, table and seat flow of the main screens from network callbacks and
/// switches between their views.
/// </summary>
public class UIManager1 : Singleton<UIManager1>
{
	//View
	public bool isDebug;
	/// <summary>
	/// Awake uses gameview and controlView straight away, so both must be assigned before this
	/// object wakes.
	/// </summary>
	public InitialView initialView;
	public GuestRegistrationView guestRegistrationView;
	public HelpView helpView;
	public MainView mainView;
	public GamePlayView gameview;
	public ControlView controlView;
	public PopupsView popupsView;
	public PopupInfoView popupInfoView;
	public MessageView messageView;
	public SettingView settingView;
	public LeaderBordView leaderView;
	public LeaderBordView onlineUserView;
	public PrivateTableView privateTableView;
	public FriendRequestView friendRequestView;
	public InGamePauseView inGamePauseView;
	public GiftView giftView;
	public ChatViewControler chatView;
	public UserInfoView userInfoView;
	public TableStateView tableStateView;
	public DealerView dealerView;
	public AlphaView alphaView;

	/// <summary>
	/// Users in the current room. It is set from live info, goes up with each join notice for this
	/// room and down with each leave, and returns to 0 on room creation and on unsubscribe.
	/// </summary>
	internal int totalJoinedUsers;
	/// <summary>
	/// Sprites keyed by user id and filled by LoadUserImage; a user whose sprite is stored is not
	/// downloaded again.
	/// </summary>
	internal Dictionary<string, Sprite> cashedUserImages = new Dictionary<string, Sprite>();
	/// <summary>
	/// The sit button sets this flag; the next successful user-data save clears it and joins the
	/// room.
	/// </summary>
	private bool isJoinRequest;

	private void Awake()
	{
		// Seats and control buttons must exist before any room callback or the first enable of the
		// control panel.
		gameview.InitializePlayerList();
		controlView.InitializeButtonDelegates();
	}

	/// <summary>
	/// Each subscription here is matched by a removal in OnDisable. A handler added here but not
	/// removed there would keep this object attached to the static events after it is disabled.
	/// </summary>
	private void OnEnable()
	{
		GameDelegate.onLoginToNetwork += OnLoginToNetwork;
		GameDelegate.onGameError += OnGameError;
		GameDelegate.onAllJoinedUserLiveInfoDone += OnAllJoinedUserLiveInfoDone;
		ConnectionRequestDelegate.onConnectToNetwork += OnConnectToNetwork;
		LobbyRequestDelegate.onJoinLobbyDone += OnJoinLobbyDone;
		ZoneRequestDelegate.onCreateRoomDone += OnCreateRoomDone;
		ZoneRequestDelegate.onSetCustomUserDataSuccess += OnSetCustomUserDataSuccess;
		ZoneRequestDelegate.onGetMatchedRoomsDone += OnGetMatchedRoomDone;
		RoomRequestDelegate.onSubscrubeRoomSucess += OnSubscribeRoomSuccess;
		RoomRequestDelegate.onGetLiveRoomInfoSuccess += OnGetLiveRoomInfoSuccess;
		RoomRequestDelegate.onUnSubscribeRoom += OnUnSubscribeRoom;
		RoomRequestDelegate.onleaveRoom += OnLeaveRoom;
		NotifyDelegate.onUserJoinedRoom += OnUserJoinedRoom;
		NotifyDelegate.onUserLeftRoom += OnUserLeftRoom;
		GameNetworkMessageDelegate.onGiftReceived += OnGiftReceived;
	}

	private void OnDisable()
	{
		GameDelegate.onLoginToNetwork -= OnLoginToNetwork;
		GameDelegate.onGameError -= OnGameError;
		GameDelegate.onAllJoinedUserLiveInfoDone -= OnAllJoinedUserLiveInfoDone;
		ConnectionRequestDelegate.onConnectToNetwork -= OnConnectToNetwork;
		LobbyRequestDelegate.onJoinLobbyDone -= OnJoinLobbyDone;
		ZoneRequestDelegate.onCreateRoomDone -= OnCreateRoomDone;
		ZoneRequestDelegate.onSetCustomUserDataSuccess -= OnSetCustomUserDataSuccess;
		ZoneRequestDelegate.onGetMatchedRoomsDone -= OnGetMatchedRoomDone;
		RoomRequestDelegate.onSubscrubeRoomSucess -= OnSubscribeRoomSuccess;
		RoomRequestDelegate.onGetLiveRoomInfoSuccess -= OnGetLiveRoomInfoSuccess;
		RoomRequestDelegate.onUnSubscribeRoom -= OnUnSubscribeRoom;
		RoomRequestDelegate.onleaveRoom -= OnLeaveRoom;
		NotifyDelegate.onUserJoinedRoom -= OnUserJoinedRoom;
		NotifyDelegate.onUserLeftRoom -= OnUserLeftRoom;
		GameNetworkMessageDelegate.onGiftReceived -= OnGiftReceived;
	}

	/// <summary>
	/// Quitting also leaves the room and deletes it when it holds fewer than two users.
	/// </summary>
	private void OnApplicationQuit()
	{
		DisconnectFromNetwork1();
	}

	private void Log(string message)
	{
		// Messages are printed only when isDebug is set.
		if (isDebug)
		{
			Debug.Log(message);
		}
	}

	#region Public api
	/// <summary>
	/// Joining goes through the user data save, whose success joins the current room.
	/// </summary>
	public void JoinOnSitButtonClick()
	{
		// The flag must be set before the save, so that the save's success callback joins
		// myCurrentRoomId.
		isJoinRequest = true;
		// The first to sit where nobody is joined holds the dabbo in the data the others read at the join.
		if (totalJoinedUsers.Equals(0))
		{
			Singleton<GameManager>.Instance.SetDabboToMe();
		}
		// Saves this player as JSON under its id; OnSetCustomUserDataSuccess then performs the
		// join.
		appwarp.GetInstance().SetCustomUserData(Singleton<GameManager>.Instance.iam.id, Utility.ParsePlayerStructureToJson(Singleton<GameManager>.Instance.iam));
	}

	/// <summary>
	/// Looks for a public room with this table's properties; none found creates one.
	/// </summary>
	public void JoinRandonRoom()
	{
		Singleton<TableInfo>.Instance.SetTableProperties();
		// The reply comes to OnGetMatchedRoomDone.
		appwarp.GetInstance().GetRoomWithProperties();
	}

	/// <summary>
	/// Takes the player to the table of that room, where the seated players are loaded.
	/// </summary>
	public void JoinRoomWithId(string roomId)
	{
		// The table shows before the room info arrives. OnGetLiveRoomInfoSuccess then subscribes
		// and loads the seated players.
		mainView.HideView();
		gameview.ShowView();
		appwarp.GetInstance().GetLiveRoomInfo(roomId);
	}

	public void DisconnectFromNetwork1()
	{
		// With this player alone (count 1) the room is left and deleted; with 2 or more it stays.
		// The disconnect happens in every case.
		if (totalJoinedUsers < 2)
		{
			appwarp.GetInstance().LeaveRoom(appwarp.GetInstance().myCurrentRoomId);
			appwarp.GetInstance().DeleteRoom(appwarp.GetInstance().myCurrentRoomId);
		}
		appwarp.GetInstance().DisconnectFromNetwork();
	}

	public void ActionOnPause()
	{
		// Pausing only flushes chat and swaps the views; it sends no network request.
		ShowLobby();
	}

	public void ClearHiddenView()
	{
		gameview.ClearHiddenView();
	}

	public void OnFacebookOperationSuccess()
	{
		FacebookUser user = Singleton<FacebookManager>.Instance.user;
		Singleton<GameManager>.Instance.isLoginWithFB = true;
		// The display name is the first and last name joined by a space, set before the main view
		// reads the user details. The login event is raised last and starts the connect.
		Singleton<GameManager>.Instance.SetIdAndUserName(user.id, user.firstName + " " + user.lastName, 0, false, user.profilePictureLink);
		initialView.HideView();
		mainView.ShowView();
		mainView.SetUserDetail();
		Singleton<StorageApi>.Instance.InsertDefault(user.id, user.email);
		GameDelegate.RaiseOnLoginToNetwork(true);
	}

	/// <summary>
	/// Loads a picture once per user and puts it on the seat's own or other-player image.
	/// </summary>
	public void StartCo(string link, string userId, SpriteRenderer playerImage, SpriteRenderer otherPlayerImage)
	{
		StartCoroutine(LoadUserImage(link, userId, playerImage, otherPlayerImage));
	}
	#endregion

	private IEnumerator LoadUserImage(string link, string userId, SpriteRenderer playerImage, SpriteRenderer otherPlayerImage)
	{
		// Only a missing key triggers a download, so a user already cached skips the wait.
		if (!cashedUserImages.ContainsKey(userId))
		{
			WWW www = new WWW(link);
			// Yielding the WWW waits across frames until the download finishes.
			yield return www;
			// The sprite is cut from the 170 by 170 region at the texture's bottom-left corner,
			// with a centred pivot and 23 pixels per unit.
			cashedUserImages[userId] = Sprite.Create(www.texture, new Rect(0, 0, 170, 170), new Vector2(.5f, .5f), 23);
		}
		// This player's own id sets playerImage and any other id sets otherPlayerImage; the other
		// renderer is left unchanged.
		if (userId.Equals(Singleton<GameManager>.Instance.iam.id))
		{
			playerImage.sprite = cashedUserImages[userId];
		}
		else
		{
			otherPlayerImage.sprite = cashedUserImages[userId];
		}
	}

	private void ShowLobby()
	{
		// The chat history is flushed each time the lobby comes back.
		chatView.FlushChatHistory();
		gameview.HideView();
		mainView.ShowView();
	}

	#region Game events
	private void OnLoginToNetwork(bool isLoginWithFB)
	{
		// Both sign-in paths connect the same way.
		popupsView.ShowProgressPopup(Literals.PLEASE_WAIT, "Connecting...");
		appwarp.GetInstance().ConnectToNetwork();
	}

	private void OnGameError(GameErrorType errorType, GameNetworkConnectionState state, string message)
	{
		// Any game error removes the progress popup before the message is shown.
		popupsView.HideProgressPopup();
		messageView.ShowMessage(errorType.ToString(), message);
	}

	private void OnAllJoinedUserLiveInfoDone(bool isSuccessed)
	{
		// Re-seats everyone in joinedPlayers, whatever the success flag says.
		gameview.SetJoinedPlayersSit(Singleton<GameManager>.Instance.joinedPlayers);
	}

	private void OnGiftReceived(GiftData giftData, string sender)
	{
		// The receivers default to every joined player id; a private gift narrows them to its one
		// receiver. Receivers without a gift container are skipped.
		List<string> receivers = new List<string>(Singleton<GameManager>.Instance.joinedPlayers.Keys);
		if (giftData.isPrivateGift)
		{
			receivers = new List<string>() { giftData.recieverId };
		}
		foreach (string receiver in receivers)
		{
			Transform container = gameview.GetPlayerGiftContainer(receiver);
			if (container != null)
			{
				container.GetComponent<SpriteRenderer>().sprite = giftView.GetGiftSprite(giftData.giftType, giftData.giftId);
				container.gameObject.SetActive(true);
			}
		}
	}
	#endregion

	#region Network callbacks
	private void OnConnectToNetwork(GameNetworkConnectionState state)
	{
		if (Utility.IsValidNetworkConnectionState(state))
		{
			Log("Succesfully Connected To Warp Network");
			// The success of this save finds isJoinRequest false, so it joins no room.
			appwarp.GetInstance().SetCustomUserData(Singleton<GameManager>.Instance.iam.id, Utility.ParsePlayerStructureToJson(Singleton<GameManager>.Instance.iam));
			appwarp.GetInstance().JoinLobby();
		}
		else
		{
			Log("Error In Connecting To Warp Network");
			// A failed connect only removes the popup and makes no retry.
			popupsView.HideProgressPopup();
		}
	}

	private void OnJoinLobbyDone(GameNetworkConnectionState state, LobbyData lobbyData)
	{
		// A reconnect at the table stays at the table.
		if (Utility.IsValidNetworkConnectionState(state) && !gameview.gameObject.activeSelf)
		{
			popupsView.HideProgressPopup();
			initialView.HideView();
			guestRegistrationView.HideView();
			mainView.ShowView();
		}
	}

	private void OnCreateRoomDone(GameNetworkConnectionState state, RoomData roomData)
	{
		if (Utility.IsValidNetworkConnectionState(state))
		{
			// The creator stores the new room id and starts at 0 users. On success, the subscribe
			// then moves the creator to the table in OnSubscribeRoomSuccess.
			appwarp.GetInstance().myCurrentRoomId = roomData.getId();
			Singleton<GameManager>.Instance.amIRoomCreator = true;
			totalJoinedUsers = 0;
			appwarp.GetInstance().SubscribeRoom(roomData.getId());
		}
		else
		{
			popupsView.HideProgressPopup();
		}
	}

	private void OnSetCustomUserDataSuccess(LiveUserInfoEvent liveUserInfo)
	{
		if (isJoinRequest)
		{
			// The flag is cleared before the join, so a later save such as the dabbo update in
			// OnUserJoinedRoom does not join again.
			isJoinRequest = false;
			appwarp.GetInstance().JoinRoomWithId(appwarp.GetInstance().myCurrentRoomId);
		}
	}

	private void OnGetMatchedRoomDone(MatchedRoomsEvent matchedRoom)
	{
		if (matchedRoom.getResult() == WarpResponseResultCode.SUCCESS)
		{
			// With no match a room is created; otherwise the live info of the first matched room
			// is read. A failed search does nothing.
			if (matchedRoom.getRoomsData().Length == 0)
			{
				appwarp.GetInstance().CreateNewRoom();
			}
			else
			{
				appwarp.GetInstance().GetLiveRoomInfo(matchedRoom.getRoomsData()[0].getId());
			}
		}
	}

	private void OnSubscribeRoomSuccess(RoomData roomData)
	{
		// The room id is stored on every successful subscribe, not only the creator's.
		appwarp.GetInstance().myCurrentRoomId = roomData.getId();
		// The creator of a private room goes straight to the table.
		if (Singleton<GameManager>.Instance.amIRoomCreator && !gameview.gameObject.activeSelf)
		{
			popupsView.HideProgressPopup();
			mainView.HideView();
			gameview.ShowView();
		}
	}

	private void OnGetLiveRoomInfoSuccess(LiveRoomInfoEvent liveRoomInfoEvent)
	{
		if (liveRoomInfoEvent.getResult() == WarpResponseResultCode.SUCCESS)
		{
			appwarp.GetInstance().SubscribeRoom(liveRoomInfoEvent.getData().getId());
			Singleton<GameManager>.Instance.myRoomProperties = liveRoomInfoEvent.getProperties();
			// A null list of joined users means an empty room, so the count is 0. Otherwise the
			// count and the ids come from the array and the player details are requested.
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

	/// <summary>
	/// Back to lobby and pause unsubscribe: the table is left and the main menu shows.
	/// </summary>
	private void OnUnSubscribeRoom(RoomEvent eventObj)
	{
		// The order is: the leave event goes out, game state resets, the count goes back to 0, and
		// the lobby shows only if the table was visible.
		if (eventObj.getResult() == WarpResponseResultCode.SUCCESS)
		{
			GameDelegate.RaiseOnLeaveTheTable();
			Singleton<GameManager>.Instance.ResetAllGameFixtures();
			totalJoinedUsers = 0;
			if (gameview.gameObject.activeSelf)
			{
				ShowLobby();
			}
		}
	}

	/// <summary>
	/// Standing up leaves the seat; a player still at the table keeps watching the others.
	/// </summary>
	private void OnLeaveRoom(RoomEvent eventObj)
	{
		if (eventObj.getResult() == WarpResponseResultCode.SUCCESS)
		{
			GameDelegate.RaiseOnLeaveTheTable();
			if (gameview.gameObject.activeSelf)
			{
				// The seats are redrawn from joinedPlayers with false, so the player watches the
				// table without a seat.
				gameview.SetJoinedPlayersSit(Singleton<GameManager>.Instance.joinedPlayers, false);
			}
		}
	}

	private void OnUserJoinedRoom(RoomData roomData, string username)
	{
		// Notices for other rooms change nothing.
		if (!roomData.getId().Equals(appwarp.GetInstance().myCurrentRoomId))
		{
			return;
		}
		// Every join in this room counts, this player's own included.
		totalJoinedUsers += 1;
		if (username.Equals(Singleton<GameManager>.Instance.iam.id))
		{
			Singleton<GameManager>.Instance.isIamJoinedInRoom = true;
			// Sat at the same time as another player whose join came first: the dabbo is theirs.
			if (totalJoinedUsers > 1 && Singleton<GameManager>.Instance.iam.hasDabbo)
			{
				// Example: A sits at count 0 and takes the dabbo, but B's join arrives first. A's
				// join then makes the count 2, so A drops the dabbo and saves again.
				PlayerStructure me = Singleton<GameManager>.Instance.iam;
				me.hasDabbo = false;
				Singleton<GameManager>.Instance.iam = me;
				appwarp.GetInstance().SetCustomUserData(me.id, Utility.ParsePlayerStructureToJson(me));
			}
			// This player is added with its data after any change to the dabbo.
			Singleton<GameManager>.Instance.AddJoinPlayer(Singleton<GameManager>.Instance.iam.id, Singleton<GameManager>.Instance.iam);
		}
		else
		{
			// The other player's data is requested and comes back through onGetLiveUserInfoDone.
			appwarp.GetInstance().GetLiveUserInfo(username);
		}
	}

	private void OnUserLeftRoom(RoomData roomData, string username)
	{
		if (roomData.getId().Equals(appwarp.GetInstance().myCurrentRoomId))
		{
			// The count drops for any leaver in this room, but only players in joinedPlayers are
			// removed.
			totalJoinedUsers -= 1;
			if (Singleton<GameManager>.Instance.joinedPlayers.ContainsKey(username))
			{
				Singleton<GameManager>.Instance.RemoveJoinedPlayer(username);
			}
		}
	}
	#endregion
}
