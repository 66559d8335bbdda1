using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.SimpleJSON;
using Newtonsoft.Json;
using System;

public class GameManager : Singleton<GameManager> {
    
    public GameObject tablePrefab;
	public tk2dSlicedSprite turnGlowSprite;
	public tk2dTextMesh turnState;
	public bool isNewUIManager;            //Flip Var
	public Sprite[] pictureSprites;        // For UI 
    public string userAmount;

    public int timerMaxValue = 1;
    /// <summary>
    /// Must be assigned before a room fills or frees a seat, because OpenOrCloseRoom writes into
    /// it.
    /// </summary>
    public Dictionary<string,object> myRoomProperties;

    PhotonView masterPhotonView;

    #region Common Variables
    private string _userAmount = "10000";       //Default User Amount
    private int _playerMoveTime = 20;           //Default Player SuffleTime
    private int _maxPlayerPerRoom = 5;         //Default Max User Per Room
 
    private Dictionary<string, List<int>> playersHand = new Dictionary<string, List<int>>();

	/// <summary>
	/// These defaults are replaced by the boot amount after each result and by every chaal or blind
	/// move.
	/// </summary>
	private float _currentChaalAmount = 80f;
	private float _minimumChaalAmount = 80f;
	private int _gameStartThreshold = 10;           //Default GameStartTime

    //This list will contains all the connected player details in this room
    private List<string> _connectedPlayersInThisRoom = new List<string>();

    //Flip variable to post check on GetLiveUser details done
    bool _isPlaceSelectedInTable = false;
    //Using to set current round User
    private PlayerStructure _iam;
    //Using to check whether i had created this room or not
    bool _amIRoomCreator = false;
    /// <summary>
    /// This is a table seat index, the same scale as playerPosition, not a local position.
    /// </summary>
    private int _currentUserTurnPos = 0;
    //This is using to check whether i am joined in room or not
    bool _isIamJoinedInRoom = false;
    // This is used to check whether i am taken the seat or not
    bool _isIamTakenSeat = false;
    // This variable tells us about whether user is login with facebook or not
    private bool _isLoginWithFB = false;

    //This is using to check whether game is running or not
	private bool _isGameRunning = false;

	private bool _isConnectionRecovering = false;
	private bool _isConnectionLost = false;
	#endregion

    #region Properties
    public string UserAmount
    {
		get{ return _userAmount;}
        set 
        {
			_userAmount = value;
			// Setting this also refreshes the money text in the main view.
			UIManager1.Instance.mainView.userMoney.text = string.Empty + value; 
        }
    }

    public int playerMoveTime
    {
        get { return _playerMoveTime; }
    }

    public int maxPlayerPerRoom
    {
        get { return _maxPlayerPerRoom; }
    }

    public bool isPlaceSelectedInTable {
        get { return _isPlaceSelectedInTable; }
        set { _isPlaceSelectedInTable = value; }
    }

    public List<string> connectedPlayersInThisRoom {
        get { return _connectedPlayersInThisRoom; }
        set { _connectedPlayersInThisRoom = value; }
    }

    public PlayerStructure iam {
        get { return _iam; }
        set { _iam = value; }
    }

    public bool amIRoomCreator {
        get { return _amIRoomCreator; }
        set { _amIRoomCreator = value; }
    }

    public int currentUserTurnPos
    {
        get { return _currentUserTurnPos; }
        set { _currentUserTurnPos = value; }
    }

    public bool isIamJoinedInRoom
    {
        get { return _isIamJoinedInRoom; }
        set { _isIamJoinedInRoom = value; }
    }

    public bool isIamTakenSeat
    {
        get { return _isIamTakenSeat; }
        set { _isIamTakenSeat = value; }
    }

    public bool isLoginWithFB
    {
        get { return _isLoginWithFB; }
        set { _isLoginWithFB = value; }
    }

	public float currentChaalAmount{
		get { return _currentChaalAmount; }
		set { _currentChaalAmount = value; }
	}

	public float minimumChaalAmount {
		get { return _minimumChaalAmount; }
		set { _minimumChaalAmount = value; }
	}

    public bool isGameRunning
    {
        get { return _isGameRunning; }
        set { _isGameRunning = value; }
    }

	public int gameStartThreshold{
		get { return _gameStartThreshold; }
		set{ _gameStartThreshold = value; }
	}
    #endregion

	private Dictionary<string,PlayerStructure> _joinedPlayers = new Dictionary<string, PlayerStructure>();
	public Dictionary<string,PlayerStructure> joinedPlayers{
		get{return _joinedPlayers;}
	}

	#region Connection Specific
	
	public bool isConnectionRecovering
	{
		get { return _isConnectionRecovering; }
		set { _isConnectionRecovering = value; }
	}
	
	public bool isConnectionLost
	{
		get { return _isConnectionLost; }
		set { _isConnectionLost = value; }
	}
	#endregion
	
	/// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // Only the master client creates the shared table as a Photon scene object. Other clients
        // find it after it arrives.
        if (PhotonNetwork.connected && PhotonNetwork.isMasterClient)
        {
            object[] initData = new object[]{};
            GameObject obj = PhotonNetwork.InstantiateSceneObject(tablePrefab.name,transform.position,Quaternion.identity,0,initData);
            masterPhotonView = obj.GetComponent<PhotonView>();
        }
        else if (PhotonNetwork.connected)
        {
            // masterPhotonView stays unset on these clients until GetObject finishes.
            // CallHandsGenerated needs it.
            StartCoroutine(GetObject());
        }
    }
    
    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start () {
        StartCoroutine("CheckInternetConnection");
        StartCoroutine(RequestOnlineUsers());
    }

    void OnEnable()
    {
        // Each handler added here is removed in OnDisable. Otherwise the static events would keep
        // calling this instance after it is disabled.
        ZoneRequestDelegate.onGetLiveUserInfoDone += OnGetLiveUserInfoDone;
        GameDelegate.onCardShufflingOver += OnCardShufflingOver;

		ConnectionRequestDelegate.onConnectToNetwork += OnConnectToNetwork;
		ConnectionRequestDelegate.onDisconnectToNetwork += OnDisconnectToNetwork;

		GameNetworkMessageDelegate.onGameStateDataReceived += OnGameStateDataReceived;
		GameDelegate.onTimerOver += OnTimerOver;
		GameNetworkMessageDelegate.onGameMoveDataReceived += OnGameMoveDataReceived;
		GameNetworkMessageDelegate.onGameResultDataReceived += OnGameResultDataReceived;
		GameNetworkMessageDelegate.onGameDabboData += OnGameDabboData;
		GameNetworkMessageDelegate.onGameStandUpDataReceived += OnGameStandUpDataReceived;
		GameNetworkMessageDelegate.onUserStateDataReceive += OnUserStateDataReceive;

		GameDelegate.onCollectBootAmount += OnCollectBootAmount;
		GameDelegate.onleaveTheTable += OnLeaveTheTable;
        ZoneRequestDelegate.onGetAllUserDone += OnGetAllUserDone;

    }

    void OnDisable()
    {
		ZoneRequestDelegate.onGetLiveUserInfoDone -= OnGetLiveUserInfoDone;
		GameDelegate.onCardShufflingOver -= OnCardShufflingOver;

		ConnectionRequestDelegate.onConnectToNetwork -= OnConnectToNetwork;
		ConnectionRequestDelegate.onDisconnectToNetwork -= OnDisconnectToNetwork;

		GameNetworkMessageDelegate.onGameStateDataReceived -= OnGameStateDataReceived;
		GameDelegate.onTimerOver -= OnTimerOver;
		GameNetworkMessageDelegate.onGameMoveDataReceived -= OnGameMoveDataReceived;
		GameNetworkMessageDelegate.onGameResultDataReceived -= OnGameResultDataReceived;
		GameNetworkMessageDelegate.onGameDabboData -= OnGameDabboData;
		GameNetworkMessageDelegate.onGameStandUpDataReceived -= OnGameStandUpDataReceived;

		GameDelegate.onCollectBootAmount -= OnCollectBootAmount;
		GameDelegate.onleaveTheTable -= OnLeaveTheTable;
        ZoneRequestDelegate.onGetAllUserDone -= OnGetAllUserDone;
		GameNetworkMessageDelegate.onUserStateDataReceive -= OnUserStateDataReceive;
    }
    
    /// <summary>
    /// Update this instance.
    /// </summary>
    void Update () {
        if (Input.GetKeyDown(KeyCode.Alpha9))
        {
            Utility.DebugJoinedPlayers(joinedPlayers);
        }
    }
	
    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="pauseStatus">If set to <c>true</c> pause status.</param>
    void OnApplicationPause(bool pauseStatus) {
		// Pausing only matters while seated. It leaves the room, and nothing rejoins on resume.
		if (!Instance.isIamJoinedInRoom) {
			return;	
		}
       if(pauseStatus)
       {
           ActionOnPause();
           UIManager1.Instance.ActionOnPause();
       }
    }
	
    /// <summary>
    /// Sets the identifier and name of the user in current logged in time.
    /// </summary>
    /// <param name="userName">User name.</param>
    /// <param name="amount">Amount.</param>
    public void  SetIdAndUserName(string id,string userName,float amount,bool isPlayingAsGuest,string profilePicture)
    {
        // The picture is stored URI-escaped. Example: a space becomes %20.
        profilePicture = Uri.EscapeUriString(profilePicture);
        iam = new PlayerStructure(id,userName, -1, 1, amount,isPlayingAsGuest,profilePicture, string.Empty);
    }
	
    /// <summary>
    /// Sets my name of the room i have joined.
    /// </summary>
    /// <param name="roomId">Room id.</param>
    public void SetMyRoomId(string roomId)
    {
        PlayerStructure tempPlayer = iam;
        tempPlayer.roomId = roomId;
        iam = tempPlayer;
        
        // iam and my entry in joinedPlayers are both written, since either one may be read
        // afterwards.
        if (joinedPlayers.ContainsKey(iam.id))
        {
            tempPlayer = joinedPlayers[iam.id];
            tempPlayer.roomId = roomId;
            joinedPlayers[iam.id] = tempPlayer;
        }
    }
    
    /// <summary>
    /// Sets my amount specified by dealer.
    /// </summary>
    /// <param name="amount">Amount.</param>
    public void SetMyAmount(float amount)
    {
        PlayerStructure tempPlayer = iam;
        tempPlayer.totalAmountHave = amount;
        iam = tempPlayer;

        if (joinedPlayers.ContainsKey(iam.id))
        {
            tempPlayer = joinedPlayers[iam.id];
            tempPlayer.totalAmountHave = amount;
            joinedPlayers[iam.id] = tempPlayer;
        }
    }
    /// <summary>
    /// Sets my boot amount.
    /// </summary>
    /// <param name="amount">Amount.</param>
	public void SetMyBootAmount(float amount)
	{
		PlayerStructure tempPlayer = iam;
		// The cast drops the fraction: 12.9 becomes 12.
		tempPlayer.bootAmount = (int)amount;
		iam = tempPlayer;
		
		if (joinedPlayers.ContainsKey(iam.id))
		{
			tempPlayer = joinedPlayers[iam.id];
			tempPlayer.bootAmount = (int)amount;
			joinedPlayers[iam.id] = tempPlayer;
		}
	}

	public void UpdateHands(int value){
		if (joinedPlayers.ContainsKey(iam.id))
		{
			PlayerStructure tempPlayer = iam;
			tempPlayer.handsPlayed = value;
			iam = tempPlayer;
			joinedPlayers[iam.id] = tempPlayer;
		}	
	}


	public void UpdateTokenSpent(float value){
		if (joinedPlayers.ContainsKey(iam.id))
		{
			PlayerStructure tempPlayer = iam;
			tempPlayer.tokenSpent = value;
			iam = tempPlayer;
			joinedPlayers[iam.id] = tempPlayer;
		}	
	}

	public void UpdateHandsWon(int value){
		if (joinedPlayers.ContainsKey(iam.id))
		{
			PlayerStructure tempPlayer = iam;
			tempPlayer.handsWon = value;
			iam = tempPlayer;
			joinedPlayers[iam.id] = tempPlayer;
		}	
	}

    /// <summary>
    /// For getting amount of user(Me,Other)
    /// </summary>
    /// <returns>User amount.</returns>
    /// <param name="userId">User identifier.</param>
    public float GetUserAmount(string userId)
    {
        // iam is checked first. An id that is neither me nor joined reports 0.
        if (userId.Equals(iam.id))
        {
            return iam.totalAmountHave;
        }

        if (joinedPlayers.ContainsKey(userId))
        {
            return joinedPlayers[userId].totalAmountHave;
        }

        return 0.0f;
    }

    /// <summary>
    /// Sets the guest profile picture.
    /// </summary>
    /// <param name="pictureID">Picture I.</param>
    public void SetGuestProfilePicture(int pictureID)
    {
         PlayerStructure tempPlayer = iam;
         tempPlayer.profilePictureID = pictureID.ToString();
         iam = tempPlayer;
    }
    
    /// <summary>
    /// Calls the hands generated for each user.
    /// </summary>
    /// <param name="playersHand">Players hand.</param>
    public void CallHandsGenerated(byte[] playersHand)
    {
        // PhotonTargets.All runs the RPC on the sender too.
        masterPhotonView.RPC("HandsGenerated", PhotonTargets.All, playersHand);
    }
    
    /// <summary>
    /// Sets the connected players in this room.
    /// </summary>
    /// <param name="players">Players.</param>
    public void SetConnectedPlayersInThisRoom(string[] players)
    {
        // The existing list is refilled rather than replaced, so references held elsewhere see the
        // new names.
        connectedPlayersInThisRoom.Clear();
        foreach (string player in players) 
        {
            connectedPlayersInThisRoom.Add(player);
        }
    }

    #region JoinPlayer And LeavePlayer Actions
    /// <summary>
    /// Updates the player custom data added into our _joinedPlayer.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="player">Player.</param>
    public void UpdatePlayerCustomData(string id,PlayerStructure player)
    {
		PlayerStructure tempPlayer = player;
		if(joinedPlayers.ContainsKey(iam.id))
		{
			tempPlayer.playerLocalPosition = Utility.GetOtherPlayerPositionRelativeToMyPosition(iam.playerPosition, tempPlayer.playerPosition);
		}
		else
		{
			tempPlayer.playerLocalPosition = Utility.GetOtherPlayerPositionRelativeToMyPosition(iam.playerLocalPosition, tempPlayer.playerPosition);
		}

        // The indexer adds or replaces the entry. CheckForMeUpdate gets the player as passed,
        // without the computed local position.
        _joinedPlayers[id] = tempPlayer;
        CheckForMeUpdate(id, player);
    }
    
    /// <summary>
    /// Adds the joining player.
    /// </summary>
    /// <param name="id">Identifier.</param>
    /// <param name="player">Player.</param>
    public void AddJoinPlayer(string id, PlayerStructure player)
    {
        PlayerStructure tempPlayer = player;
		
		// My own entry keeps the local position it came with. Every other player's position is
		// relative to me.
		if(!iam.id.Equals(id))
		{
			if(joinedPlayers.ContainsKey(iam.id))
			{
				tempPlayer.playerLocalPosition = Utility.GetOtherPlayerPositionRelativeToMyPosition(iam.playerPosition, tempPlayer.playerPosition);
			}
			else
			{
				tempPlayer.playerLocalPosition = Utility.GetOtherPlayerPositionRelativeToMyPosition(iam.playerLocalPosition, tempPlayer.playerPosition);
			}
		}
		

        // Dictionary.Add throws if this id is already joined. Existing entries go through
        // UpdatePlayerCustomData.
        _joinedPlayers.Add(id, tempPlayer);
        CheckForMeUpdate(id, tempPlayer);
        // All seats taken: Play Now no longer finds this room.
        if (joinedPlayers.Count == maxPlayerPerRoom)
        {
            OpenOrCloseRoom(appwarp.GetInstance().myCurrentRoomId, false);
        }
        
        if (!isNewUIManager)
        {
            UIManager.Instance.gameview.AddPlayerToSeat(tempPlayer, tempPlayer.playerLocalPosition);
        }
        else
        {
			UIManager1.Instance.gameview.AddPlayerToSeat(tempPlayer, tempPlayer.playerLocalPosition);
        }

        if (iam.id.Equals(id))
        {
            // My seat has just become known, so every local position is recomputed relative to it
            // before the seat views are rebuilt from joinedPlayers.
            UpdateAllJoinedPlayerLocalPositionRelativeToMe(ref _joinedPlayers);
            if (!isNewUIManager)
            {
                UIManager.Instance.gameview.ClearJoinedPlayersView();
                UIManager.Instance.gameview.SetJoinedPlayersSit(joinedPlayers);
            }
            else
            {
				UIManager1.Instance.gameview.ClearJoinedPlayersView();
				UIManager1.Instance.gameview.SetJoinedPlayersSit(joinedPlayers, true);
                if(isLoginWithFB)
				    UIManager1.Instance.gameview.SetInviteFriendViewToEmptySit();
            }
        }
    }
    
    /// <summary>
    /// Removes the player who already joined into the seat.
    /// </summary>
    /// <param name="id">Identifier.</param>
    public void RemoveJoinedPlayer(string id)
    {
        if (!isNewUIManager)
        {
            // id must be joined. The local position is read before the entry is removed.
            UIManager.Instance.gameview.RemovePlayerFromSit(joinedPlayers[id].playerLocalPosition);
        }
        else
        {
			UIManager1.Instance.gameview.RemovePlayerFromSit(joinedPlayers[id].playerLocalPosition);
        }
        _joinedPlayers.Remove(id);
        Singleton<TableInfo>.Instance.RemoveHand(id);
        // The room reopens only when it goes from full to one seat short. Example: with 5 seats, 4
        // joined after the removal.
        if (joinedPlayers.Count == maxPlayerPerRoom - 1)
        {
            OpenOrCloseRoom(appwarp.GetInstance().myCurrentRoomId, true);
        }
        
		// Only playing users are counted, so watchers do not keep a round alive.
		if (GetPlayingUserCount() == 1)
		{
			StopGameWhenUserIsAloneInRoom();
        }
    }
    #endregion

	/// <summary>
	/// Gets the joied player based on id.
	/// </summary>
	/// <returns>The joied player.</returns>
	/// <param name="id">Identifier.</param>
	public PlayerStructure GetJoiedPlayer(string id)
	{
		return new PlayerStructure();
	}
    
    /// <summary>
    /// Gets the player identifier based on position.
    /// </summary>
    /// <returns>The player identifier position based on.</returns>
    /// <param name="pos">Position.</param>
    /// <param name="isLocal"> for user local position.</param>
    public string GetPlayerIdBasedOnPosition(int pos, bool isLocal = false)
    {
        string tempPlayerId = string.Empty;
        foreach(KeyValuePair<string,PlayerStructure> kvp in joinedPlayers)
        {
            if (isLocal)
            {
                if (kvp.Value.playerLocalPosition.Equals(pos))
                {
                    tempPlayerId = kvp.Value.id;
                    break;
                }
                continue;
            }
            if (kvp.Value.playerPosition.Equals(pos))
            {
                tempPlayerId = kvp.Value.id;
                break;
            }  
        }
        return tempPlayerId;
    }
    
    /// <summary>
    /// Sets my sit index.
    /// </summary>
    /// <param name="sitIndex">Sit index.</param>
    public void SetMySitIndex(int sitIndex)
    {
        // Only iam changes here. My joined entry, if there is one, keeps its old seat.
        PlayerStructure tempPlayer = iam;
        tempPlayer.playerPosition = sitIndex;
        iam = tempPlayer;
    }
    
    #region In Game Logic
    
    #region Daboo
    /// <summary>
    /// Sets the daboo to me.
    /// </summary>
    public void SetDabboToMe()
    {
        PlayerStructure tempPlayer = iam;
        tempPlayer.hasDabbo = true;
        iam = tempPlayer;
        
        if (joinedPlayers.ContainsKey(iam.id))
        {
            tempPlayer = joinedPlayers[iam.id];
            tempPlayer.hasDabbo = true;
            joinedPlayers[iam.id] = tempPlayer;            
        }
		          
    }

    /// <summary>
    /// Resets the daboo to me.
    /// </summary>
    public void ResetDabboToMe()
    {
        PlayerStructure tempPlayer = iam;
        tempPlayer.hasDabbo = false;
        iam = tempPlayer;

        tempPlayer = joinedPlayers[iam.id];
        tempPlayer.hasDabbo = false;
        joinedPlayers[iam.id] = tempPlayer;
    }
    
    /// <summary>
    /// Sets the daboo of computer.
    /// </summary>
    /// <param name="playerHandler">Player handler.</param>
    public void SetOrResetUserDabbo(string userId,bool isSet)
    {
        // userId must be joined.
        PlayerStructure tempPlayer = joinedPlayers[userId];
        tempPlayer.hasDabbo = isSet;
        joinedPlayers[userId] = tempPlayer;

        if (userId.Equals(iam.id))
        {
            tempPlayer = iam;
            tempPlayer.hasDabbo = isSet;
            iam = tempPlayer;
        }
    }
    #endregion

    /// <summary>
    /// Gets the connected players details.
    /// </summary>
    public void GetConnectedPlayersDetails()
    {
        // Each request is answered asynchronously in OnGetLiveUserInfoDone, which adds the player.
        foreach(string userName in connectedPlayersInThisRoom)
        {
            GetUserDetail(userName);
        }
    }
    
    /// <summary>
    /// Gets the position of the next turn user.
    /// </summary>
    /// <returns>The next turn user position.</returns>
    /// <param name="currentUserPos">Current user position.</param>
    public int GetNextTurnUserPos(int currentUserPos)
    {
		// Seats are read in the order the sorted dictionary gives them. The first pass takes the
		// first playing seat after currentUserPos. The second pass wraps round to the first
		// playing seat. Example, with seats in ascending order and seats 0, 2 and 4 playing: from
		// 2 the next is 4, and from 4 it wraps to 0.
		Dictionary<string,PlayerStructure> players = Utility.SortJoinedPlayerBasedOnPosition(joinedPlayers,false);
        List<PlayerStructure> playersList = new List<PlayerStructure>(players.Values);
        for (int i = 0; i < playersList.Count; i++)
        {
            if (playersList[i].playerPosition > currentUserPos)
            {
                if (playersList[i].isPlaying)
                {
                    return playersList[i].playerPosition;
                }
            }
        }

        for (int j = 0; j < playersList.Count; j++)
        {
            if (playersList[j].isPlaying)
            {
                return playersList[j].playerPosition;
            }
        }

        // Returns 0 when nobody is playing, which is the same value as seat 0.
        return 0;
    }

    /// <summary>
    /// Determines whether the this instance is any user aquired dabbo.
    /// </summary>
    /// <returns><c>true</c> if this instance is any user aquired dabbo; otherwise, <c>false</c>.</returns>
    public bool IsAnyUserAquiredDabbo()
    {
        foreach(KeyValuePair<string,PlayerStructure> kvp in joinedPlayers)
        {
            if (kvp.Value.hasDabbo)
            {
                return true;
            }
        }
        return false;
    }
    
	/// <summary>
	/// Determines whether this instance is this seat is aquired.
	/// </summary>
	/// <returns><c>true</c> if this instance is this seat is aquired the specified seatIndex; otherwise, <c>false</c>.</returns>
	/// <param name="seatIndex">Seat index.</param>
	public bool IsThisSeatIsAquired(int seatIndex)
	{
		foreach(KeyValuePair<string,PlayerStructure> kvp in _joinedPlayers)
		{
			if (kvp.Value.playerPosition.Equals(seatIndex))
			{
				return true;
			}
		}
		return false;
	}
	
	#region Connection Break Related

	/// <summary>
	/// Checks for dabbo transfer when dabbo user left.
	/// This condition is especifically when the user who has turn left the game
	/// </summary>
	/// <param name="userId">User identifier.</param>
	public void CheckForTransferTurnOnDabboUserLeftWhoHasTurn(string userName)
	{
		string whoHasTurn = GetPlayerIdBasedOnPosition(currentUserTurnPos);
		string whoIsExceptedToHasTurn = GetPlayerIdBasedOnPosition(GetNextTurnUserPos(currentUserTurnPos));


		if (userName.Equals(whoHasTurn) && GetPlayingUserCount() > 2)
		{
			// The dummy move passes the turn to the next playing seat with a stake of 0. With two
			// or fewer playing, no turn is handed on here.
			MoveData dummyMove = new MoveData(userName,whoIsExceptedToHasTurn,0,false,false,false,false,true);
			Singleton<NetworkMessageManager>.Instance.SendGameMoveData(dummyMove);
		}
	}

   #endregion

    /// <summary>
    /// Resets all game fixtures.
    /// </summary>
    public void ResetAllGameFixtures()
    {
        // After clearing, my not-playing, no-dabbo state is published to AppWarp, so other clients
        // reading my live info see it.
        joinedPlayers.Clear();
        Singleton<TableInfo>.Instance.ClearAllHands();
        UIManager1.Instance.ClearHiddenView();
		UIManager1.Instance.controlView.HideView();

		PlayerStructure tempPlayer = iam;
		tempPlayer.hasDabbo = false;
		tempPlayer.isPlaying = false;
		iam = tempPlayer;
        
        appwarp.GetInstance().SetCustomUserData(GameManager.Instance.iam.id,Utility.ParsePlayerStructureToJson(Instance.iam));
    }
    
    /// <summary>
    /// Stands up me from this room.
    /// </summary>
    public void StandUpMeFromThisRoom()
    {
        ResetDabboToMe();
        UpdateJoinedPlayerIsPlaying(false, iam.id);
        appwarp.GetInstance().SetCustomUserData(GameManager.Instance.iam.id,Utility.ParsePlayerStructureToJson(Instance.iam));
        
		UIManager1.Instance.gameview.RemovePlayerFromSit(joinedPlayers[iam.id].playerLocalPosition);
        _joinedPlayers.Remove(iam.id);
        Singleton<TableInfo>.Instance.RemoveHand(iam.id);

        UIManager1.Instance.gameview.ClearJoinedPlayersView();
        UIManager1.Instance.gameview.SetJoinedPlayersSit(joinedPlayers,false);
    }
    
    /// <summary>
    /// Determines whether this instance can update daboo, which user name is specified.
    /// </summary>
    /// <returns><c>true</c> if this instance can update daboo the specified userName; otherwise, <c>false</c>.</returns>
    /// <param name="userName">User name.</param>
    public bool CanUpdateDaboo(string userName)
    {
        List<int> positions = new List<int>();
        
        foreach (KeyValuePair<string,PlayerStructure> kvp in joinedPlayers)
        {
            positions.Add(kvp.Value.playerLocalPosition);
        }
        positions.Sort();
        
        // This needs at least two joined players. It is true when the user holds the second-lowest
        // local position. userName must be a joined id.
        if (positions[1] == joinedPlayers[userName].playerLocalPosition)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Determines whether this instance can i set daboo.
    /// </summary>
    /// <returns><c>true</c> if this instance can i set daboo; otherwise, <c>false</c>.</returns>
    public bool CanISetDaboo()
    {
        // joinedPlayers must not be empty, or the last-index lookup throws.
        List<int> positions = new List<int>();
        
        foreach (KeyValuePair<string,PlayerStructure> kvp in joinedPlayers)
        {
            positions.Add(kvp.Value.playerLocalPosition);
        }
        positions.Sort();
        
        if (positions[positions.Count - 1] == GetDabooPlayer().playerLocalPosition)
        {
            return true;
        }
        return false;
    }
    
    /// <summary>
    /// Gets the daboo player.
    /// </summary>
    /// <returns>The daboo player.</returns>
    public PlayerStructure GetDabooPlayer()
    {
        foreach (KeyValuePair<string,PlayerStructure> kvp in joinedPlayers)
        {
            if (kvp.Value.hasDabbo)
            {
                return kvp.Value;
            }
        }
        return iam;
    }
    
    /// <summary>
    /// Checks for whether i am updated.
    /// </summary>
    /// <param name="userId">User identifier.</param>
    /// <param name="player">Player.</param>
    void CheckForMeUpdate(string userId, PlayerStructure player)
    {
        // Only these fields are copied into iam. isPlaying, playerLocalPosition, roomId and the
        // hand statistics stay as iam had them.
        if (userId.Equals(iam.id))
        {
            PlayerStructure tempPlayer = iam;
            tempPlayer.id = player.id;
            tempPlayer.name = player.name;
            tempPlayer.playerPosition = player.playerPosition;
            tempPlayer.totalAmountHave = player.totalAmountHave;
            tempPlayer.hasDabbo = player.hasDabbo;
            tempPlayer.profilePictureID = player.profilePictureID;
            iam = tempPlayer;
        }
    }

    #region Appwarp Related
    
    /// <summary>
    /// Gets my user details.
    /// </summary>
    /// <param name="userName">User name.</param>
    void GetUserDetail(string userName)
    {
        appwarp.GetInstance().GetLiveUserInfo(userName);
    }
    #endregion

    /// <summary>
    /// Gets the playing user count who played game at time of joining.
    /// </summary>
    /// <returns>The playing user count.</returns>
    public int GetPlayingUserCount()
    {
        int count = 0;
        foreach (KeyValuePair<string,PlayerStructure> kvp in joinedPlayers)
        {
            if (kvp.Value.isPlaying)
            {
                count++;
            }
        }
        
        return count;
    }
    
    /// <summary>
    /// Gets a value indicating whether this instance has user is played.
    /// </summary>
    /// <value><c>true</c> if this instance has user is played; otherwise, <c>false</c>.</value>
    public bool GetIsPlaying(string userId)
    {
        if (joinedPlayers.ContainsKey(userId))
        {
            return joinedPlayers[userId].isPlaying;
        }
        return false;
    }

    #region Private Base Method
    /// <summary>
    /// Updates all joined player local position relative to me.
    /// </summary>
    /// <param name="players">Players.</param>
    void UpdateAllJoinedPlayerLocalPositionRelativeToMe(ref Dictionary<string,PlayerStructure> players)
    {
        // The keys are copied first because the loop writes back into the same dictionary. Writing
        // while enumerating it directly can invalidate the enumerator.
        List<string> userIds = new List<string>(players.Keys);
        foreach(string userId in userIds)
        {
            PlayerStructure temp = players[userId];
            temp.playerLocalPosition = Utility.GetOtherPlayerPositionRelativeToMyPosition(iam.playerPosition, temp.playerPosition);
            players[userId] = temp;	
            CheckForMeUpdate(userId,temp);
        }
    }
    
    /// <summary>
    /// Updates the joined player is playing when game is started or stopped.
    /// </summary>
    /// <param name="isPlaying">If set to <c>true</c> is playing.</param>
    /// <param name="userId">User identifier.</param>
    void UpdateJoinedPlayerIsPlaying(bool isPlaying,string userId = "")
    {
        PlayerStructure tempPlayer;
        if (userId.Equals(string.Empty))
        {
            List<string> userIds = new List<string>(_joinedPlayers.Keys);
            foreach(string userID in userIds)
            {
                tempPlayer = _joinedPlayers[userID];
                tempPlayer.isPlaying = isPlaying;
                _joinedPlayers[userID] = tempPlayer;
                
                if (userID.Equals(iam.id))
                {
                    tempPlayer = iam;
                    tempPlayer.isPlaying = isPlaying;
                    iam = tempPlayer;
                }
            }
        }
        else
        {
			if(isIamJoinedInRoom == false)
			{
				if (userId == iam.id)
				{
					return;
				}
			}

            tempPlayer = _joinedPlayers[userId];
            tempPlayer.isPlaying = isPlaying;
            _joinedPlayers[userId] = tempPlayer;
            
            if (userId.Equals(iam.id))
            {
                tempPlayer = iam;
                tempPlayer.isPlaying = isPlaying;
                iam = tempPlayer;
            }
        }
    }

    /// <summary>
    /// Updates the joined player is playing when player is joining at the time of game is in running condition.
    /// </summary>
    /// <returns>The joined player is playing.</returns>
    /// <param name="player">Player.</param>
    /// <param name="isPlaying">If set to <c>true</c> is playing.</param>
    PlayerStructure UpdateJoinedPlayerIsPlaying(PlayerStructure player,bool isPlaying)
    {
        // Returns the changed copy, and the caller has to store it. iam is updated only when the
        // player is me.
        PlayerStructure tempPlayer = player;
        tempPlayer.isPlaying = isPlaying;
        
        if (player.id.Equals(iam.id))
        {
            PlayerStructure temp = iam;
            temp.isPlaying = isPlaying;
            iam = temp;
        }
        return tempPlayer;
    }
    
    /// <summary>
    /// Aquires the next turn position.
    /// </summary>
    void AquireNextTurnPosition()
    {
        // At least one joined user must be playing. Otherwise no id is found and the lookup
        // throws.
        int nextUserPos = GetNextTurnUserPos(currentUserTurnPos);
        string nextPlayerId = GetPlayerIdBasedOnPosition(nextUserPos);
        PlayerStructure player = joinedPlayers[nextPlayerId];
        UIManager1.Instance.gameview.AddTurnAnimationToSeat(player.playerLocalPosition);
        
        if (player.id.Equals(iam.id))
        {
            // With two playing users the Show button stays. With more, all buttons are shown and
            // then Show is hidden.
            if (GetPlayingUserCount() == 2)
                UIManager1.Instance.controlView.ShowAllButtons();
            else 
            {
				UIManager1.Instance.controlView.ShowAllButtons();
				UIManager1.Instance.controlView.SetShowButtonVisibility(false);
            }
			UIManager1.Instance.controlView.ShowView(false);
        }
        
		UIManager1.Instance.gameview.StopTimer();
		UIManager1.Instance.gameview.StartTimer(player.id);
        currentUserTurnPos = nextUserPos;
    }
    
    /// <summary>
    /// Aquires the turn.
    /// </summary>
    /// <param name="turnPlayer">Turn player.</param>
    /// <param name="nextTurnPlayer">Next turn player.</param>
    /// <param name="isBlindState">If set to <c>true</c> is blind state.</param>
    /// <param name="isChal">If set to <c>true</c> is chal.</param>
    void AquireTurn(string turnPlayer,string nextTurnPlayer,bool isBlindState = false,bool isChal = false)
    {
        // A pack or a time-out passes the last bet's state on, so the stake is not halved or doubled for it.
        isLastBetBlind = isBlindState;
        UIManager1.Instance.gameview.RemoveTurnAnimationToSeat(joinedPlayers[turnPlayer].playerLocalPosition);
        UIManager1.Instance.gameview.AddTurnAnimationToSeat(joinedPlayers[nextTurnPlayer].playerLocalPosition);

        if (nextTurnPlayer.Equals(iam.id))
        {
			UIManager1.Instance.controlView.isPreviousUserBlind = isBlindState;
			// The stake is kept per view, blind or seen. A seen player following a blind bet pays
			// double, and a blind player following a seen bet pays half. Example: after a blind
			// bet of 80, a seen player's chaal becomes 160. After a seen bet of 80, a blind
			// player's chaal becomes 40. Only the client whose turn it is adjusts its own
			// currentChaalAmount.
			if(isBlindState == false && UIManager1.Instance.controlView.isBlind == true){
				currentChaalAmount /= 2.0f;
			}
			else if(isBlindState == true && UIManager1.Instance.controlView.isBlind == false){
				currentChaalAmount *= 2.0f;
			}

            // ShowView follows isChal only with more than two players.
            if (GetPlayingUserCount() == 2)
            {
				UIManager1.Instance.controlView.ShowAllButtons();
				UIManager1.Instance.controlView.ShowView(false);
            }
            else
            { 
				UIManager1.Instance.controlView.ShowAllButtons();
				UIManager1.Instance.controlView.SetShowButtonVisibility(false);
				UIManager1.Instance.controlView.ShowView(isChal);
            }
        }

        UIManager1.Instance.gameview.StopTimer();
        UIManager1.Instance.gameview.StartTimer(joinedPlayers[nextTurnPlayer].id);
        // The next turn is worked out again from the previous currentUserTurnPos, not taken from
        // nextTurnPlayer's seat. A packed or timed-out player must already be marked not playing
        // before this call, or their seat would be picked again.
        currentUserTurnPos = GetNextTurnUserPos(currentUserTurnPos);
    }
    
	void AquireDummyTurn(string turnPlayer, string nextTurnPlayer){
		
		// The player whose turn is being passed on may already be gone from joinedPlayers. Their
		// seat animation is only cleared while they are still there. nextTurnPlayer must be
		// joined.
		if (joinedPlayers.ContainsKey(turnPlayer))
		{
			UIManager1.Instance.gameview.RemoveTurnAnimationToSeat(joinedPlayers[turnPlayer].playerLocalPosition);
		}
		UIManager1.Instance.gameview.AddTurnAnimationToSeat(joinedPlayers[nextTurnPlayer].playerLocalPosition);
		
		if (nextTurnPlayer.Equals(iam.id))
		{
			if (GetPlayingUserCount() == 2)
			{
				UIManager1.Instance.controlView.ShowAllButtons();
			}
			else
			{ 
				UIManager1.Instance.controlView.ShowAllButtons();
				UIManager1.Instance.controlView.SetShowButtonVisibility(false);
			}
			UIManager1.Instance.controlView.ShowView(false);
		}
		
		UIManager1.Instance.gameview.StopTimer();
		UIManager1.Instance.gameview.StartTimer(joinedPlayers[nextTurnPlayer].id);
		currentUserTurnPos = GetNextTurnUserPos(currentUserTurnPos);
	}
    
    /// <summary>
    /// Checks for winner.
    /// </summary>
    void CheckForWinner()
    {
        GameResultData gameResultData;
        gameResultData = new GameResultData();

        // GetWinner must return at least one entry. When it returns several, the first id other
        // than mine is sent as winner. This runs only on the client that asked for the show, so
        // the result is sent once.
        Dictionary<string, BiteValue> playersHand = Singleton<TableInfo>.Instance.GetWinner();
        if (playersHand.Count > 1)
        {
            List<string> playersId = new List<string>(playersHand.Keys);
            
            for (int i = 0; i < playersId.Count; i++)
            {
                
                if (!playersId[i].Equals(iam.id))
                {
                    BiteValue temp = playersHand[playersId[i]];
                    gameResultData = new GameResultData(playersId[i], temp.biteName);
                    Singleton<NetworkMessageManager>.Instance.SendGameResultData(gameResultData);
                    break;
                }
            }          
        }
        else
        {
            List<string> playersId = new List<string>(playersHand.Keys);
            BiteValue temp = playersHand[playersId[0]];
            gameResultData = new GameResultData(playersId[0], temp.biteName);
            Singleton<NetworkMessageManager>.Instance.SendGameResultData(gameResultData);
        }
        print(gameResultData.winnerId + " : " + gameResultData.handStatus);
    }
    
    /// <summary>
    /// Stops the game when user is alone in room.
    /// </summary>
    void StopGameWhenUserIsAloneInRoom()
    {
		// The isGameRunning guard means a second departure in the same round does not send a
		// result again.
		if (isGameRunning)
		{
  		 	isGameRunning = false;
			UIManager1.Instance.gameview.StopTimer();
	        
			// Only the player left playing wins; a watcher or a packed player just stops the round.
			if (GetIsPlaying(iam.id))
			{
				GameResultData gameResultData = new GameResultData(iam.id, string.Empty);
				Singleton<NetworkMessageManager>.Instance.SendGameResultData(gameResultData);
			}

			UIManager1.Instance.controlView.HideView();
			UIManager1.Instance.controlView.HideAllButtons();

			CardSuffler.Instance.StopAllGameCoroutines();

           // A watcher is not in joinedPlayers, so it must not take the dabbo of a table it is not seated at.
           if (isIamJoinedInRoom)
               StartCoroutine("ProcessForCorrectDabbo");
		}

    }
    #endregion

    #region OpenRoom 
    /// <summary>
    /// For Opening and closing the room.
    /// </summary>
    /// <param name="roomId">Room identifier.</param>
    /// <param name="isOpen">If set to <c>true</c> is open.</param>
    void OpenOrCloseRoom(string roomId,bool isOpen)
    {
        // The property stores the opposite of isOpen: opening sets "isRoomFull" to "false".
        // myRoomProperties must already be assigned.
        string value ="false";
        
        if (!isOpen)
        {
            value = "true";
        }
        
        myRoomProperties["isRoomFull"] = value;
        appwarp.GetInstance().UpdateRoomProps(roomId, myRoomProperties);
    }
    #endregion

    #region Reset
    /// <summary>
    /// Resets the game manager fixtures.
    /// </summary>
    void ResetGameManagerFixtures()
    {
		// The stake goes back to the table's boot amount after every result.
		currentChaalAmount = Singleton<TableInfo>.Instance.BootAmount;
        UIManager1.Instance.ClearHiddenView();
    }
    #endregion
    #endregion

	/// <summary>
	/// Checks the is amount set to me.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	/// <param name="amount">Amount.</param>
	public void CheckIsAmountSetToMe(string userId,float amount,bool isAboutPurchase = false)
	{
		// amount is a debit from my own money: 80 taken from 1000 leaves 920. A negative amount
		// adds money. Watchers and other players' ids change nothing.
		if (!GameManager.Instance.isIamJoinedInRoom)
			return;

		if (userId.Equals(iam.id))
		{
			DataManager.instance.UpdateAmount(-amount);

			// Purchases change the balance but not tokenSpent. SetCrounWinner ranks players by
			// tokenSpent.
			if (!isAboutPurchase)
			{
				GameManager.Instance.UpdateTokenSpent(GameManager.Instance.iam.tokenSpent + amount);
			}

			float temp = GetUserAmount(iam.id);
			temp = temp - amount;
			SetMyAmount(temp);
			
			// Seat view 0 shows my amount.
			UIManager1.Instance.gameview.playerSits[0].GetComponent<PlayerSit>().playerAmount.text = "$" + GameManager.Instance.iam.totalAmountHave;
		}
	}
	
	/// <summary>
	/// Checks for pack.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	public void CheckForPack(MoveData moveData,bool isCalledExternal = false)
	{
        if (isCalledExternal)
        {
            // Cleared again after the pack move has been handled.
            isCheckForPackActionIsTaken = true;
        }

		if (GetPlayingUserCount() == 2)
		{
         
			UIManager1.Instance.gameview.StopTimer();
			if (moveData.playerId.Equals(iam.id))
			{
				// Only the client of the player who packed sends the result naming the other
				// player. This way the result is sent once, not by both clients.
				GameResultData gameResultData = new GameResultData(moveData.nextPlayerId, string.Empty);
				Singleton<NetworkMessageManager>.Instance.SendGameResultData(gameResultData);	
			}

			// Every client marks itself not playing, the winner included. The round is over, so
			// nobody keeps a turn.
			UpdateJoinedPlayerIsPlaying(false, moveData.playerId);
			UpdateJoinedPlayerIsPlaying(false, iam.id);
		}
		else
		{
			UpdateJoinedPlayerIsPlaying(false, moveData.playerId);
			
			if(GetPlayingUserCount() > 1)
			{
				AquireTurn(moveData.playerId, moveData.nextPlayerId, isLastBetBlind);
			}
		}
	}

	private bool isCheckForPackActionIsTaken=false;
	/// <summary>
	/// Starts true, like at every round start, so a pack before any bet passes on a blind state.
	/// </summary>
	private bool isLastBetBlind = true;

	/// <summary>
	/// Actions if AppPause.
	/// </summary>
    public void ActionOnPause()
    {
		Instance.isIamJoinedInRoom = false;
		Instance.amIRoomCreator = false;
		UIManager1.Instance.controlView.HideView();
		// Unsubscribing comes before leaving, so no more room events reach this client.
		appwarp.GetInstance().UnSubscribeRoom(appwarp.GetInstance().myCurrentRoomId);
		appwarp.GetInstance().LeaveRoom(appwarp.GetInstance().myCurrentRoomId);
    }
    /// <summary>
    /// Gets my friend if i am in online else send empty friend.
    /// </summary>
    /// <returns>My friend.</returns>
    /// <param name="user">User.</param>
    FacebookFriend GetFriendIfItIS(string user)
    {
        if (Singleton<FacebookManager>.Instance.appInstalledFacebookFriends != null)
        {
            foreach (FacebookFriend item in Singleton<FacebookManager>.Instance.appInstalledFacebookFriends)
            {
                if (user.Equals(item.id))
                {
                    return item;
                }
            }
        }
        // Returns a placeholder with blank fields when the list is null or has no match. Callers
        // test its id.
        return new FacebookFriend(string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,false,string.Empty,string.Empty);
    }

    /// <summary>
    /// Checks for online.
    /// </summary>
    /// <param name="friend">Friend.</param>
    void CheckForOnline(FacebookFriend friend)
    {
        // A friend is announced only when going from offline to online. Friends not in
        // appInFBFriends are never announced.
        if (Singleton<FacebookManager>.Instance.appInFBFriends.ContainsKey(friend.id) && !Singleton<FacebookManager>.Instance.appInFBFriends[friend.id])
        {
            Singleton<FacebookManager>.Instance.appInFBFriends[friend.id] = true;
            PopupManager.instance.messageList.Add(friend.firstName+" "+friend.lastName+ " is online");
        }
    }

    /// <summary>
    /// Checks for offline.
    /// </summary>
    /// <param name="users">Users.</param>
    void CheckForOffline(string[] users)
    {
        // The keys are copied because the loop writes values back into appInFBFriends.
        List <string> appFriendIds= new List<string>(Singleton<FacebookManager>.Instance.appInFBFriends.Keys);


        foreach(string user in appFriendIds)
        {
            if (Singleton<FacebookManager>.Instance.appInFBFriends[user] && !isUserInList(users,user))
            {
                PopupManager.instance.messageList.Add(GetName(user)+" is offline");
                Singleton<FacebookManager>.Instance.appInFBFriends[user]=false;
            }
        }
    }

    /// <summary>
    /// Determines whether this instance is user in list the specified users user.
    /// </summary>
    /// <returns><c>true</c> if this instance is user in list the specified users user; otherwise, <c>false</c>.</returns>
    /// <param name="users">Users.</param>
    /// <param name="user">User.</param>
    bool isUserInList(string[] users,string user)
    {
        foreach(string userx in users)
        {
            if (userx.Equals(user))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <returns>The name.</returns>
    /// <param name="id">Identifier.</param>
    string GetName(string id)
    {
        foreach (FacebookFriend friend in Singleton<FacebookManager>.Instance.appInstalledFacebookFriends)
        {
            if (friend.id.Equals(id))
            {
                return friend.firstName + "  " + friend.lastName;
            }
        }
        return string.Empty;
    }


    /// <summary>
    /// Requests the online users.
    /// </summary>
    /// <returns>The online users.</returns>
    IEnumerator RequestOnlineUsers()
    {
        // Runs for the object's lifetime. It asks every 10 seconds, and only for Facebook logins.
        // Replies arrive in OnGetAllUserDone.
        while(true)
        {
            if (isLoginWithFB)
             appwarp.GetInstance().GetOnlineUsers();
        
            yield return new WaitForSeconds(10f);
        }
    }

    #region Delegate
    /// <summary>
    /// Raises the on get all user done event.
    /// </summary>
    /// <param name="userEvent">User event.</param>
    void OnGetAllUserDone(AllUsersEvent userEvent)
    {
        if (userEvent.getResult() == WarpResponseResultCode.SUCCESS)
        {
            foreach (string user in userEvent.getUserNames())
            {
                FacebookFriend friend = GetFriendIfItIS(user);
                if (!friend.id.Equals(string.Empty))
                {
                    CheckForOnline(friend);
                }
            }
            CheckForOffline(userEvent.getUserNames());
        }
    }
    
    /// <summary>
    /// Raises the on get live user info done event.
    /// </summary>
    /// <param name="liveUser">Live user.</param>
    void OnGetLiveUserInfoDone(LiveUserInfoEvent liveUser)
    {
        // The custom data is passed both parsed and as raw text.
        PlayerStructure temp = Utility.ParseJsonToPlayerStructure(JSONNode.Parse(liveUser.getCustomData().ToString()), liveUser.getCustomData().ToString());

        if (isIamJoinedInRoom)
        {
            if (isGameRunning)
            {
               temp  = UpdateJoinedPlayerIsPlaying(temp, false);
            }
            else
            {
               temp = UpdateJoinedPlayerIsPlaying(temp, true);
            }
        }
        else
        {
            if (temp.id.Equals(iam.id))
            {
                temp = UpdateJoinedPlayerIsPlaying(temp, false);
            }
            else
            {
                temp = UpdateJoinedPlayerIsPlaying(temp, true);
            }
        }
		


		// A second live-info reply for the same id reaches Dictionary.Add and throws.
		AddJoinPlayer(temp.id, temp);
        
        // This fires once the info of every connected player has arrived and been added.
        if(connectedPlayersInThisRoom.Count.Equals(joinedPlayers.Count))
        {
           GameDelegate.RaiseOnAllJoinedUserLiveInfoDone(true);
        }

        // When the second player arrives, only the dabbo holder sends the start message, so the
        // game is started once.
        if(joinedPlayers.Count == 2)
        {
            if (Instance.iam.hasDabbo)
            {
                GameStateData gameStateData = new GameStateData(true,gameStartThreshold);
                Singleton<NetworkMessageManager>.Instance.SendGameStateData(gameStateData);
            }
        }

    }
    
    /// <summary>
    /// Raises the on card shuffling over event.
    /// </summary>
    void OnCardShufflingOver()
    {
        AquireNextTurnPosition();
    }

    #region Network Messeage Event

    /// <summary>
    /// Raises the on game state data received event.
    /// </summary>
    /// <param name="gameStateData">Game state data.</param>
    void OnGameStateDataReceived(GameStateData gameStateData)
	{
		if (gameStateData.isStart)
		{
            isGameRunning = true;

            // This coroutine was started by name, so it can be stopped by name here. Without the
            // stop, a pending self-assignment of the dabbo could fire in the middle of the round.
            StopCoroutine("ProcessForCorrectDabbo");
            // The first bet of every round counts as blind for the halving and doubling in
            // AquireTurn.
            isLastBetBlind = true;

			Singleton<TableInfo>.Instance.ClearAllHands();
            UpdateJoinedPlayerIsPlaying(true);

            // The first turn goes to the seat after the dabbo holder's seat.
            // AquireNextTurnPosition runs once shuffling is over and takes the next seat from
            // here.
            currentUserTurnPos = GetDabooPlayer().playerPosition;

            if(joinedPlayers.Count > 1)
            {
                CardSuffler.Instance.SuffleCard(gameStateData.gameStartThreshold);
            }
            
		}
		else if (!gameStateData.isStart)
		{
             isGameRunning = false;
			 UpdateJoinedPlayerIsPlaying(false);
		}
	}
	
	/// <summary>
	/// Raises the on timer over event.
	/// </summary>
	/// <param name="userId">User identifier.</param>
	public void OnTimerOver(string userId)
	{
		if (iam.id.Equals(userId))
		{
			// Only the client whose own timer ran out sends the time-out. The next seat is taken
			// from my seat.
			MoveData temp = new MoveData(userId,GetPlayerIdBasedOnPosition(GetNextTurnUserPos(iam.playerPosition)), 0, false, false, true, false,false);
			Singleton<NetworkMessageManager>.Instance.SendGameMoveData(temp);
			UIManager1.Instance.controlView.HideView();
			UIManager1.Instance.controlView.HideAllButtons();
		}
	}

	/// <summary>
	/// Raises the on game move data received event.
	/// </summary>
	/// <param name="moveData">Move data.</param>
	public void OnGameMoveDataReceived(MoveData moveData)
	{
		// Each branch needs exactly one flag set, or none for a plain chaal. A move with any other
		// mix of flags is ignored.
		if (!moveData.isBlind && !moveData.isPack &&  !moveData.isTimeExpired && !moveData.isShow && !moveData.isDummyMove)
		{
            currentChaalAmount = moveData.chaalToken;
			minimumChaalAmount = currentChaalAmount;

			CheckIsAmountSetToMe(moveData.playerId,currentChaalAmount,false);
			AquireTurn(moveData.playerId, moveData.nextPlayerId,false,true);
		}
        else if (moveData.isBlind && !moveData.isPack &&  !moveData.isTimeExpired && !moveData.isShow && !moveData.isDummyMove)
        {
            currentChaalAmount = moveData.chaalToken;
            minimumChaalAmount = currentChaalAmount;
            
            CheckIsAmountSetToMe(moveData.playerId,currentChaalAmount,false);
            AquireTurn(moveData.playerId, moveData.nextPlayerId,moveData.isBlind,false);
        }
		else if (!moveData.isBlind && moveData.isPack && !moveData.isTimeExpired &&  !moveData.isShow && !moveData.isDummyMove)
        {
            //Update Pack Checker
			CheckForPack(moveData);
            if(isCheckForPackActionIsTaken)
            {
                isCheckForPackActionIsTaken = false;
            }
		}
		else if (!moveData.isBlind && !moveData.isPack && moveData.isTimeExpired && !moveData.isShow && !moveData.isDummyMove)
		{
			if (GetPlayingUserCount() == 2)
			{
				UIManager1.Instance.gameview.StopTimer();
				if (moveData.playerId.Equals(iam.id))
				{
					GameResultData gameResultData = new GameResultData(moveData.nextPlayerId, string.Empty);
					Singleton<NetworkMessageManager>.Instance.SendGameResultData(gameResultData);	
				}
				UpdateJoinedPlayerIsPlaying(false, moveData.playerId);
				UpdateJoinedPlayerIsPlaying(false, iam.id);
			}
			else
			{
				// This has to run before AquireTurn, so that GetNextTurnUserPos skips the seat
				// that just packed or timed out.
				UpdateJoinedPlayerIsPlaying(false, moveData.playerId);
				
				if(GetPlayingUserCount() > 1)
				{
					AquireTurn(moveData.playerId, moveData.nextPlayerId, isLastBetBlind);
				}
			}
		}
		else if (!moveData.isBlind && !moveData.isPack &&  !moveData.isTimeExpired && moveData.isShow && !moveData.isDummyMove)
		{
            // A show costs the current chaal. The mover must still be joined.
            CheckIsAmountSetToMe(moveData.playerId,currentChaalAmount,false);
            StartCoroutine("ShowText", joinedPlayers[moveData.playerId].name);
			UIManager1.Instance.gameview.StopTimer();
			UIManager1.Instance.gameview.CallShowHands();



            // The other clients only show hands and leave the winner check to the player who asked
            // for the show.
            if(moveData.playerId.Equals(iam.id))
            {
                // After the show's chaal has reached the pot (PlayerSit.OnChal) and the hands were shown (ShowText).
                StartCoroutine(AfterSeconds(5.0f, CheckForWinner));
            }
		}
		else if (!moveData.isBlind && !moveData.isPack && !moveData.isTimeExpired && !moveData.isShow && moveData.isDummyMove)
		{
			AquireDummyTurn(moveData.playerId, moveData.nextPlayerId);
		}
	}
    
    /// <summary>
    /// Shows the text when quest to show card.
    /// </summary>
    /// <returns>The text.</returns>
    /// <param name="userName">User name.</param>
    IEnumerator ShowText(string userName)
	{
		CardSuffler.Instance.roundTextView.ShowView();
		CardSuffler.Instance.roundTextMessage.text = userName + " requested to show cards";
		yield return new WaitForSeconds(5.0f);
		CardSuffler.Instance.roundTextView.HideView();
	}
	
	/// <summary>
	/// Shows the state of the winner and card.
	/// </summary>
	/// <returns>The winner and card state.</returns>
	/// <param name="gameResultData">Game result data.</param>
	IEnumerator ShowWinnerAndCardState(string winnerId,string handStatus)
	{
		CardSuffler.Instance.roundTextView.ShowView();
        if(handStatus.Equals(string.Empty))
        {
           // Results sent without a hand name, such as a pack, a time-out or the last player left,
           // skip straight to the winner text after one frame.
           yield return 0; 
        }
        else
        {
		    CardSuffler.Instance.roundTextMessage.text =  string.Empty + handStatus;
		    yield return new WaitForSeconds(2.0f);
        }
		CardSuffler.Instance.roundTextMessage.text = joinedPlayers[winnerId].name + " Has Won The Round";
		yield return new WaitForSeconds(3.0f);
		CardSuffler.Instance.roundTextMessage.text = "Wait Until Next Round Start";
		Singleton<TableInfo>.Instance.gameAmountText.text = "$ 0";
	}

	
	/// <summary>
	/// Raises the on game result data received event.
	/// </summary>
	/// <param name="gameResultData">Game result data.</param>
	void OnGameResultDataReceived(GameResultData gameResultData)
	{
		isGameRunning = false;
		
		//Show Winner Effect
		StartCoroutine(ShowWinnerAndCardState(gameResultData.winnerId, gameResultData.handStatus));

		if (gameResultData.winnerId.Equals(iam.id))
		{
			// The pot is paid as a negative debit, so it adds to my amount. Example: 1000 held
			// with a pot of 500 gives 1500. Because isAboutPurchase is false, tokenSpent also
			// drops by the pot.
			CheckIsAmountSetToMe(gameResultData.winnerId, -Singleton<TableInfo>.Instance.GameAmount);
		}
		
        GameDelegate.RaiseOnUserWinGame(gameResultData.winnerId);

        if (Instance.isIamJoinedInRoom)
        {
            //Check Daaboo Condition To Transfer

            if (iam.hasDabbo && _joinedPlayers.Count > 1)
            {
                ResetDabboToMe();

                //Reset Daaboo at appwarp
                appwarp.GetInstance().SetCustomUserData(GameManager.Instance.iam.id,Utility.ParsePlayerStructureToJson(Instance.iam));
            }
            else if (!iam.hasDabbo && CanISetDaboo())
            {
                SetDabboToMe();

                //Set Daaboo at appwarp
                appwarp.GetInstance().SetCustomUserData(GameManager.Instance.iam.id,Utility.ParsePlayerStructureToJson(Instance.iam));

                //Broadcast Users That Daaboo User is CHanged
                appwarp.GetInstance().SendChat (JsonConvert.SerializeObject (new GameDabboData (GameManager.Instance.iam.id, true))); 
            } 
        }

		appwarp.GetInstance().SendChat (JsonConvert.SerializeObject (new UserStateData (GameManager.Instance.iam.totalAmountHave, GameManager.Instance.iam.tokenSpent,GameManager.Instance.iam.handsWon,GameManager.Instance.iam.handsPlayed))); 

        ResetGameManagerFixtures();

        SetCrounWinner();
		
	}

    /// <summary>
    /// The crown goes to the lowest tokenSpent. On a tie the player met first in enumeration keeps
    /// it. With nobody joined, an empty id is raised.
    /// </summary>
    void SetCrounWinner()
    {
        string userId = string.Empty;

        foreach(KeyValuePair<string,PlayerStructure> item in joinedPlayers)
        {
            if (userId.Equals(string.Empty))
            {
                userId = item.Key;
            }
            else if (item.Value.tokenSpent < joinedPlayers[userId].tokenSpent)
            {
                    userId = item.Key;
            }
        }

        GameDelegate.RaiseOnCrounView(userId);
    }

	/// <summary>
    /// Raises the on game daboo data event.
    /// </summary>
    /// <param name="gameDabboData">Game daboo data.</param>
    void OnGameDabboData(GameDabboData gameDabboData)
    {
        // All holders are cleared before one is set, so at most one player holds the dabbo.
        // dabbboUserId must be joined.
        List<string> userIds = new List<string>(_joinedPlayers.Keys);
        foreach(string userId in userIds)
        {
            SetOrResetUserDabbo(userId,false);
        }
        
        SetOrResetUserDabbo(gameDabboData.dabbboUserId, true);

        // The new dabbo holder starts the next round once the result has been shown (ShowWinnerAndCardState).
        if (gameDabboData.canIStartGame && gameDabboData.dabbboUserId.Equals(iam.id))
        {
            StartCoroutine(AfterSeconds(5.0f, () =>
            {
                // This is checked again after the wait, because players may have left in the
                // meantime.
                if (joinedPlayers.Count > 1)
                {
                    Singleton<NetworkMessageManager>.Instance.SendGameStateData(new GameStateData(true, gameStartThreshold));
                }
            }));
        }
    }

    IEnumerator AfterSeconds(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
    
    void OnGameStandUpDataReceived(GameStandUpData gameStandUpData)
    {
        print("Leave : " + gameStandUpData.leavedUserId);
    }

	void OnUserStateDataReceive(UserStateData userStateData,string userID)
	{
		// My own broadcast is skipped because my local values are already current.
		if (userID.Equals(iam.id))
		{
			return;	
		}
		if (joinedPlayers.ContainsKey(userID))
		{
			PlayerStructure player = joinedPlayers[userID];
			player.totalAmountHave = userStateData.tokenHave;
			player.tokenSpent = userStateData.tokenSpent;
			player.handsWon = userStateData.handsWon;
			player.handsPlayed = userStateData.handsPlayed;
			joinedPlayers[userID] = player;
		}
	}
    /// <summary>
    /// Raises the on collect boot amount event.
    /// </summary>
    public void OnCollectBootAmount()
	{
		// Only players in the round pay the boot.
		if (GetIsPlaying(iam.id))
			CheckIsAmountSetToMe(iam.id,Singleton<TableInfo>.Instance.BootAmount,false);
		
	}
	
	/// <summary>
	/// Raises the on leave the table event.
	/// </summary>
	public void OnLeaveTheTable()
	{
		isGameRunning = false;
	}
    #endregion
    #endregion

	#region  Delegates Connection Related
	
	/// <summary>
	/// Raises the on connect to network event.
	/// </summary>
	/// <param name="state">State.</param>
	public void OnConnectToNetwork(GameNetworkConnectionState state) {
		// The popup is hidden only when this connect completes a recovery that
		// CheckInternetConnection started.
		if(state == GameNetworkConnectionState.CONNECTED && isConnectionRecovering)
		{
			Debug.Log("Yes Connected");
			UIManager1.Instance.popupsView.HideProgressPopup();
            isConnectionRecovering = false;
		}
	}
	
	/// <summary>
	/// Coroutine This Wait with Given Time and Retry.
	/// </summary>
	/// <returns>The and retry.</returns>
	IEnumerator WaitAndRetry()
	{
		yield return new WaitForSeconds(2.0f);
		appwarp.GetInstance().ConnectToNetwork();
	}
	
	/// <summary>
	/// Raises the on disconnect to network event.
	/// </summary>
	/// <param name="state">State.</param>
	public void OnDisconnectToNetwork(GameNetworkConnectionState state) 
	{
		if (state == GameNetworkConnectionState.CONNECTED)
		{
			Debug.Log("Yes Disconnected");
               StartCoroutine(ReconnectToNetwork());		
		}
	}

    /// <summary>
    /// Get Table View Reference in Function
    /// </summary>
    IEnumerator GetObject()
    {
        yield return new WaitForSeconds(2f);
        if (!PhotonNetwork.isMasterClient)
        {
           // An object tagged "Table" must exist by now, or the lookup throws.
           masterPhotonView = GameObject.FindGameObjectWithTag("Table").GetComponent<PhotonView>();
            Debug.Log(masterPhotonView);
        }
    }

    /// <summary>
    /// In Case User Left the Game, And There is Only 1 Person in Room Make Him Dabboo
    /// </summary>
    IEnumerator ProcessForCorrectDabbo()
    {
        yield return new WaitForSeconds(2f);
        if (!iam.hasDabbo && !isGameRunning && joinedPlayers.Count == 1)
        {
           SetDabboToMe(); 
           appwarp.GetInstance().SetCustomUserData(GameManager.Instance.iam.id,Utility.ParsePlayerStructureToJson(Instance.iam));
        }
        else
        {
           StartCoroutine("ProcessForCorrectDabbo");
        }
    }
    #endregion

	#region Connection Specific
	/// <summary>
	/// Checks the internet connection.
	/// </summary>
	/// <returns>The internet connection.</returns>
	IEnumerator CheckInternetConnection()
	{
		// This polls once a second. Losing the connection shows the popup, unless the initial view
		// is open, and marks recovery. Getting it back forces a disconnect, so the reconnect cycle
		// runs.
		while (true)
		{
			yield return new WaitForSeconds (1.0f);
			if (!isConnectionLost && Application.internetReachability == NetworkReachability.NotReachable) {
				Debug.Log ("Ohhhhhh connetion Lost");
				if (!UIManager1.Instance.initialView.gameObject.activeSelf)
				{
					UIManager1.Instance.popupsView.ShowProgressPopup ("Please wait", "Waiting for connection..");
				}
				isConnectionLost = true;
				isConnectionRecovering = true;
			} else if (isConnectionLost) {
				if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
					
					isConnectionLost = false;
					Debug.Log ("Yesssssssssssss Conncetion Done");
					// The disconnect event leads to ReconnectToNetwork, which connects again after
					// 15 seconds.
					appwarp.GetInstance().DisconnectFromNetwork();
				}
			}
		}
	}
	
	/// <summary>
	/// Coroutine For Retry
	/// </summary>
	/// <returns>The to network.</returns>
	IEnumerator ReconnectToNetwork()
	{
		// Nothing is retried while the initial view is shown.
		if (!UIManager1.Instance.initialView.gameObject.activeSelf)
		{
			Debug.Log ("Yes Connecting");
			yield return new WaitForSeconds (15.0f);
			Debug.Log ("Yes Connecting WaitOver");
			appwarp.GetInstance().ConnectToNetwork();
		}
	}
	#endregion
}
