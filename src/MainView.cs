/*
 * Main menu after login. It shows the player's name, money and picture, starts a random game, and
 * opens private tables, settings, the invite list and the leaderboard; private tables and the
 * leaderboard are allowed only for Facebook logins. The leaderboard is requested from StorageApi
 * and built when a friend list arrives through StorageApiDelegates, which this view listens to
 * only while enabled. Back quits the app for Facebook logins and, for guests, disconnects and
 * returns to the initial view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MainView : BaseView
{
	public SpriteRenderer userImgSpriteRenderer;
	public tk2dTextMesh userName, userMoney, userFbId;

	public override void Awake ()
	{
		base. Awake ();
	}

	public override void Start () {
        base.Start();
	}

	void OnGUI()
	{
	}

    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a hidden menu ignores friend lists. The money
        // label is refreshed from GameManager each time the menu is enabled.
        StorageApiDelegates.onFriendListReceived += OnFriendListReceived;
        userMoney.text = string.Empty + Singleton<GameManager>.Instance.iam.totalAmountHave;
    }
	
	void OnDisable () 
    {
        StorageApiDelegates.onFriendListReceived -= OnFriendListReceived;
	}

    // Update is called once per frame
    void Update ()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape leaves the menu only when none of these views or popups is active.
            if (Singleton<UIManager1>.Instance.leaderView.gameObject.activeSelf != true
                && Singleton<UIManager1>.Instance.privateTableView.gameObject.activeSelf != true
                && Singleton<UIManager1>.Instance.popupsView.progressPopup.gameObject.activeSelf != true
                && Singleton<UIManager1>.Instance.popupsView.messagePopup.gameObject.activeSelf != true
                && Singleton<UIManager1>.Instance.messageView.gameObject.activeSelf != true
                && Singleton<UIManager1>.Instance.settingView.gameObject.activeSelf != true)
            {
                if (Singleton<GameManager>.Instance.isLoginWithFB)
                {
                    Application.Quit();
                }
                else
                {
                    Singleton<UIManager1>.Instance.DisconnectFromNetwork1();
                    Singleton<UIManager1>.Instance.initialView.ShowView();
                    HideView();
                }

            }
        }
	}

    public void OnBack()
    {
        if (Singleton<GameManager>.Instance.isLoginWithFB)
        {
            Application.Quit();
        }
        else
        {
            Singleton<UIManager1>.Instance.DisconnectFromNetwork1();
            Singleton<UIManager1>.Instance.initialView.ShowView();
            HideView();
        }
    }

    public void OnPlayNow()
    {
        Singleton<UIManager1>.Instance.alphaView.ShowView();
        // Starts a 0.5 fade through alphaView, passing the game view and this menu as its two
        // object lists, then asks UIManager1 to join a random room.
        Singleton<UIManager1>.Instance.alphaView.StartFadingAlpha(.5f, new GameObject[] { Singleton<UIManager1>.Instance.gameview.gameObject }, new GameObject[] { this.gameObject });
        Singleton<UIManager1>.Instance.JoinRandonRoom();
    }

    public void OnVIP()
    {
        if (!Singleton<GameManager>.Instance.isLoginWithFB)
        {
            Singleton<UIManager1>.Instance.messageView.ShowMessage("JackPot TeenPati", "To create private table please login with your facebook account.");
            return;
        }
        Singleton<UIManager1>.Instance.privateTableView.ShowView();
    }

    public void OnRulesOrLegel()
    {
        print("on Rules Or Legel ");
    }

    public void OnHowToPlay()
    {
        print("How To Play");
    }

    public void OnLeaderBord()
    {
        if (!Singleton<GameManager>.Instance.isLoginWithFB)
        {
            Singleton<UIManager1>.Instance.messageView.ShowMessage("JackPot TeenPati", "For leaderbord you have to login with facebook.");
            return ;
        }
        // OnFriendListReceived hides this progress popup on both its null path and its success
        // path.
        Singleton<UIManager1>.Instance.popupsView.ShowProgressPopup("Loading..", "Getting Leaderbord...");
        List<string> friendIds = new List<string>();

        // Only friends who have the app installed are sent.
        foreach (var item in Singleton<FacebookManager>.Instance.appInstalledFacebookFriends)
        {
            friendIds.Add(item.id);
        }

        Singleton<StorageApi>.Instance.GetAllFriends(friendIds);
    }

    public void OnSetting()
    {
        Singleton<UIManager1>.Instance.settingView.ShowView();
    }

    public void OnRating()
    {
        Debug.Log("Rating");
    }

    public void ShowInviteFriendsView()
    {
        List<FacebookFriend> online = new List<FacebookFriend>();
        List<FacebookFriend> offline = new List<FacebookFriend>();

        // appInFBFriends must hold an entry for every installed friend's id. A true value puts the
        // friend in the online list, which is shown first.
        foreach (var item in Singleton<FacebookManager>.Instance.appInstalledFacebookFriends)
        {
            if (Singleton<FacebookManager>.Instance.appInFBFriends[item.id])
            {
                online.Add(item);
                
            }
            else
            {
                offline.Add(item);
            }
        }

        Singleton<UIManager1>.Instance.onlineUserView.ShowView();
        Singleton<UIManager1>.Instance.onlineUserView.LoadOnlineUserBord(online, offline);
    }

    IEnumerator LoadProfilePicture()
    {

        Singleton<FacebookManager>.Instance.message += "\n img request";
        string path = Singleton<FacebookManager>.Instance.user.profilePictureLink;

        WWW www = new WWW(path);
        yield return www;

        Sprite sprite = new Sprite();
        // A failed download keeps the current picture.
        if (string.IsNullOrEmpty(www.error))
        {
            sprite = Sprite.Create(www.texture, new Rect(0, 0, 170, 170), new Vector2(.5f, .5f), 23);

            userImgSpriteRenderer.sprite = sprite;
        }

        // popupInfoView is hidden whether or not the download succeeded.
        Singleton<UIManager1>.Instance.popupInfoView.HideView();
    }

    /// <summary>
    /// Name and id are filled at once from the Facebook user; the picture follows when the download
    /// finishes.
    /// </summary>
    public void SetUserDetail()
    {
        userName.text = Singleton<FacebookManager>.Instance.user.firstName + " " + Singleton<FacebookManager>.Instance.user.lastName;
        userFbId.text = Singleton<FacebookManager>.Instance.user.id;
        StartCoroutine(LoadProfilePicture());
    }


    public void OnFriendListReceived(List<UserRecord> users)
    {
        // A null list means no board is built: only the progress popup is closed, and the menu
        // stays.
        if (users == null)
        {
            Singleton<UIManager1>.Instance.popupsView.HideProgressPopup();
            return;
        }
        Dictionary<string, FacebookFriend> appFacebookFriends = new Dictionary<string, FacebookFriend>();

        foreach (var item in Singleton<FacebookManager>.Instance.appInstalledFacebookFriends)
        {
            // Add throws if two installed friends share an id.
            appFacebookFriends.Add(item.id, item);
        }

        Dictionary<string, FacebookFriend> friendsWithRecords = new Dictionary<string, FacebookFriend>();

        foreach (var item in users)
        {
            // A FACEBOOK_ID that is missing from the installed friends, or repeated in users,
            // throws here before the board is shown.
            friendsWithRecords.Add(item.FACEBOOK_ID, appFacebookFriends[item.FACEBOOK_ID]);
        }

        // The menu is hidden and the leaderboard shown before loading. The full installed-friend
        // map is passed so LoadBord can find each record's friend.
        this.HideView();
        Singleton<UIManager1>.Instance.leaderView.ShowView();
        Singleton<UIManager1>.Instance.leaderView.LoadBord(appFacebookFriends, users);
        Singleton<UIManager1>.Instance.popupsView.HideProgressPopup();
    }
}
