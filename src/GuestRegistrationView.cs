/*
 * Guest sign-in screen. On enable it fills the name field and the preview sprite from the stored
 * profile, and the character buttons change the chosen picture ID and its preview. OnLogin writes
 * the name and ID back to DataManager, fills GameManager's player record, copies that record into
 * the main view's labels and then raises the network login event. Escape and OnBack return to the
 * initial view without saving anything.
 */
using UnityEngine;

public class GuestRegistrationView : BaseView
{
    public tk2dUITextInput textInput;
    public SpriteRenderer selectedSpriterenderer;
    /// <summary>
    /// 1-based picture number; the sprite index is pictureID - 1. OnEnable overwrites it from the
    /// stored profile each time the screen is shown.
    /// </summary>
    public int pictureID = 1;

    public override void OnEnable()
    {
        base.OnEnable();
        textInput.Text = DataManager.instance.ProfileName;
        pictureID = DataManager.instance.ProfilePictureID;
        // Clamp keeps the index inside the array: with 8 sprites, a stored ID of 10 gives Clamp(9,
        // 0, 7) = 7 (the last sprite), and an ID of 0 gives Clamp(-1, 0, 7) = 0.
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }

	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Singleton<UIManager1>.Instance.initialView.ShowView();
            HideView();
        }
	}

    public void OnBack()
    {
        HideView();
        Singleton<UIManager1>.Instance.initialView.ShowView();
    }

    public void OnLogin()
    {
        // Marks the session as a guest one; MainView reads this flag to quit on Back and to refuse
        // the private table and the leaderboard.
        Singleton<GameManager>.Instance.isLoginWithFB = false;
        DataManager.instance.ProfileName = textInput.Text;
        DataManager.instance.ProfilePictureID = pictureID;
        // The profile name is passed as both of the first two arguments, followed by the token
        // count and the picture ID as text. The labels below read GameManager.iam, so this call
        // and SetMyAmount must run before them.
        Singleton<GameManager>.Instance.SetIdAndUserName(DataManager.instance.ProfileName, DataManager.instance.ProfileName, DataManager.instance.UserTokens, true, pictureID.ToString());
        Singleton<GameManager>.Instance.SetMyAmount(DataManager.instance.UserTokens);
        Singleton<UIManager1>.Instance.mainView.userMoney.text = Singleton<GameManager>.Instance.iam.totalAmountHave.ToString();
        Singleton<UIManager1>.Instance.mainView.userName.text = Singleton<GameManager>.Instance.iam.name.ToString();
        Singleton<UIManager1>.Instance.mainView.userFbId.text = Singleton<GameManager>.Instance.iam.id.ToString();
        // Clamped as in the previews, so an ID outside 1..pictureSprites.Length stays inside the array.
        int index = Mathf.Clamp(int.Parse(Singleton<GameManager>.Instance.iam.profilePictureID) - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1);
        Singleton<UIManager1>.Instance.mainView.userImgSpriteRenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[index];
        // Raised last, after all local state and labels are set, with false for this guest path.
        GameDelegate.RaiseOnLoginToNetwork(false);
    }

    public void OnCartoonCharcter1()
    {
        // Every character button does the same two steps with its own number from 1 to 10. IDs
        // past the sprite count show the last sprite because of the clamp.
        pictureID = 1;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter2()
    {
        pictureID = 2;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter3()
    {
        pictureID = 3;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter4()
    {
        pictureID = 4;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter5()
    {
        pictureID = 5;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter6()
    {
        pictureID = 6;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter7()
    {
        pictureID = 7;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter8()
    {
        pictureID = 8;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter9()
    {
        pictureID = 9;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
    public void OnCartoonCharcter10()
    {
        pictureID = 10;
        selectedSpriterenderer.sprite = Singleton<GameManager>.Instance.pictureSprites[Mathf.Clamp(pictureID - 1, 0, Singleton<GameManager>.Instance.pictureSprites.Length - 1)];
    }
}
