/*
 * Drives a small Facebook friends screen through three panels: login, waiting and the friends
 * list. LoginToFacebook starts the login and shows the waiting panel, and OnLogIn asks the manager
 * for friends. The onFacebookFriends event then delivers the friends to OnFriendsGet, which keeps
 * the list, fills the scroll area and after one second swaps the waiting panel for the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App42Helper;
using com.shephertz.app42.gaming.multiplayer.client.events;
using Core;
using UnityEngine;
using App42 = com.shephertz.app42.gaming.multiplayer.client;

public class FacebookTest : tk2dUIBaseDemoController
{
    public tk2dUILayout prefabItem;
    public tk2dUIScrollableArea friendsScrollableArea;
    public FacebookManager fbManager;
    public Transform loginPanel, friendsWaitingPanel, friendsListPanel;

    public static FacebookTest instance;
	private List<FacebookFriend> facebookFriends = new List<FacebookFriend>();

    #region Unity Methods

    private void Awake()
    {
        instance = this;
        // Subscribing in Awake puts the handler in place before Start initialises Facebook.
        FacebookManager.onFacebookFriends += OnFriendsGet;
    }

    
	private void Start()
    {
        fbManager.InitialiseFacebook();
    }

	private void Update()
	{
	}
    #endregion

    #region private Methods
    /// <summary>
    /// Appends one layout per friend at the end of the content container (at index ItemCount) and
    /// labels its Name child with first and last name. It yields between items, so they appear over
    /// successive frames.
    /// </summary>
    private IEnumerator AddSomeItemsAuto()
	{
		int numToAdd = UnityEngine.Random.Range(1, 5);
        foreach (FacebookFriend f in facebookFriends)
        {
            tk2dUILayout layout = Instantiate(prefabItem);
            friendsScrollableArea.ContentLayoutContainer.AddLayoutAtIndex(layout, tk2dUILayoutItem.FixedSizeLayoutItem(), friendsScrollableArea.ContentLayoutContainer.ItemCount);
            DoSetActive(layout.transform, true);
            
            layout.transform.Find("Name").GetComponent<tk2dTextMesh>().text = f.firstName + " " + f.lastName;
            yield return new WaitForSeconds(0);
        }
	}
    #endregion

    #region Public Methods
    private void LoginToFacebook()
    {
        fbManager.Login();
        HideWindow(loginPanel);
        friendsWaitingPanel.Find("Text").GetComponent<tk2dTextMesh>().text = "Login Processing...!";
        ShowWindow(friendsWaitingPanel);
    }

    public void OnLogIn()
    {
        fbManager.GetFacebookFriends();
        friendsWaitingPanel.Find("Text").GetComponent<tk2dTextMesh>().text = "Collecting FB Friends Details...!";
    }

    public void OnFriendsGet(List<FacebookFriend> friends)
    {
        facebookFriends = friends;
        
        StartCoroutine(AddSomeItemsAuto());
        // Both coroutines run side by side, so the panel swap waits one second while items are
        // still being added.
        StartCoroutine(ShowFriends());
    }
    #endregion

    #region Coroutines
    private IEnumerator ShowFriends()
    {
        yield return new WaitForSeconds(1);
        HideWindow(friendsWaitingPanel);
        ShowWindow(friendsListPanel);
    }
    #endregion
}
