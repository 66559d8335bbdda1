/*
 * Builds a scrolling list of LeaderBordItem rows from a template object. LoadBord fills it with
 * scored friends in record order, and LoadOnlineUserBord with online friends followed by offline
 * ones. Each load first destroys the previous rows, stacks the new ones downward under content,
 * then sets the scroll length from the row count. The userImages cache is shared with the rows, so
 * a picture for a given id is downloaded once.
 */
using System.Collections.Generic;
using UnityEngine;

public class LeaderBordView : BaseView
{
    public tk2dUIScrollableArea scrolableArea;
    public GameObject recordItem;
    public Transform content;
    /// <summary>
    /// Keyed by Facebook ID and filled by LeaderBordItem after a download. Nothing here clears it,
    /// so it outlives ClearRecords.
    /// </summary>
    internal Dictionary<string, Sprite> userImages = new Dictionary<string, Sprite>();

    List<GameObject> generatedItems = new List<GameObject>();

    public override void Update()
    {
        base.Update();
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Only the instance registered as leaderView returns to the main view; any other
            // instance of this view just hides.
            if (gameObject == Singleton<UIManager1>.Instance.leaderView.gameObject)
            {
                Singleton<UIManager1>.Instance.mainView.ShowView();
            }
            HideView();
        }
    }

    public void OnBack()
    {
        if (gameObject == Singleton<UIManager1>.Instance.leaderView.gameObject)
        {
            Singleton<UIManager1>.Instance.mainView.ShowView();
        }
        HideView();
    }

    public void LoadBord(Dictionary<string, FacebookFriend> fbFriends, List<UserRecord> records)
    {
        ClearRecords();
        // The rank shown in each row starts at 1 and follows the order of records.
        int i = 1;

        // Rows are placed at local y = 3, 1, -1, -3 and so on, 2 units apart.
        float y = 3f;
        float difference = 2f;

        foreach (var item in records)
        {
            GameObject generatedItem = Instantiate(recordItem);
            generatedItem.transform.parent = content;
            generatedItem.SetActive(true);
            generatedItem.transform.localPosition = new Vector3(0, y, 1);
            generatedItems.Add(generatedItem);

            y -= difference;

            Debug.Log(item.FACEBOOK_ID);
            // Each record's FACEBOOK_ID must be a key of fbFriends; otherwise the dictionary
            // indexer throws, and no rows are made after that record.
            Debug.Log(fbFriends[item.FACEBOOK_ID]);
            SetValues(generatedItem.GetComponent<LeaderBordItem>(), fbFriends[item.FACEBOOK_ID], i++, item.USER_SCORE);
        }

        CalculateContentLength();
    }

    public void LoadOnlineUserBord(List<FacebookFriend> online, List<FacebookFriend> offline)
    {
        ClearRecords();
        // The rank counter continues from the online list into the offline one: with 3 online and
        // 2 offline friends, the offline rows get ranks 4 and 5.
        int i = 1;

        float y = 3f;
        float difference = 2f;

        foreach (var item in online)
        {
            GameObject generatedItem = Instantiate(recordItem);
            generatedItem.SetActive(true);
            generatedItem.transform.parent = content;
            generatedItem.transform.localPosition = new Vector3(0, y, 1);
            generatedItems.Add(generatedItem);

            y -= difference;
            SetOnlineViewValues(generatedItem.GetComponent<LeaderBordItem>(), item, i++, true);
        }

        foreach (var item in offline)
        {
            GameObject generatedItem = Instantiate(recordItem);
            generatedItem.SetActive(true);
            generatedItem.transform.parent = content;
            generatedItem.transform.localPosition = new Vector3(0, y, 1);
            generatedItems.Add(generatedItem);
            y -= difference;
            
            SetOnlineViewValues(generatedItem.GetComponent<LeaderBordItem>(), item, i++, false);
        }
        CalculateContentLength();

    }

    void CalculateContentLength()
    {
        // Slightly more than the 2-unit row spacing; with 5 rows the content length is 2.15 * 5 =
        // 10.75.
        float itemHeight = 2.15f;

        scrolableArea.ContentLength = itemHeight * generatedItems.Count;
    }

    void SetValues(LeaderBordItem item, FacebookFriend friend, int rank, long score)
    {
        // Friends marked true in appInFBFriends get the online marker and the chat and info
        // buttons. That dictionary must hold an entry for every friend id passed here.
        if (Singleton<FacebookManager>.Instance.appInFBFriends[friend.id])
        {
            item.onlineSprite.SetActive(true);
            item.btnChat.SetActive(true);
            item.btnInfo.SetActive(true);
        }
        else
        {
            item.onlineSprite.SetActive(false);
            item.btnChat.SetActive(false);
            item.btnInfo.SetActive(false);
        }

        // Set before ProfilePictureLink, whose setter looks up the picture cache by this id.
        item.userFBID = friend.id;
        item.userAmountText.text = string.Empty + score;
        item.userRank.text = string.Empty + rank;
        item.userNameText.text = friend.firstName + " " + friend.lastName;
        item.ProfilePictureLink = friend.profilePictureLink;
    }

    void SetOnlineViewValues(LeaderBordItem item, FacebookFriend friend, int rank, bool isOnline)
    {
        if (isOnline)
        {
            item.onlineSprite.SetActive(true);
            // Online rows are registered with the InviteUser component on this same object.
            // Friends already in joinedPlayers keep their row but have the toggle hidden.
            transform.GetComponent<InviteUser>().items.Add(item);
            item.id = friend.id;
            foreach (var j in Singleton <GameManager>.Instance.joinedPlayers)
			{
                if (j.Key.Equals(friend.id))
				{
                    item.toggleButton.gameObject.SetActive(false);
				}
			}
        }
        else
        {
            item.onlineSprite.SetActive(false);
            // Offline rows never show the toggle.
            item.toggleButton.gameObject.SetActive(false);
        }

        item.userFBID = friend.id;
        item.userRank.text = string.Empty + rank;
        item.userNameText.text = friend.firstName + " " + friend.lastName;
        item.gameObject.SetActive(true);
        item.ProfilePictureLink = friend.profilePictureLink;
    }

    void ClearRecords()
    {
        // Destroy takes effect at the end of the frame. Clearing the list right away lets the next
        // load and CalculateContentLength count only the new rows.
        foreach (var item in generatedItems)
        {
            Destroy(item);
        }

        generatedItems.Clear();
    }
}
