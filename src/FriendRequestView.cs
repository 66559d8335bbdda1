/*
 * Lists incoming friend requests as a scrolling column of RequestItems. Each network request
 * raises totalRequest, whose setter grows the scroll length and refreshes the button label. The
 * label setter shows the request button for one or more requests, and for zero hides it along with
 * the request panel. Accepting joins the room right away from the main view. From the game view it
 * first unsubscribes from and leaves the current room, and OnLeaveRoom joins the requested room
 * once leaving succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class FriendRequestView : BaseView {
    public tk2dUIItem requestButton;
    public tk2dTextMesh requestButtonText;
    public BaseView friendsRequestView;
    public GameObject itemReference;

    public tk2dUIScrollableArea scrollableArea;
    public Transform parentContent;
    /// <summary>
    /// Backing count; assign through totalRequest so the scroll length and label stay in step.
    /// </summary>
    internal int _totalRequest = 0;

    public int totalRequest
    {
        get
        {
            return _totalRequest;
        }
        set
        {
            // A rise adds one item height (3 to 4 adds 2.55). Any value not greater, an equal one
            // included, compacts the list and takes one item height off.
            if (value > _totalRequest)
            {
                scrollableArea.ContentLength += itemHeightOffset;
            }else
            {
                RecalculateScrollableContentLength();
                scrollableArea.ContentLength -= itemHeightOffset;
            }
            _totalRequest = value;
            requestLabelText = _totalRequest.ToString();
        }
    }

    public string requestLabelText
    {
        get
        {
            return requestButtonText.text;
        }
        set
        {
            requestButtonText.text = value + " Request";
            // The value always comes from an int's ToString here, so parsing it back succeeds.
            int reqCount = int.Parse(value);
            if (reqCount >= 1)
            {
                requestButton.gameObject.SetActive(true);
            }
            else if (reqCount <= 0)
            {
                requestButton.gameObject.SetActive(false);
                friendsRequestView.HideView();
            }
        }
    }

    /// <summary>
    /// Vertical spacing between request items, also used as the scroll length per item.
    /// </summary>
    private float itemHeightOffset = 2.55f;
    /// <summary>
    /// Room waiting to be joined after leaving the current room; empty or null when nothing is
    /// pending.
    /// </summary>
    private string requestRoomId;
    public List<Transform> listItems = new List<Transform>();

    // Use this for initialization
    void Start()
    {
        requestButton.OnDown += OnRequestButtonDown;
    }

    private void OnEnable()
    {
        GameNetworkMessageDelegate.onFriendRequestReceived += OnFriendRequestReceived;
        RoomRequestDelegate.onleaveRoom += OnLeaveRoom;
        RoomRequestDelegate.onUnSubscribeRoom += OnUnSubscribeRoom;
    }

    private void OnDisable()
    {
        GameNetworkMessageDelegate.onFriendRequestReceived -= OnFriendRequestReceived;
        RoomRequestDelegate.onleaveRoom -= OnLeaveRoom;
        RoomRequestDelegate.onUnSubscribeRoom -= OnUnSubscribeRoom;
    }
    // Update is called once per frame
    void Update()
    {

    }

    #region Network Delegate
    void OnFriendRequestReceived(FriendRequestData friendRequestData)
    {
        // The count goes up first, so the new item takes slot count-1: the first request sits at
        // the reference position, the second 2.55 below it.
        totalRequest += 1;
        GameObject requestItem = (GameObject)Instantiate(itemReference, itemReference.transform.position - (Vector3.up * ((totalRequest - 1) * itemHeightOffset)), Quaternion.identity);
        listItems.Add(requestItem.transform);
        // Parented after being placed in world space; assigning Transform.parent keeps the world
        // position.
        requestItem.transform.parent = parentContent;

        SetRequestItemFixtures(requestItem.GetComponent<RequestItem>(), friendRequestData);
        requestItem.SetActive(true);
    }
    #endregion


    #region Internal Methods
    void SetRequestItemFixtures(RequestItem requestItem, FriendRequestData friendRequestData)
    {
        requestItem.name = friendRequestData.senderName;
        requestItem.bootAmount = friendRequestData.bootAmount.ToString();
        requestItem.roomId = friendRequestData.roomId;
        requestItem.photoLink = friendRequestData.photoLink;
    }
#endregion

    #region UI Methods
    public void OnModelClick()
    {
        friendsRequestView.HideView();
    }

    public void RemoveItem(tk2dUIItem uiItem)
    {

    }

    /// <summary>
    /// From the main view the join happens at once. From the game view the current room is
    /// unsubscribed and left, and the join waits for OnLeaveRoom, which reads requestRoomId.
    /// </summary>
    public void OnRequestAccept(string roomId)
    {
        requestRoomId = roomId;
        if (Singleton<UIManager1>.Instance.mainView.gameObject.activeSelf)
        {
            Singleton<GameManager>.Instance.SetMyBootAmount(Singleton<TableInfo>.Instance.BootAmount);
            appwarp.GetInstance().SetCustomUserData(Singleton<GameManager>.Instance.iam.id, (Utility.ParsePlayerStructureToJson(Singleton<GameManager>.Instance.iam)));

            Singleton<UIManager1>.Instance.JoinRoomWithId(requestRoomId);
            requestRoomId = string.Empty;
            friendsRequestView.HideView();
        }else if (Singleton<UIManager1>.Instance.gameview.gameObject.activeSelf)
        {
            friendsRequestView.HideView();
            appwarp.GetInstance().UnSubscribeRoom(appwarp.GetInstance().myCurrentRoomId);
            appwarp.GetInstance().LeaveRoom(appwarp.GetInstance().myCurrentRoomId);
            appwarp.GetInstance().myCurrentRoomId = string.Empty;
        }
    }
#endregion

    #region delegate methods
    void OnRequestButtonDown()
    {
        friendsRequestView.ShowView();
    }
#endregion


    #region Public Methods
    /// <summary>
    /// Drops destroyed items (Unity compares them equal to null), stepping i back so the shifted
    /// next entry is still checked. The rest are then packed up in order. Items at slots 0, 1 and 2
    /// with slot 1 destroyed end up at 0 and 2.55 below.
    /// </summary>
    void RecalculateScrollableContentLength()
    {
        int itemCounter = 0;
        Debug.Log("YES");
        for (int i = 0; i < listItems.Count; i++)
        {
            if (listItems[i] == null)
            {
                listItems.RemoveAt(i--);
            }
        }
        for (int j = 0; j < listItems.Count; j++ )
        {
            Debug.Log(listItems[j].name);
            listItems[j].position = itemReference.transform.position - (Vector3.up * ((j) * itemHeightOffset));
        }
    }
#endregion

    #region Server Callback
    void OnLeaveRoom(com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
    {
        if (eventObj.getResult() == com.shephertz.app42.gaming.multiplayer.client.WarpResponseResultCode.SUCCESS)
        {
            // A join goes ahead only on a successful leave with a room still pending. The joined
            // flag is cleared and the boot amount and user data are set before joining, and the
            // pending id is cleared after.
            if ((requestRoomId != string.Empty) && (requestRoomId != null))
            {
                Singleton<GameManager>.Instance.isIamJoinedInRoom = false;
                Singleton<GameManager>.Instance.SetMyBootAmount(Singleton<TableInfo>.Instance.BootAmount);
                appwarp.GetInstance().SetCustomUserData(Singleton<GameManager>.Instance.iam.id, (Utility.ParsePlayerStructureToJson(Singleton<GameManager>.Instance.iam)));

                Singleton<UIManager1>.Instance.JoinRoomWithId(requestRoomId);
                requestRoomId = string.Empty;
            }
        }
        else
        {

        }
    }

    void OnUnSubscribeRoom(com.shephertz.app42.gaming.multiplayer.client.events.RoomEvent eventObj)
    {
        if(eventObj.getResult() == com.shephertz.app42.gaming.multiplayer.client.WarpResponseResultCode.SUCCESS)
        {
        }
        else
        {

        }
    }
    #endregion
}
