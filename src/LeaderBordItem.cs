/*
 * One row of a friends list showing name, rank, amount and online state. The friend's picture
 * comes either from the sprite cache in the leaderboard view, keyed by userFBID, or from a
 * download whose result is then added to that cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LeaderBordItem : MonoBehaviour
{
    public GameObject loadingImage;
    public GameObject onlineSprite;
    public GameObject offlineSprite;
    public tk2dTextMesh userNameText;
    public tk2dTextMesh userAmountText;
    public tk2dTextMesh userRank;
    public SpriteRenderer userSprite;
    private string profilePictureLink;
    public GameObject btnChat;
    public GameObject btnInfo;
    public tk2dUIToggleButton toggleButton;
    internal string id;
    internal string userFBID = string.Empty;

    /// <summary>
    /// userFBID must be set before this setter runs, because the cache lookup uses it. The link is
    /// stored first so the coroutine can read it through the getter.
    /// </summary>
    public string ProfilePictureLink
    {
        get { return profilePictureLink; }
        set
        {
            profilePictureLink = value;

            if (userFBID != null && Singleton<UIManager1>.Instance.leaderView.userImages.ContainsKey(userFBID))
            {
                loadingImage.SetActive(false);
                userSprite.gameObject.SetActive(true);
                userSprite.sprite = Singleton<UIManager1>.Instance.leaderView.userImages[userFBID];
            }
            else
            {
                StartCoroutine(LoadProfilePicture());
            }
        }
    }

    public void OnInformation()
    {
        Debug.Log("Info");
    }
    public void OnChat()
    {
        Debug.Log("Chat");
    }

    public void SetOnline(bool isOnline)
    {
        if (isOnline)
        {
            onlineSprite.SetActive(true);
            offlineSprite.SetActive(false);
        }
        else
        {
            onlineSprite.SetActive(false);
            offlineSprite.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the picture and shows the loading image while the download runs, and restores both at
    /// the end whether or not it succeeded.
    /// </summary>
    IEnumerator LoadProfilePicture()
    {
        userSprite.gameObject.SetActive(false);
        loadingImage.SetActive(true);

        WWW www = new WWW(ProfilePictureLink);
        yield return www;

        Sprite sprite = new Sprite();
        // A failed download keeps the row's current picture and caches nothing.
        if (string.IsNullOrEmpty(www.error))
        {
            // Takes the 170 by 170 pixel area from the texture's bottom-left corner with a centred
            // pivot at 23 pixels per unit, so the sprite is about 170 / 23 ≈ 7.4 units wide.
            sprite = Sprite.Create(www.texture, new Rect(0, 0, 170, 170), new Vector2(.5f, .5f), 23);

            // Rows set later with the same userFBID find this sprite in the setter and skip the
            // download.
            Singleton<UIManager1>.Instance.leaderView.userImages.Add(userFBID, sprite);

            userSprite.sprite = sprite;
        }
        userSprite.gameObject.SetActive(true);
        loadingImage.SetActive(false);
    }
}
