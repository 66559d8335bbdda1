/*
 * Wraps Facebook SDK initialisation, login, logout, profile, permission and friend requests, and
 * reports results through static events and UIManager1 popups. FB.Init ends in OnInitComplete, and
 * either that (for an existing session) or OnLoginComplete fires the login event and calls
 * GetUserDetails. OnUserDetail stores the parsed user, fires the details event and requests
 * friends. OnGetFriends splits them into all friends and app-installed friends, then fires the
 * friends event with the installed ones. Logout fires its event only after polling shows the
 * session gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// As a struct, "new FacebookUser()" bypasses this optional-argument constructor and leaves every
/// field null rather than empty. ParseUserDetails uses that form, so a user with no picture keeps a
/// null profilePictureLink.
/// </summary>
[System.Serializable]
public struct FacebookUser{
	private string _id;
	private string _email;
	private string _name;
	private string _firstName;
	private string _lastName;
	private string _profilePictureLink;
	private string _profilePictureOfflinePath;

	public FacebookUser(string id = "",string email="" ,string name = "",string firstName = "",string lastName = "",string profilePictureLink = "",string profilePictureOfflinePath = ""){
		_id = id;
		_email = email;
		_name = name;
		_firstName = firstName;
		_lastName = lastName;
		_profilePictureLink = profilePictureLink;
		_profilePictureOfflinePath = profilePictureOfflinePath;
		
		
	}
	public string id {get {return _id;} set { _id = value;}}
	public string email {get {return _email;} set { _email = value;}}
	public string name {get {return _name;} set { _name = value;}}
	public string  firstName{get {return _firstName;} set { _firstName = value;}}
	public string lastName {get {return _lastName;} set { _lastName = value;}}
	
	public string profilePictureLink {get {return _profilePictureLink;} set {_profilePictureLink = value;}}
	public string profilePictureOfflinePath {get {return _profilePictureOfflinePath;} set {_profilePictureOfflinePath = value;}}
}

/// <summary>
/// Filled by ParseUserPermission; each flag stays false unless the permissions response lists it
/// with the value 1.
/// </summary>
[System.Serializable]
public struct UserPermissions {
	private bool _installed;
	private bool _basicInfo;
	private bool _email;
	private bool _publishActions;
	private bool _userFriends;


	public bool installed{get{return _installed;} set{_installed = value;}}
	public bool basicInfo {get { return _basicInfo;} set {_basicInfo = value;}}
	public bool email { get { return _email;} set {_email = value;}}
	public bool publishActions { get { return _publishActions;} set {_publishActions = value;}}
	public bool userFriends { get { return _userFriends;} set { _userFriends = value;}}
}

/// <summary>
/// As with FacebookUser, "new FacebookFriend()" in GetFriend bypasses the constructor, so fields
/// whose keys are absent from the response stay null and installed stays false.
/// </summary>
[System.Serializable]
public struct FacebookFriend{
	private string _id;
	private string _email;
	private string _name;
	private string _firstName;
	private string _lastName;
	private bool _installed;
	private string _profilePictureLink;
	private string _profilePictureOfflinePath;
	
	private bool _IsOnline;
	public FacebookFriend(string id = "",string email="" ,string name = "",string firstName = "",string lastName = "",bool installed = false ,string profilePictureLink = "",string profilePictureOfflinePath = ""){
		
		_id = id;
		_email = email;
		_name = name;
		_firstName = firstName;
		
		_lastName = lastName;
		_installed = installed;
		_profilePictureLink = profilePictureLink;
		_profilePictureOfflinePath = profilePictureOfflinePath;
		_IsOnline = false;
	}
	public string id {get{return _id;} set { _id = value;}}
	public string email {get{return _email;} set { _email = value;}}
	public string name {get{return _name;} set { _name = value;}}
	public string firstName {get{return _firstName;} set { _firstName = value;}}
	public string lastName {get{return _lastName;} set { _lastName = value;}}
	public bool installed{ get{ return _installed;} set{_installed = value;}}
	
	public string profilePictureLink {get{return _profilePictureLink;} set {_profilePictureLink = value;}}
	public string profilePictureOfflinePath {get{return _profilePictureOfflinePath;} set {_profilePictureOfflinePath = value;}}
	
	public bool IsOnline{get {return _IsOnline;} set { _IsOnline = value;}}
	
}

public class FacebookManager : Singleton<FacebookManager> {
	
	


	
	
	public Vector2 scrollPosition;
	
	/// <summary>
	/// Comma-separated permission scopes, passed unchanged to FB.Login.
	/// </summary>
	public string facebookLoginPermission = "email,publish_actions";
	private bool isFBInitialised = false;
	public FacebookUser user;
	private UserPermissions userPermissions;
	/// <summary>
	/// These six strings feed CallAppRequestAsFriendSelector; for Max and ExcludeIds, the empty
	/// string means no cap and no exclusions.
	/// </summary>
	public  string FriendSelectorTitle            = string.Empty;
	public  string FriendSelectorMessage          = "Derp";
	public  string FriendSelectorFilters          = "[\"all\",\"app_users\",\"app_non_users\"]";
	public  string FriendSelectorData             = "{}";
	public  string FriendSelectorExcludeIds       = string.Empty;
	public  string FriendSelectorMax              = string.Empty;
	
	
	public delegate void OnFacebookLogin();
	public delegate void OnFacebookLogout();
	public delegate void OnFacebookUserAllDetailsAquired();
	public delegate void OnFacebookFriends(List<FacebookFriend> fbFriends);
	/// <summary>
	/// Static, so subscribers register on the type; each Fire method checks for null first, because
	/// an event with no subscribers is null.
	/// </summary>
	public static event OnFacebookLogin onFacebookLogin;
	public static event OnFacebookLogout onFacebookLogout;
	public static event OnFacebookUserAllDetailsAquired onFacebookUserAllDetailsAquired;
	public static event OnFacebookFriends onFacebookFriends;

	
	public bool isUnityDefaultGUI = true;
	public bool isDebug = true;
	/// <summary>
	/// Gains one line per Log or LogError call, whether or not anything is printed to the console.
	/// </summary>
	public string message = "hi";
	public string debugMessage = string.Empty;
	
	private List<FacebookFriend> facebookFriends = new List<FacebookFriend>();
	/// <summary>
	/// Replaced by a new list on every successful friends fetch; this same list object is what
	/// onFacebookFriends subscribers receive.
	/// </summary>
	public List<FacebookFriend> appInstalledFacebookFriends = new List<FacebookFriend>();
	/// <summary>
	/// Keys are ids of friends reported as having the app installed, each set to false by
	/// ParseFriendsDetails; later fetches add or overwrite keys, and this class removes none.
	/// </summary>
	public Dictionary<string,bool> appInFBFriends = new Dictionary<string, bool>();
	private string jsonUrl = "https://graph.facebook.com/YOUR_USER_ID?fields=id,name,friends.fields%28id,email,name,first_name,last_name,picture,installed%29&access_token=YOUR_ACCESS_TOKEN";

	internal string photoLink = "https://photos.example/profile_q.jpg";
	// Use this for initialization
	void Awake () {
		user = new FacebookUser();
		// Initialisation starts by itself only on Android and iOS players; elsewhere, including
		// the editor, isFBInitialised stays false unless other code calls InitialiseFacebook.
		if (Application.platform == RuntimePlatform.Android)
		{
			InitialiseFacebook();
		}
		if(Application.platform == RuntimePlatform.IPhonePlayer)
			InitialiseFacebook();
	}
	
	void Start(){
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI () {
	}
	
	public void InitialiseFacebook()
	{
		FB.Init(OnInitComplete,null);
		// The popup stays up until OnInitComplete hides it (no session) or the login chain
		// replaces its text.
		UIManager1.Instance.popupsView.ShowProgressPopup("Loading.. ","Login To Facebook ... ");
	}
 	public void Login()
	{
		FB.Login(facebookLoginPermission,OnLoginComplete);
	}

	public void Logout()
	{
		FB.Logout();
		// The logout event is deferred: the coroutine checks FB.IsLoggedIn once per frame and
		// fires onFacebookLogout only once it reads false.
		StartCoroutine(CheckForFireLogoutDelegate());
	}
	
	void CallAppRequestAsFriendSelector()
	{
		// Stays null, meaning no recipient cap, when FriendSelectorMax is empty or unparseable.
		// For example, "12" gives 12, while "abc" logs the parse error and the request is still
		// sent uncapped.
		int? maxRecipients = null;
		if (FriendSelectorMax != string.Empty)
		{
			try
			{
				maxRecipients = int.Parse(FriendSelectorMax);
			} catch (System.Exception e)
			{
				LogError(e.Message);
			}
		}
		
		// Split without trimming, so "1,2" gives ["1","2"], but "1, 2" keeps a leading space on
		// the second id.
		string[] excludeIds = (FriendSelectorExcludeIds == string.Empty) ? null : FriendSelectorExcludeIds.Split(',');
		
		
		FB.AppRequest(FriendSelectorMessage,
		              null, 
		              FriendSelectorFilters,
		              excludeIds,
		              maxRecipients,
		              FriendSelectorData,
		              FriendSelectorTitle,
		              OnAppRequest
		              );
	}
	
	
	public void GetUserDetails()
	{
		UIManager1.Instance.popupsView.ShowProgressPopup("Loading...","Getting User Information...");
		// Both requests go out at once, with nothing ordering their callbacks; only OnUserDetail
		// continues the chain, and the permissions result is just stored.
		GetUserPermissions();
		GetMe();
	}
	
	public void GetMe()
	{
		FB.API("me?fields=id,email,name,first_name,last_name,picture",Facebook.HttpMethod.GET,OnUserDetail);
	}
	
	void GetUserPermissions()
	{
		FB.API("me/permissions",Facebook.HttpMethod.GET,OnGetPermission);
	}
	
	public void GetFacebookFriends()
	{
		// GetFriend uses the installed field requested here to separate app users from other
		// friends.
		FB.API("me?fields=id,name,friends.fields(id,name,first_name,last_name,picture,installed,email)",Facebook.HttpMethod.GET,OnGetFriends);
	}
	
	
	
	
	
	
	
	
	
	
	bool CheckFBResult(FBResult result)
	{
		// Success means a null Error; any non-null string, even an empty one, is logged and
		// treated as failure.
		if(result.Error == null)
			return true;
		else
		{
			LogError(result.Error);
			return false;
		}
	}
	
	FacebookUser ParseUserDetails(string json)
	{
		FacebookUser fbUser = new FacebookUser();
		
		var dict = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string,object>;
		// id, name, first_name and last_name are read without a key check, so a response missing
		// any of them throws from the dictionary indexer; only email and picture are optional.
		fbUser.id = dict["id"].ToString();
		if(dict.ContainsKey("email"))
		{
			fbUser.email = dict["email"].ToString();
		}
		else
		{
			fbUser.email = string.Empty;
		}
		
		fbUser.name = dict["name"].ToString();
		fbUser.firstName = dict["first_name"].ToString();
		fbUser.lastName = dict["last_name"].ToString();
		
		
		if (dict.ContainsKey ("picture"))
		{
			// The picture URL sits at picture.data.url; without a picture key, profilePictureLink
			// stays null.
			var picDict = dict["picture"] as Dictionary<string,object>;	
			var picDataDict = (Dictionary<string,object>)picDict["data"];
			fbUser.profilePictureLink = picDataDict["url"].ToString();
		}
		
		return fbUser;
	}
	
	UserPermissions ParseUserPermission(string json)
	{
		UserPermissions perms = new UserPermissions();
		
		var dict = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string,object>;
		if(dict.ContainsKey("data"))
		{
			var dataDict = dict["data"] as List<object>;
			// Only the first entry of the data array is read, and a recognised key counts as
			// granted when its value prints as "1". For example,
			// {"data":[{"installed":1,"email":1}]} gives installed and email true and the other
			// three false; unknown keys are ignored.
			if(dataDict.Count > 0)
			{
				var permDict = dataDict[0] as Dictionary<string,object>;
				
				foreach(KeyValuePair<string,object> kvp in permDict)
				{
					switch(kvp.Key)
					{
					case "installed" : perms.installed = kvp.Value.ToString() == "1"? true : false;break;
					case "basic_info" : perms.basicInfo = kvp.Value.ToString() == "1"? true : false;break;
					case "email" : perms.email = kvp.Value.ToString() == "1"? true : false;break;
					case "publish_actions" : perms.publishActions = kvp.Value.ToString() == "1"? true : false;break;
					case "user_friends" : perms.userFriends = kvp.Value.ToString() == "1"? true : false;break;
					}
				}
			}
		}
		return perms;
	}
	
	
	List<FacebookFriend> ParseFriendsDetails(string json, out List<FacebookFriend> installedFriends)
	{
		List<FacebookFriend> friends = new List<FacebookFriend>();
		// Assigned before any parsing, so callers always get two lists, both empty when the
		// response has no friends.data.
		installedFriends = new List<FacebookFriend>();
		var dict = Facebook.MiniJSON.Json.Deserialize(json) as Dictionary<string,object>;
		
		
		if(dict.ContainsKey("friends"))
		{
			
			var dataDict = dict["friends"] as Dictionary<string,object>;
			
			if(dataDict.ContainsKey("data"))
			{
				var dataArray = dataDict["data"] as List<object>;
				
				foreach(var rec in dataArray)
				{
					var recDict = rec as Dictionary<string,object>;
					FacebookFriend friend = GetFriend(recDict);
					
					
					friends.Add(friend);
					
					// Every record goes into friends, and those with installed true also go into
					// installedFriends and appInFBFriends. With three records of which one is
					// installed, the lists hold three entries and one entry.
					if(friend.installed)
					{
						installedFriends.Add(friend);
						appInFBFriends[friend.id] = false;
					}
					
				}
				
			}
		}
		
		
		return friends;
	}
	
	FacebookFriend GetFriend(Dictionary<string,object> friendDict)
	{
		FacebookFriend friend = new FacebookFriend();
		if(friendDict.ContainsKey("id"))
		{
			friend.id = friendDict["id"].ToString();
		}
		if(friendDict.ContainsKey("email"))
		{
			friend.email = friendDict["email"].ToString();
		}
		if(friendDict.ContainsKey("name"))
		{
			friend.name = friendDict["name"].ToString();
		}
		if(friendDict.ContainsKey("first_name"))
		{
			friend.firstName = friendDict["first_name"].ToString();
		}
		if(friendDict.ContainsKey("last_name"))
		{
			friend.lastName = friendDict["last_name"].ToString();
		}
		if(friendDict.ContainsKey("installed"))
		{
			// MiniJSON gives a JSON boolean, whose ToString is "True" or "False", and bool.Parse
			// accepts either; a value that is not boolean text throws here.
			friend.installed = bool.Parse(friendDict["installed"].ToString());
		}	
		
		if(friendDict.ContainsKey("picture"))
		{
			var picDict = friendDict["picture"] as Dictionary<string,object>;
			// Once picture is present, data is required (the indexer throws without it), but url
			// inside data is optional.
			var picData = (Dictionary<string,object>)picDict["data"];
			if(picData.ContainsKey("url"))
			{
				friend.profilePictureLink = picData["url"].ToString();
			}
		}
		
		return friend;
	}
	
	
	void FireOnFacebookLoginEnvent()
	{
		Log("NativUnity(FireOnFacebookLoginEnvent) : OnFacebookLogin Fired");
		if(onFacebookLogin != null)
			onFacebookLogin();
	}
	
	void FireUserAllDetailAquiredEvent()
	{
		Log("NativUnity(FireUserAllDetailAquiredEvent) : OnFacebookUserAllDetailsAquired Fired");
		if(onFacebookUserAllDetailsAquired!=null)
			onFacebookUserAllDetailsAquired();
	}
	
	void FireOnFacebookFriends(List<FacebookFriend>  fbFriends)
	{
		Log("NativUnity(FireUserAllDetailAquiredEvent) : OnFacebookUserAllDetailsAquired Fired");
		if(onFacebookFriends!=null)
			onFacebookFriends(fbFriends);
	}
	
	void FireOnFacebookLogoutEvent()
	{
		Log("NativUnity(FireOnFacebookLogoutEvent) : OnFacebookLogout Fired");
		if(onFacebookLogout != null)
		{
			onFacebookLogout();
		}
	}
	
	void Log (string message) 
	{
		// isDebug only controls console output; the line is added to message either way. For
		// example, message "hi" followed by Log("x") becomes "hi\n x".
		if(isDebug)
		{
			Debug.Log (message);
		}
		this.message += "\n " + message ;
	}
	void LogError (string message) 
	{
		if(isDebug)
		{
			Debug.LogError (message);
		}
		this.message += "\n " + message ;
	}
	
	
	
	void DebugResponse(string url)
	{
		StartCoroutine(DebugFBJsonResponse(url));
	}
	
	
	IEnumerator DebugFBJsonResponse(string url)
	{
		var www = new WWW(url);
		
		
		float elapsedTime = 0.0f;
		
		// Waits at most about 10 seconds of summed frame time, checked once per frame, then falls
		// through to the failure log if the download is still running.
		while ( !www.isDone )
		{
			elapsedTime += Time.deltaTime;
			if ( elapsedTime >= 10f )
				break;
			
			yield return null;
		}
		
		if ( !www.isDone || !string.IsNullOrEmpty( www.error ) )
		{
			Debug.LogError( string.Format( "Fail Whale!\n{0}", www.error ) );
			yield break;
		}
		
		var response = www.text;
		
	}
	
	IEnumerator CheckForFireLogoutDelegate()
	{
		while(FB.IsLoggedIn)
		{
			yield return null;
		}
		FireOnFacebookLogoutEvent();
	}
	
	
	
	
	
	void OnInitComplete()
	{
		
		Log("Facebook Initialised Successfully : " + FB.IsLoggedIn);
		isFBInitialised = true;
		
		// An existing session skips the Login step: the login event fires and the profile chain
		// starts at once. Otherwise the popup is hidden and the app waits for Login.
		if(FB.IsLoggedIn)
		{	
			Log("NativeUnity(userId) : "  + FB.UserId);
			FireOnFacebookLoginEnvent();
			GetUserDetails();
			
			
		}
		else
		{
			UIManager1.Instance.popupsView.HideProgressPopup();
		}
	}
	
	
	
	void OnLoginComplete(FBResult result)
	{
		// A cancelled login carries no error but leaves no session.
		if(CheckFBResult(result) && FB.IsLoggedIn)
		{
			message += "\n NativeUnity(isLoggedIn) : " + FB.IsLoggedIn;
			message += "\n NativeUnity(error) : " + result.Error;
			message += "\n NativeUnity(text) : " + result.Text;
			Log("NativeUnity(isLoggedIn) : " + FB.IsLoggedIn);
			Log("NativeUnity(error) : " + result.Error);
			Log("NativeUnity(text) : " + result.Text);
			FireOnFacebookLoginEnvent();
			GetUserDetails();
		}
		else
		{
			// Any failed or cancelled login is reported through GameDelegate.RaiseOnGameError with
			// the FACEBOOK error type; this path hides no popup.
			GameDelegate.RaiseOnGameError(GameErrorType.FACEBOOK,GameNetworkConnectionState.SUCCESS,"Error in Connecting To Facebook");
		}
		
	}	
	
	
	
	
	void OnAppRequest (FBResult result)
	{
		if(CheckFBResult(result))
		{
			Log("NativUnity(AppRequestComplete) : " + result.Text);
		}
	}
	
	
	
	void OnAuthResponseComplete (FBResult result)
	{
		
		if(CheckFBResult(result))
		{
			Log("NativeUnity(auth) : ");
			Log("NativeUnity(error) : " + result.Error);
			Log("NativeUnity(text) : " + result.Text);
		}
	}
	
	void OnUserDetail(FBResult result)
	{
		if(CheckFBResult(result))
		{
			Log(result.Text);
			user = ParseUserDetails(result.Text);
			// The details event fires before friends arrive, so listeners get the user but not yet
			// the friend lists.
			FireUserAllDetailAquiredEvent();
			
			UIManager1.Instance.popupsView.ShowProgressPopup("Loading..","Getting Facebook Friends...");
			
			
			GetFacebookFriends();
			
			
		}
		else
		{
			// On failure the response text goes to debugMessage and the popup is hidden, which
			// ends the chain.
			debugMessage += ("\n Error : "+result.Text);
			UIManager1.Instance.popupsView.HideProgressPopup();
		}
	}
	
	void OnGetPermission(FBResult result)
	{
		if(CheckFBResult(result))
		{
			Log(result.Text);
			// A failed permissions request is only logged by CheckFBResult; it leaves
			// userPermissions and the popup unchanged.
			userPermissions = ParseUserPermission(result.Text);
			Log ("NativeUnity(installed) : " + userPermissions.installed);
			Log ("NativeUnity(basic_info) : " + userPermissions.basicInfo);
			Log ("NativeUnity(email) : " + userPermissions.email);
			Log ("NativeUnity(publish_actions) : " + userPermissions.publishActions);
			Log ("NativeUnity(user_friends) : " + userPermissions.userFriends);
			
		}
	}
	
	void OnGetFriends(FBResult result)
	{
		if(CheckFBResult(result))
		{
			
			
			
			// Both lists are replaced on each successful fetch, not merged.
			facebookFriends = ParseFriendsDetails(result.Text,out appInstalledFacebookFriends);
			
			// Listeners get only the app-installed friends; the full list stays in the private
			// facebookFriends.
			FireOnFacebookFriends(appInstalledFacebookFriends);
			
			UIManager1.Instance.OnFacebookOperationSuccess();
			
			
			
			if(isDebug)
			{
				for(int i=0;i<facebookFriends.Count;i++)
				{
					Debug.Log(facebookFriends[i].name + " : " + facebookFriends[i].email);
				}
				
				Debug.Log("-----------------Installed------------------");
				
				for(int i=0;i<appInstalledFacebookFriends.Count;i++)
				{
					Debug.Log(appInstalledFacebookFriends[i].name + " : " + appInstalledFacebookFriends[i].email);
					
				}				
				
			}
			debugMessage += " Friends Received " ;
		}
		else
		{
			debugMessage += "Error In Friends Received ";
			UIManager1.Instance.popupsView.HideProgressPopup();
		}
	}
}
