using UnityEngine;
using System.Collections;

public class NetworkManager : MonoBehaviour {

    public static string[] rooms = { "Easy", "Medium", "Hard" };
    private string roomName = "myRoom";
    private Vector2 scrollPos = Vector2.zero;
    private int roomCount = 1;

    public int maxPlayerPerRoom = 5;
    private bool connectFailed = false;
    public static string playerName;

    public GameObject connectionPanel;
    public GameObject lodingPanel;
    public GameObject waitPanel;
    public bool enableLog;

    private GameObject _connectionPanelGameObject;
    private GameObject _loadingPanelGameObject;
    private GameObject _waitPanelGameObject;

    private System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, RoomInfo>> _topMostRoomsParent;
    private System.Collections.Generic.List<int> _playersCount;
    private string _myRoomType;

    #region Properties

    public GameObject connectionPanelGameObject
    {
        get { return _connectionPanelGameObject; }
        set { _connectionPanelGameObject = value; }
    }

    public GameObject loadingPanelGameObject
    {
        get { return _loadingPanelGameObject; }
        set { _loadingPanelGameObject = value; }
    }

    public GameObject waitPanelGameObject
    {
        get { return _waitPanelGameObject; }
        set { _waitPanelGameObject = value; }
    }

    public System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, RoomInfo>> topMostRoomsParent
    {
        get { return _topMostRoomsParent; }
        set { _topMostRoomsParent = value; }
    }

    public System.Collections.Generic.List<int> playersCount
    {
        get { return _playersCount; }
        set { _playersCount = value; }
    }

    public string myRoomType
    {
        get { return _myRoomType; }
        set { _myRoomType = value; }
    }

    #endregion Properties

    #region Unity API

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Keeps the connection serviced while the window is unfocused.
        Application.runInBackground = true;
        PhotonNetwork.automaticallySyncScene = true;

        InitilizeTopMostParent();

        // When a panel is missing the component is disabled, but the connect below still runs.
        if (CheckAssignments() == false)
        {
            enabled = false;
        }
        else
        {
            CacheComponents();
            PhotonNetwork.playerName = playerName;
            ShowConnectionView();
        }
    
        // Connects only from a fresh peer, so reloading this scene after connecting does not start
        // a second connection.
        if (PhotonNetwork.connectionStateDetailed == PeerState.PeerCreated) 
        {
            // Photon keeps clients with different game-version strings apart.
            PhotonNetwork.ConnectUsingSettings("1.0");
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    void Start() 
    {

    }

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        RoomList.onRoomConnectButtonClick += OnRoomConnectButtonClick;
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        RoomList.onRoomConnectButtonClick -= OnRoomConnectButtonClick;
    }

    /// <summary>
    /// Raises the connect event.
    /// </summary>
    void OnConnect()
    {
        if (!PhotonNetwork.connected)
        {
            PhotonNetwork.ConnectUsingSettings("1.0");
        }
    }

    /// <summary>
    /// Raises the join random room click event.
    /// </summary>
    void OnJoinRandomRoomClick()
    {
        // An empty type is passed. OnRoomConnectButtonClick ignores it and always joins a random
        // room.
        OnRoomConnectButtonClick(string.Empty);
    }

    /// <summary>
    /// Raises the connected to photon event.
    /// </summary>
    void OnConnectedToPhoton()
    {
        Log("Connected to photon");
    }

    /// <summary>
    /// Raises the joined lobby event.
    /// </summary>
    void OnJoinedLobby()
    {
        Log("JoinsLobby");
        ShowConnectionView();
    }

    /// <summary>
    /// Raises the created room event.
    /// </summary>
    void OnCreatedRoom()
    {
        Log("Room created");
        // The creator loads the game scene here. That is why OnJoinedRoom skips the master client.
        Application.LoadLevel(2);
    }

    /// <summary>
    /// Raises the photon create room failed event.
    /// </summary>
    void OnPhotonCreateRoomFailed()
    {
    }

    /// <summary>
    /// Raises the joined room event.
    /// </summary>
    void OnJoinedRoom()
    {
        // The master client is the room creator and has already loaded the scene in OnCreatedRoom.
        if(!PhotonNetwork.isMasterClient)
        {
            Application.LoadLevel(2);
        }
    }

    /// <summary>
    /// Raises the photon random join failed event.
    /// </summary>
    void OnPhotonRandomJoinFailed()
    {                
        Debug.Log("Joining room failed");
        // No open room was found, so this client creates one and becomes its master.
        CreateRoom();
    }

    /// <summary>
    /// Raises the photon player connected event.
    /// </summary>
    /// <param name="newPlayer">New player.</param>
    void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        Debug.Log(newPlayer.name + " is connected");
    }

    /// <summary>
    /// Raises the photon player disconnected event.
    /// </summary>
    /// <param name="otherPlayer">Other player.</param>
    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        Debug.Log(otherPlayer.name + " is disconnected");
    }

    #endregion Unity API

    #region Methods

    /// <summary>
    /// Returns false on the first missing required panel.
    /// </summary>
    bool CheckAssignments()
    {
        if(connectionPanel == null)
        {
            Debug.LogWarning("Please assign connection panel reference");
            return false;
        }

        if (lodingPanel == null)
        {
            Debug.LogWarning("Please assign loading panel reference");
            return false;
        }
        return true;
    }

    void Log(object message)
    {
        if(enableLog)
        {
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Inits the topmost parent.
    /// </summary>
    void InitilizeTopMostParent()
    {
        // One empty dictionary and a zero count for each entry of rooms, in the same order.
        // GetRoomsList relies on playersCount[i] matching rooms[i].
        topMostRoomsParent = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, RoomInfo>>(rooms.Length);
        playersCount = new System.Collections.Generic.List<int>(rooms.Length);

        for (int k = 0; k < rooms.Length; k++)
        {
            System.Collections.Generic.Dictionary<string, RoomInfo> tempRoomInfoArray = new System.Collections.Generic.Dictionary<string, RoomInfo>();
            topMostRoomsParent.Add(rooms[k], tempRoomInfoArray);
            playersCount.Add(0);
            tempRoomInfoArray = null;
            System.GC.Collect();
        }
    }

    /// <summary>
    /// Caches the components.
    /// </summary>
    void CacheComponents()
    {
        connectionPanelGameObject = connectionPanel.gameObject;
        loadingPanelGameObject = lodingPanel.gameObject;
    }

    /// <summary>
    /// Loads the game scene.
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    void LoadGameScene(string sceneName)
    {
        Application.LoadLevel(sceneName);
    }

    /// <summary>
    /// Creates the room.
    /// </summary>
    void CreateRoom()
    {
        // Guarded so that no room is created while already inside one.
        if (PhotonNetwork.room == null)
        {
            Debug.Log(PhotonNetwork.countOfRooms);

            string roomName = myRoomType + "_" + (PhotonNetwork.GetRoomList().Length + 1);
            string[] roomPropsInLobby = { "type" };
            ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "type", myRoomType } };

            // The name comes from the current room count. Example: 3 rooms gives "JackpotTP_3".
            // The room is visible and open, with at most maxPlayerPerRoom players.
            PhotonNetwork.CreateRoom("JackpotTP_" + PhotonNetwork.countOfRooms, true, true, maxPlayerPerRoom);

            roomName = null;
            roomPropsInLobby = null;
            customRoomProperties = null;
            System.GC.Collect();
            roomCount++;
        }
    }

    /// <summary>
    /// Shows the connection view.
    /// </summary>
    void ShowConnectionView()
    {
        NGUITools.SetActive(connectionPanelGameObject, true);
    }

    /// <summary>
    /// Hides the connection view.
    /// </summary>
    void HideConnectionView()
    {
        NGUITools.SetActive(connectionPanelGameObject, false);
    }

    /// <summary>
    /// Shows the loding view.
    /// </summary>
    void ShowLodingView()
    {
        NGUITools.SetActive(loadingPanelGameObject, true);
    }

    /// <summary>
    /// Hides the loding view.
    /// </summary>
    void HideLodingView()
    {
        NGUITools.SetActive(loadingPanelGameObject, false);
    }

    /// <summary>
    /// Shows the wait view.
    /// </summary>
    void ShowWaitView()
    {
        NGUITools.SetActive(waitPanelGameObject, true);
    }

    /// <summary>
    /// Hides the wait view.
    /// </summary>
    void HideWaitView()
    {
        NGUITools.SetActive(waitPanelGameObject, false);
    }


    #endregion Methods

    #region Callbacks
           
    /// <summary>
    /// Raises the room list button click event.
    /// </summary>
    /// <param name="roomType">Room type.</param>
    void OnRoomConnectButtonClick(string roomType = "")
    {
        PhotonNetwork.JoinRandomRoom();
    }
    #endregion Callbacks

    #region IEnumerators

    /// <summary>
    /// Gets the rooms list.
    /// </summary>
    /// <returns>The rooms list.</returns>
    IEnumerator GetRoomsList()
    {
        // Waits one frame before reading the room list.
        yield return new WaitForSeconds(0);
        HideLodingView();
        RoomInfo[] roomInfoArray = PhotonNetwork.GetRoomList();

        // Each room must carry a "type" custom property. Rooms whose type is not in rooms are
        // skipped.
        foreach (RoomInfo roomInfo in roomInfoArray)
        {
            ExitGames.Client.Photon.Hashtable roomPoperties = roomInfo.customProperties;
            string roomType = roomPoperties["type"].ToString();

            for (int i = 0; i < rooms.Length; i++)
            {
                if (roomType.Equals(rooms[i]))
                {
                    // Dictionary.Add throws if the same room name is already stored, so this fill
                    // must run only once per set of dictionaries.
                    topMostRoomsParent[rooms[i]].Add(roomInfo.name, roomInfo);
                    playersCount[i] = playersCount[i] + roomInfo.playerCount;
                    break;
                }
            }
        }

        OnRoomConnectButtonClick(string.Empty);
    }

    /// <summary>
    /// Creas the new room.
    /// </summary>
    /// <returns>The new room.</returns>
    IEnumerator CreateNewRoom()
    {
        if (PhotonNetwork.room == null)
        {
            string roomName = myRoomType + "_" + (PhotonNetwork.GetRoomList().Length + 1);
            string[] roomPropsInLobby = { "type" };
            ExitGames.Client.Photon.Hashtable customRoomProperties = new ExitGames.Client.Photon.Hashtable() { { "type", myRoomType } };

            // Fixed name and a two-player limit, unlike CreateRoom.
            PhotonNetwork.CreateRoom("JackpotTP", true, true, 2);

            roomName = null;
            roomPropsInLobby = null;
            customRoomProperties = null;
            System.GC.Collect();
        }
        yield return 0;
    }
    
    /// <summary>
    /// Waits for other user connect.
    /// </summary>
    /// <returns>The for other user to connect.</returns>
    IEnumerator WaitForOtherUserToConnect()
    {
        // Polls once a frame until the room is full. This needs an active room; PhotonNetwork.room
        // must not be null.
        while (PhotonNetwork.room.playerCount < PhotonNetwork.room.maxPlayers)
        {
             yield return 0;
        }

        Application.LoadLevel(1);
    }

    #endregion IEnumerators

    #region GUI Methods

    public void OnGUI()
    {
        if (enableLog)
        {
        }
    }

    #endregion GUI Methods
}
