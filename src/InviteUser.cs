/*
 * Sends a friend request for each checked entry in items, then hides. The list is cleared whenever
 * the view is enabled, so entries from an earlier showing don't carry over.
 */
using UnityEngine;
using System.Collections.Generic;

public class InviteUser : BaseView
{
    public List<LeaderBordItem> items = new List<LeaderBordItem>();
    void OnEnable()
    {
        items.Clear();
    }
    public void OnInvite()
    {
        Debug.Log("Invite");
        // First and last name joined by one space.
        string senderName = Singleton<FacebookManager>.Instance.user.firstName + " " + Singleton<FacebookManager>.Instance.user.lastName;
        foreach (LeaderBordItem item in items)
        {
            if (item.toggleButton.IsOn)
            {
                // The request carries the local player's room id, and the table's boot amount is
                // cast to int, dropping any fraction.
                Singleton<NetworkMessageManager>.Instance.SendFriendRequest(new FriendRequestData(item.id, item.userNameText.text.ToString(), senderName, Singleton<GameManager>.Instance.iam.roomId, (int)Singleton<TableInfo>.Instance.BootAmount, Singleton<GameManager>.Instance.iam.profilePictureID));
            }
        }
        HideView();
    }
    public void OnClose()
    {
        Debug.Log("Close");
        HideView();
    }
}
