/*
 * Shows a popup with a joined player's stats from GameManager.joinedPlayers and lets the local
 * player send that player chips or a chat message. ShowView must run first, since it stores
 * viewUserID, which OnSendChips and OnSendChat target. The chat panel is a separate BaseView:
 * OnMessage opens it, and ShowView, cancel or the empty collider hide it.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UserInfoView : BaseView {
	
	public SpriteRenderer userImageSprite;
	public tk2dTextMesh userName;
	public tk2dTextMesh levelText;
	public tk2dTextMesh chipsUserHaveText;
	public	tk2dTextMesh chipsText;
	public tk2dTextMesh chipsWonText;
	public tk2dTextMesh handsWonText;
	public tk2dTextMesh chipsAmount;
	public tk2dUIProgressBar amountProgressBar;
	public string viewUserID;
	public GameObject buttons;
	public BaseView chatView;
	public tk2dUITextInput chatText;

	public override void Update () {
		base.Update ();
		if (Input.GetKey (KeyCode.Escape)) {	
			HideView ();
		}
	}
	#region UI Events
	
	public void OnScrollAmountSlider()
	{
		// Slider value times 80% of the local player's total chips, truncated to long; 1000 chips
		// at 0.5 shows "400". OnSendChips parses this text back.
		chipsAmount.text = string.Empty + (long)((Singleton<GameManager>.Instance.iam.totalAmountHave * 0.8f) * amountProgressBar.Value);
	}
	
	
	public void ShowView(string userID)
	{
		chatView.HideView ();
		PlayerStructure ps = Singleton<GameManager>.Instance.joinedPlayers[userID];
		viewUserID  = userID;
		userName.text = ps.name;
		levelText.text = string.Empty + ps.level;
		chipsUserHaveText.text = string.Empty + ps.totalAmountHave;
		// A positive tokenSpent is labelled a loss and zero or below is labelled winnings; both
		// branches show the absolute value.
		if(ps.tokenSpent > 0)
		{
			chipsWonText.text = string.Empty + (long)Mathf.Abs(ps.tokenSpent);
			chipsText.text = "Chips Loss :";
		}else{
			chipsWonText.text = string.Empty + (long)Mathf.Abs(ps.tokenSpent);
			chipsText.text = "Chips Won :";
		}
		handsWonText.text = string.Empty + ps.handsWon + "/" + ps.handsPlayed;
		
		// The send and chat buttons are hidden when the popup shows the local player's own
		// profile.
		if(userID.Equals(Singleton<GameManager>.Instance.iam.id))
		{
			buttons.SetActive(false);
		}else{
			buttons.SetActive (true);
		}
		
		
		// A cached image wins; otherwise a guest's 1-based profilePictureID selects the sprite, so
		// "3" gives index 2; everyone else gets the first sprite.
		if(Singleton<UIManager1>.Instance.cashedUserImages.ContainsKey (userID))
		{
			userImageSprite.sprite = Singleton<UIManager1>.Instance.cashedUserImages[userID]; 
		}else if (Singleton<GameManager>.Instance.joinedPlayers [userID].isPlayingAsGuest) {
			userImageSprite.sprite =	Singleton<GameManager>.Instance.pictureSprites [int.Parse (Singleton<GameManager>.Instance.joinedPlayers [userID].profilePictureID) - 1];
		}else{
			userImageSprite.sprite = Singleton<GameManager>.Instance.pictureSprites[0];
		}

		base.ShowView();
	}

	public void OnBlock()
	{

	}
	
	public void OnMessage()
	{
		chatText.Text = string.Empty;
		chatView.ShowView ();
	}
	
	public void OnSendChips()
	{
		Singleton<StorageApi>.Instance.UpdateAmount (viewUserID, long.Parse (chipsAmount.text.ToString()));
	}
	
	public void OnSendChat()
	{
		ChatData cd = new ChatData(GameMessageState.ChatData,true,viewUserID,chatText.Text.ToString().Trim());
		string cdJson = JsonConvert.SerializeObject(cd);
		// The chat is serialized as JSON and sent, and then the whole popup closes.
		appwarp.GetInstance().SendChat(cdJson);
		HideView ();
	}
	
	public void OnCancelChat()
	{
		chatView.HideView ();
	}
	
	public void OnEmtyCollider()
	{
		chatView.HideView ();
	}
	
	public void OnClose()
	{
		HideView ();
	}
		
	#endregion
}
