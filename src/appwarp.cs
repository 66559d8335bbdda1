/*
 * Wraps the AppWarp WarpClient singleton in a Unity component. Awake records the instance for the
 * static GetInstance, and Start initializes the client with the keys and registers one Listener
 * for every callback category. Update then pumps the client each frame so its callbacks reach that
 * listener. The public methods forward connection, lobby, room, turn and chat requests. Their
 * results come back asynchronously through the Listener, not as return values. The current room id
 * itself lives in GameManager.
 */
using UnityEngine;
using com.shephertz.app42.gaming.multiplayer.client;
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client.lib.helper;
using AssemblyCSharp;

public class appwarp : MonoBehaviour {

	private string apiKey="YOUR_APPWARP_API_KEY";
	private string secretKey="YOUR_APPWARP_SECRET_KEY";
	
	/// <summary>
	/// Set in Awake, so GetInstance returns null before any appwarp has awoken, and a second
	/// component replaces the first.
	/// </summary>
	private static appwarp instance;
	internal string username;


	/// <summary>
	/// Stores nothing here: reads and writes go through GameManager's player record, so both always
	/// agree.
	/// </summary>
	internal string myCurrentRoomId
	{
	    get {return GameManager.Instance.iam.roomId;}
		set{ GameManager.Instance.SetMyRoomId(value);}
	}

	internal string staticRoomId = "1378703389";

	private int currentRoomCount;
	
	/// <summary>
	/// One object receives all eight callback categories registered in Start, and it also holds the
	/// debug text that SetLog appends and OnGUI draws.
	/// </summary>
	Listener listen = new Listener();
	
	void Awake(){
		instance = this;
		// Lets Update, and with it the client pump, keep running while the app is unfocused.
		Application.runInBackground = true;
		showLog = false;
		
	}

	private bool showLog;
	
	void Start () {



		// Initialization must precede the GetInstance calls below, since Awake never touches
		// WarpClient.
		WarpClient.initialize(apiKey,secretKey);
		WarpClient.GetInstance().AddConnectionRequestListener(listen);
		WarpClient.GetInstance().AddChatRequestListener(listen);
		WarpClient.GetInstance().AddLobbyRequestListener(listen);
		WarpClient.GetInstance().AddNotificationListener(listen);
		WarpClient.GetInstance().AddRoomRequestListener(listen);
		WarpClient.GetInstance().AddUpdateRequestListener(listen);
		WarpClient.GetInstance().AddZoneRequestListener(listen);
		WarpClient.GetInstance().AddTurnBasedRoomRequestListener(listen);
		
	}
	
	void Update () {
		// Without this per-frame call, responses to requests would never be delivered to the
		// listener.
		WarpClient.GetInstance().Update();


		if(Input.GetKeyDown(KeyCode.Alpha1)){
			WarpClient.GetInstance().sendMove("");
		}

		if(Input.GetKeyDown(KeyCode.S)){
		}
		if(Input.GetKeyDown(KeyCode.R)){
			Debug.Log (Application.internetReachability);
		}

	}
	void OnApplicationQuit(){
		WarpClient.GetInstance().Disconnect();
	}

	void OnGUI(){
		if (showLog) {
			GUI.contentColor=Color.red;			
			GUI.Label(new Rect(10,10,500,200),listen.getDebug());		
		}
	}

		
	public void GetOnlineUsers(){
		// When the client is not connected, the request is skipped silently, and no callback will
		// follow.
		if(WarpClient.GetInstance().GetConnectionState() == (int)WARPConnectionState.CONNECTED){
			WarpClient.GetInstance().GetOnlineUsers();
		}
	}
	
	public void SetLog(string message){
		listen.Log(message);
	}
	
	public static appwarp GetInstance(){
		return instance;
	}
		
	/// <summary>
	/// Returns the raw byte state; compare it with WARPConnectionState values cast to int, as
	/// GetOnlineUsers does.
	/// </summary>
	public byte GetConnectionState(){
		return WarpClient.GetInstance().GetConnectionState();
	}
	
	public void ConnectToNetwork(){


		// Uses the player's id from GameManager as the username; success or failure arrives later
		// via the connection callback.
		WarpClient.GetInstance().Connect(GameManager.Instance.iam.id);
		Debug.Log("::::::..."+GameManager.Instance.iam.id);
	}
	
	public void DisconnectFromNetwork(){
		WarpClient.GetInstance().Disconnect();
	}
	
	public void SubscribeLobby(){
		WarpClient.GetInstance().SubscribeLobby(); 
	}
	
	public void UnSubscribeLobby(){
		WarpClient.GetInstance().UnsubscribeLobby();	
	}
	
	public void JoinLobby(){
		WarpClient.GetInstance().JoinLobby();
	}
	
	public void JoinRandomRoom(){
		Dictionary<string, object> table = new Dictionary<string, object>();
    	table.Add("roomState","public");
	}
	
	/// <summary>
	/// Asks for public, non-full rooms with the current table's boot amount; matches arrive through
	/// a listener callback.
	/// </summary>
	public void GetRoomWithProperties(){
		Dictionary<string, object> table = new Dictionary<string, object>();
    	table.Add("roomState","public");
		table.Add("isRoomFull","false");
		table.Add("bootAmount",Singleton<TableInfo>.Instance.BootAmount);
		WarpClient.GetInstance().GetRoomWithProperties(table);
	}
	
	public void JoinRoomWithId(string roomId){		
		WarpClient.GetInstance().JoinRoom(roomId);
	}
	
	public void LeaveRoom(string roomId){
		WarpClient.GetInstance().LeaveRoom(roomId);
	}
	
	public void UnSubscribeRoom(string roomId){
		WarpClient.GetInstance().UnsubscribeRoom(roomId);
	}
	
	public void SubscribeRoom(string roomId){
		WarpClient.GetInstance().SubscribeRoom(roomId);
	}
	
	public void GetLiveRoomInfo(string roomId){
		WarpClient.GetInstance().GetLiveRoomInfo(roomId);
	}
	
	/// <summary>
	/// The dictionary stored in GameManager.myRoomProperties is the same object sent with the
	/// request, so later edits to it are seen through both references.
	/// </summary>
	public void CreateNewRoom(){		
		Dictionary<string, object> table = new Dictionary<string, object>();
    	table.Add("roomState"	,"public");
		table.Add("isRoomFull","false");
		table.Add("bootAmount","50");
		GameManager.Instance.myRoomProperties = table;
		// Name is "JPTP_" plus a random room number, owner "admin", capacity
		// GameManager.maxPlayerPerRoom.
		WarpClient.GetInstance().CreateRoom("JPTP_"+Utility.GetRandomRoomNumber(),"admin" , GameManager.Instance.maxPlayerPerRoom, table);
	}
	
	public void CreateNewPrivateRoom(int bootAmount){
		// Shows the progress popup before the request, since creation completes only in a later
		// callback.
		Singleton<UIManager1>.Instance.popupsView.ShowProgressPopup(Literals.PLEASE_WAIT,"Creating Room");
		Dictionary<string, object> table = new Dictionary<string, object>();
    	table.Add("roomState","private");
		table.Add("isRoomFull","false");
		// Stored as text, e.g. 100 becomes "100".
		table.Add("bootAmount",bootAmount.ToString());
		GameManager.Instance.myRoomProperties = table;
		WarpClient.GetInstance().CreateRoom("JPTP_"+Utility.GetRandomRoomNumber(),"admin" , GameManager.Instance.maxPlayerPerRoom, table);
	}
	
	public void UpdateRoomProps(string roomId, Dictionary<string, object> props){
		// Null is passed as the list of properties to remove, so the call only adds or overwrites
		// keys.
		WarpClient.GetInstance().UpdateRoomProperties(roomId, props, null);
	}
	
	public void DeleteRoom(string roomId){
		WarpClient.GetInstance().DeleteRoom(roomId);
	}
	
	public void SetCustomUserData(string userName, string userData){
		WarpClient.GetInstance().SetCustomUserData(userName, userData);
	}
	
	public void GetLiveUserInfo(string userName){
		WarpClient.GetInstance().GetLiveUserInfo(userName);
	}
	
	public void MakeMove(string moveData){
		WarpClient.GetInstance().sendMove(moveData);
	}
	
	public void StartGame(){
		WarpClient.GetInstance().startGame();
	}
	
	public void StopGame(){
		WarpClient.GetInstance().stopGame();
	}
	
	public void SendChat(string message){
		WarpClient.GetInstance().SendChat(message);
	}
	
	public void SendPrivateChat(string userId, string message){
		WarpClient.GetInstance().sendPrivateChat(userId, message);
	}
	
	public void RecoverConnection(){
		// Tries to resume the dropped session instead of starting a fresh Connect.
		WarpClient.GetInstance().RecoverConnection();
	}
	
}
