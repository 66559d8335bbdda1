/*
 * One table seat. It shows an empty-seat, own-player or other-player presentation, and for most
 * paired fields it picks the "player…" or "other…" member by comparing userID with
 * GameManager.Instance.iam.id. While enabled, it reacts to game and network events. A hands
 * message spawns this seat's cards onto its back-card anchors and keeps them hidden in
 * TableInfo.generatedHands. A boot collection or a move slides a money box toward the parent and
 * then adds the amount to the pot. A game-start state clears the previous hand. The leave-table
 * handler is attached from Start to OnDestroy, so it also reaches seats that are disabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerSit : BaseView
{
    /// <summary>
    /// Compared with the local player's id almost everywhere to choose between the own-player and
    /// other-player fields, and set to string.Empty when the table is left; Equals is called on it,
    /// so it must not be null when those methods run.
    /// </summary>
    public string userID;
    public bool isPlaying;           // this is flag for dealing cards

    public tk2dTextMesh moneyText;    // this is used for money show when cahl.
    public BaseView moneyBoxView;    // this is used for money show when cahl.
    public BaseView emptySitView;    // this view is for showing click for sit when no user sit on this view.
    public BaseView otherUserView;   // this view is for other user view.
    public BaseView noUserView;    // this view is for  no user view.
    public BaseView userView;        // this view is for user's own view.
    public BaseView chatView;        // this view is for showing chat message.
    public tk2dTextMesh chatMessage;    // this is used for chat message.

    public tk2dTextMesh otherPlayerName;
    public tk2dTextMesh otherPlayerAmount;
    public SpriteRenderer otherPlayerImage;          // this image is for other user's image
    public DabboView otherDabooView;

    public tk2dTextMesh playerName;
    public tk2dTextMesh playerAmount;
    public SpriteRenderer playerImage;      // this image is for user's own image
    public DabboView dabooView;

    public BaseView mainUserTurnAnimationView;      // this image is for user animation view when his/her turn.
    public BaseView userTurnAnimationView;      // this image is for other player animation view when his/her turn.
    public BaseView mainUserWinAnimation;
    public BaseView otherUserWinAnimation; 
    public BaseView mainUserHiddenView;
    public BaseView otherUserHiddenView;
    public BaseView inviteFriendView;

    public CrounView otherCrounView;

    /// <summary>
    /// Each entry is a per-card anchor: OnGameHandsDataReceived copies position, rotation and
    /// sorting order from entry i to card i of a spawned hand, so there must be at least as many
    /// entries as cards, and otherUserCards[0]'s parent is the spawn point for every seat.
    /// </summary>
    public Transform[] otherUserCards;      // this is back hand cards for other players.
    public Transform[] registerUserCards;      // this is back hand cards for user.
    public Transform otherUserGiftContainer;     // this is gift container for other user.
    public Transform userGiftContainer;      // this is gift container for user.
    public GameObject seeButton;   // this is Button for seeing chance of users own cards.

    public override void Start()
    {
        base.Start();
        // This is subscribed in Start rather than OnEnable and is not removed in OnDisable, so the
        // seat still gets the leave event while it is disabled; it is removed when the seat is destroyed.
        GameDelegate.onleaveTheTable += this.OnLeaveTheTable;
    }
    void OnDestroy()
    {
        GameDelegate.onleaveTheTable -= this.OnLeaveTheTable;
    }
    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so a disabled seat ignores
    /// hands, moves, chat, tips, win and crown events; the crown is hidden again on every enable.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();
        GameNetworkMessageDelegate.onGameHandsDataReceived += this.OnGameHandsDataReceived;
        GameDelegate.onCollectBootAmount += this.OnCollectBootAmount;
        GameNetworkMessageDelegate.onChatMessageReceived += this.OnChatMessageReceived;
        GameNetworkMessageDelegate.onGameMoveDataReceived += this.OnGameMoveDataReceived;
        GameDelegate.onCardShufflingOver += this.OnCardShufflingOver;
        GameNetworkMessageDelegate.onGameStateDataReceived += this.OnGameStateDataReceived;
        GameNetworkMessageDelegate.onGameResultDataReceived += this.OnGameResultDataReceived;
        GameDelegate.onUserWinGame += this.OnUserWinAnimation;
        GameDelegate.onCrounView += this.OnCrounView;
        GameNetworkMessageDelegate.onTipData += this.OnTip;
        otherCrounView.HideView();
    }
    public override void OnDisable()
    {
        base.OnDisable();
        GameNetworkMessageDelegate.onGameHandsDataReceived -= this.OnGameHandsDataReceived;
        GameDelegate.onCollectBootAmount -= this.OnCollectBootAmount;
        GameNetworkMessageDelegate.onChatMessageReceived -= this.OnChatMessageReceived;
        GameNetworkMessageDelegate.onGameMoveDataReceived -= this.OnGameMoveDataReceived;
        GameDelegate.onCardShufflingOver -= this.OnCardShufflingOver;
        GameNetworkMessageDelegate.onGameStateDataReceived -= this.OnGameStateDataReceived;
        GameNetworkMessageDelegate.onGameResultDataReceived -= this.OnGameResultDataReceived;
        GameDelegate.onUserWinGame -= this.OnUserWinAnimation;
        GameNetworkMessageDelegate.onTipData -= this.OnTip;
        GameDelegate.onCrounView -= this.OnCrounView;
    }
    /// <summary>
    /// Returns the anchor at cardIndex from the local player's array or the other-player array; an
    /// index past the array's end throws.
    /// </summary>
    public Transform GetCardTransform(int cardIndex)
    {
        if (userID.Equals(GameManager.Instance.iam.id))
        {
            return registerUserCards[cardIndex];
        }
        else
        {
            return otherUserCards[cardIndex];
        }
    }
    /// <summary>
    /// Hides all four presentations first, then shows the one that equals view by reference; a view
    /// matching none of them leaves the seat with nothing shown.
    /// </summary>
    public void ShowView(BaseView view)
    {
        HideAllView();
        if (emptySitView == view)
        {
            emptySitView.ShowView();
        }
        else if (noUserView == view)
        {
            noUserView.ShowView();
        }
        else if (userView != null && userView == view)
        {
            userView.ShowView();
        }
        else if (otherUserView == view)
        {
            otherUserView.ShowView();
        }
    }
    /// <summary>
    /// Only userView is null-checked, so the other three views must always be assigned.
    /// </summary>
    public void HideAllView()
    {
        emptySitView.HideView();
        noUserView.HideView();
        if (userView != null)
        {
            userView.HideView();
        }
        otherUserView.HideView();
    }
    /// <summary>
    /// The pot grows only when StartChalAnimation finishes, about one second later; if the seat's
    /// GameObject is deactivated first, Unity stops the coroutine and the amount is not added.
    /// </summary>
    public void OnChal(float amount)
    {
        moneyText.text = "$ " + amount;
        StartCoroutine(StartChalAnimation(1f, amount));
    }

    /// <summary>
    /// With isAll false, only the view for this seat's role changes and neither view is
    /// null-checked; with isAll true, both views change and any null one is skipped.
    /// </summary>
    public void ShowOrHideTurnAnimationView(bool isShow, bool isAll = false)
    {
        if (!isAll)
        {
            if(userID.Equals(GameManager.Instance.iam.id))
            {
                if(isShow)
                {
                    mainUserTurnAnimationView.ShowView();
                }
                else
                {
                    mainUserTurnAnimationView.HideView();
                }
            }
            else
            {
                if (isShow)
                {
                    userTurnAnimationView.ShowView();
                }
                else
                {
                    userTurnAnimationView.HideView();
                }
            }
        }
        else
        {
            if(mainUserTurnAnimationView != null)
            {
                if (isShow)
                {
                    mainUserTurnAnimationView.ShowView();
                }
                else
                {
                    mainUserTurnAnimationView.HideView();
                }
            }
            if (userTurnAnimationView != null)
            {
                if (isShow)
                {
                    userTurnAnimationView.ShowView();
                }
                else
                {
                    userTurnAnimationView.HideView();
                }
            }
        }
    }


    /// <summary>
    /// Same selection as ShowOrHideTurnAnimationView, applied to the hidden views.
    /// </summary>
    public void ShowOrHideHiddenView(bool isShow, bool isAll = false)
    {
        if (!isAll)
        {
            if (userID.Equals(GameManager.Instance.iam.id))
            {
                if (isShow)
                {
                    mainUserHiddenView.ShowView();
                }
                else
                {
                    mainUserHiddenView.HideView();
                }
            }
            else
            {
                if (isShow)
                {
                    otherUserHiddenView.ShowView();
                }
                else
                {
                    otherUserHiddenView.HideView();
                }
            }
        }
        else
        {
            if (mainUserHiddenView != null)
            {
                if (isShow)
                {
                    mainUserHiddenView.ShowView();
                }
                else
                {
                    mainUserHiddenView.HideView();
                }
            }
            if (otherUserHiddenView != null)
            {
                if (isShow)
                {
                    otherUserHiddenView.ShowView();
                }
                else
                {
                    otherUserHiddenView.HideView();
                }
            }
        }
    }
    /// <summary>
    /// Clamp yields min(limit, length), so the text keeps at most 23 characters on the local seat
    /// or 8 elsewhere, and "..." is always appended, even when nothing was cut: "Pack" becomes
    /// "Pack...", and a 12-character name on another seat becomes its first 8 characters plus
    /// "...".
    /// </summary>
    public void SetMessageInPlayerName(string message)
    {
        if (userID.Equals(GameManager.Instance.iam.id))
        {
            message = message.Substring(0, Mathf.Clamp(23, 0, message.Length)) + "...";
            playerName.text = message;
        }
        else
        {
            message = message.Substring(0, Mathf.Clamp(8, 0, message.Length)) + "...";
            otherPlayerName.text = message;
        }
    }
    /// <summary>
    /// Reads joinedPlayers[userID] without a ContainsKey check, so the caller must make sure this
    /// seat's player is joined, as ResetAllData does.
    /// </summary>
    public void SetOwnNameInPlayerName()
    {
        SetMessageInPlayerName(GameManager.Instance.joinedPlayers[userID].name);
    }
    /// <summary>
    /// On the local seat the argument is ignored and iam.totalAmountHave is shown; other seats show
    /// the given string, so a move shows that player's chaal token rather than a balance.
    /// </summary>
    public void SetAmountInPlayerAmount(string amount)
    {
        if (userID.Equals(GameManager.Instance.iam.id))
        {
            playerAmount.text = "$" + GameManager.Instance.iam.totalAmountHave;
        }
        else
        {
            otherPlayerAmount.text = "$" + amount;
        }
    }
    /// <summary>
    /// Hides the see button and own back cards, and reveals this seat's hand enlarged through
    /// ActiveOrDeavtiveSeeButton(false), before the control view handles the action.
    /// </summary>
    public void OnSee()
    {
        ActiveOrDeavtiveSeeButton(false);
        UIManager1.Instance.controlView.OnSee();
    }

    /// <summary>
    /// Does nothing for players not in joinedPlayers. For guests, profilePictureID is parsed as a
    /// 1-based index, so "3" selects pictureSprites[2], and a non-numeric ID makes int.Parse throw.
    /// For other players both renderers are handed to UIManager1.StartCo, which sets the picture.
    /// </summary>
    public void SetProfilePicture()
    {
        if (GameManager.Instance.joinedPlayers.ContainsKey(userID))
        {
            if (GameManager.Instance.joinedPlayers[userID].isPlayingAsGuest)
            {
                if (userID.Equals(GameManager.Instance.iam.id))
                {
                    playerImage.sprite = GameManager.Instance.pictureSprites[int.Parse(GameManager.Instance.joinedPlayers[userID].profilePictureID) - 1];
                }
                else
                {
                    otherPlayerImage.sprite = GameManager.Instance.pictureSprites[int.Parse(GameManager.Instance.joinedPlayers[userID].profilePictureID) - 1];
                }
            }
            else
            {
                UIManager1.Instance.StartCo(GameManager.Instance.joinedPlayers[userID].profilePictureID, userID, playerImage, otherPlayerImage);
            }
        }
    }

    /// <summary>
    /// Back cards are hidden even when there is no hand to reveal; the stored hand is shown only
    /// for a joined player marked isPlaying whose hand is in generatedHands.
    /// </summary>
    public void ShowHand()
    {
        ToggleVisibilityOfBackCard(false);
        if (GameManager.Instance.joinedPlayers.ContainsKey(userID))
        {
            if (GameManager.Instance.joinedPlayers[userID].isPlaying && TableInfo.Instance.generatedHands.ContainsKey(userID))
            {
                if (seeButton != null && seeButton.activeSelf)
                {
                    seeButton.SetActive(false);
                }
                TableInfo.Instance.generatedHands[userID].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Both arrays are switched, whatever this seat's role.
    /// </summary>
    public void ToggleVisibilityOfBackCard(bool state)
    {
        foreach (Transform card in otherUserCards)
        {
            card.gameObject.SetActive(state);
        }
        foreach (Transform card in registerUserCards)
        {
            card.gameObject.SetActive(state);
        }
    }
    /// <summary>
    /// The local seat toggles userView, with no null check; any other seat toggles otherUserView.
    /// </summary>
    public void ShowOrHideOtherUserView(bool state)
    {
        if (userID.Equals(GameManager.Instance.iam.id))
        {
            if (state)
            {
                userView.ShowView();
            }
            else
            {
                userView.HideView();
            }
        }
        else
        {
            if (state)
            {
                otherUserView.ShowView();
            }
            else
            {
                otherUserView.HideView();
            }
        }
    }
    public void ShowOrHideInviteFriendView(bool state)
    {
        if (inviteFriendView != null)
        {
            if (state)
            {
                inviteFriendView.ShowView();
            }
            else
            {
                inviteFriendView.HideView();
            }
        }
    }
    public void ClearMySitOnStandUp()
    {
        if (seeButton != null)
        {
            seeButton.SetActive(false);
        }
        ToggleVisibilityOfBackCard(false);
    }
    /// <summary>
    /// With true, the see button and own back cards appear. With false, they go away, and each card
    /// of this seat's generated hand is scaled to 1.05 and the hand is shown. seeButton is not
    /// null-checked here, so only seats that have one should reach this.
    /// </summary>
    void ActiveOrDeavtiveSeeButton(bool isActive)
    {
        if (isActive)
        {
            seeButton.SetActive(true);
            foreach (Transform card in registerUserCards)
            {
                card.gameObject.SetActive(true);
            }
        }
        else
        {
            seeButton.SetActive(false);
            foreach (Transform card in registerUserCards)
            {
                card.gameObject.SetActive(false);
            }
            if (TableInfo.Instance.generatedHands.ContainsKey(userID))
            {
                Transform cards = TableInfo.Instance.generatedHands[userID].transform;
                for (int i = 0; i < cards.childCount; i++)
                {
                    cards.GetChild(i).localScale = Vector3.one * 1.05f;
                }
                TableInfo.Instance.generatedHands[userID].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Runs only for joined players. It destroys and removes the previous hand, so the next
    /// generatedHands.Add for the same userID does not meet an existing key. It then clears turn
    /// and win displays, restores the name label and syncs the dabbo marker.
    /// </summary>
    void ResetAllData()
    {
        if (GameManager.Instance.joinedPlayers.ContainsKey(userID))
        {
            if (GameManager.Instance.iam.id.Equals(userID))
            {
                ActiveOrDeavtiveSeeButton(false);
            }
            if(TableInfo.Instance.generatedHands.ContainsKey(userID))
            {
                Destroy(TableInfo.Instance.generatedHands[userID].gameObject);
                TableInfo.Instance.generatedHands.Remove(userID);
            }
            ShowOrHideTurnAnimationView(false);
            ShowOrHideUserWinAnimation(false);
            SetOwnNameInPlayerName();
            ToggleVisibilityOfBackCard(false);
            SetDabboView();
        }
    }
    /// <summary>
    /// Indexes joinedPlayers[userID] directly; its only caller, ResetAllData, checks the key first.
    /// </summary>
    private void SetDabboView()
    {
        if (GameManager.Instance.joinedPlayers[userID].hasDabbo)
        {
            if (GameManager.Instance.iam.id.Equals(userID))
            {
                dabooView.ShowView();
            }
            else
            {
                otherDabooView.ShowView();
            }
        }
        else
        {
            if (GameManager.Instance.iam.id.Equals(userID))
            {
                dabooView.HideView();
            }
            else
            {
                otherDabooView.HideView();
            }
        }
    }

    private void ShowOrHideUserWinAnimation(bool isActive)
    {
        if (GameManager.Instance.iam.id.Equals(userID))
        {
            if (isActive)
                mainUserWinAnimation.ShowView();
            else
            {
                mainUserWinAnimation.HideView();
            }
        }
        else
        {
            if (isActive)
                otherUserWinAnimation.ShowView();
            else
            {
                otherUserWinAnimation.HideView();
            }
        }
    }

    #region Coroutine Method
    /// <summary>
    /// i grows by deltaTime/time each frame, so with time 1 the box travels from the seat's
    /// position to its parent's over about one second, e.g. roughly 60 frames at 60 fps; i may pass
    /// 1 on the last frame, and Vector3.Lerp clamps it.
    /// </summary>
    IEnumerator StartChalAnimation(float time, float amount)   // this is for chal animation.
    {
        moneyBoxView.ShowView();
        float i = 0.0f;
        float rate = 1.0f / time;
        Vector3 fromPos = transform.position;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            moneyBoxView.transform.position = Vector3.Lerp(fromPos, transform.parent.position, i);
            yield return 0;
        }
        moneyBoxView.HideView();
        TableInfo.Instance.IncrementGameAmount(amount);
    }

    /// <summary>
    /// Waits the given seconds before clearing the seat's common displays.
    /// </summary>
    IEnumerator StopWinAnimation(float time)   // this is for stopping win animation.
    {
        yield return new WaitForSeconds(time);
        ResetCommonFixtures();
    }
    #endregion Coroutine Method
    #region Delegate Method
    /// <summary>
    /// Each seat takes only its own entry from the message. The local seat also increments
    /// handsPlayed. Cards are laid on the matching anchor array child by child, hidden, and stored
    /// in generatedHands, where ShowHand or the see path later reveals them.
    /// </summary>
    public void OnGameHandsDataReceived(PlayersHandData handsData)
    {
        if (handsData.playerHands.ContainsKey(userID))
        {
            Debug.Log("HANDS DATA : " + gameObject.name);
            // The spawn position is otherUserCards[0]'s parent even for the local seat; each card
            // is moved onto its own anchor right after.
            GameObject spawnedCards = CardGenerator.instance.GetBite(handsData.playerHands[userID], otherUserCards[0].parent.position, userID);
            if (userID.Equals(GameManager.Instance.iam.id))
            {
                GameManager.Instance.UpdateHands(GameManager.Instance.iam.handsPlayed + 1);
            }
            for (int i = 0; i < spawnedCards.transform.childCount; i++)
            {
                if (userID.Equals(GameManager.Instance.iam.id))
                {
                    spawnedCards.transform.GetChild(i).transform.position = registerUserCards[i].position;
                    spawnedCards.transform.GetChild(i).transform.eulerAngles = registerUserCards[i].eulerAngles;
                    spawnedCards.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = registerUserCards[i].GetComponent<SpriteRenderer>().sortingOrder;
                }
                else
                {
                    spawnedCards.transform.GetChild(i).transform.position = otherUserCards[i].position;
                    spawnedCards.transform.GetChild(i).transform.eulerAngles = otherUserCards[i].eulerAngles;
                    spawnedCards.transform.GetChild(i).GetComponent<SpriteRenderer>().sortingOrder = otherUserCards[i].GetComponent<SpriteRenderer>().sortingOrder;
                }
            }
            // Kept hidden so the back cards stand in until the hand is revealed.
            spawnedCards.SetActive(false);
            TableInfo.Instance.generatedHands.Add(userID, spawnedCards.GetComponent<BiteValue>());
            Debug.Log("Generated Cards");
        }
    }
    /// <summary>
    /// Every seat whose player is in this round animates its own boot into the pot. With a boot of 10
    /// and three players playing, the pot grows by 30.
    /// </summary>
    public void OnCollectBootAmount()
    {
        if (GameManager.Instance.GetIsPlaying(userID))
        {
            OnChal(TableInfo.Instance.BootAmount);
        }
    }
    /// <summary>
    /// The bubble appears only on the sender's seat. On that seat sender.Equals(userID) is already
    /// true, so a public message always shows, and a private one shows only when it is addressed to
    /// the local player.
    /// </summary>
    public void OnChatMessageReceived(ChatData chatData, string sender)
    {
        if (userID.Equals(sender))
        {
            if ((chatData.isPrivateChat && chatData.receiverUserID.Equals(GameManager.Instance.iam.id)) ||
                (!chatData.isPrivateChat && sender.Equals(userID)))
            {
                chatMessage.text = chatData.chatMessage;
                chatView.ShowView();
            }
        }
        // Only the local player's seat writes to the chat log, so each message is logged once, not
        // once per seat; a private message only on its sender and receiver.
        if (userID.Equals(GameManager.Instance.iam.id) && (!chatData.isPrivateChat || sender.Equals(userID) || chatData.receiverUserID.Equals(userID)))
        {
            UIManager1.Instance.chatView.AddChat(
                (sender.Equals(GameManager.Instance.iam.id) ? "me" : "other"),
                chatData.chatMessage
                );
        }
    }

    /// <summary>
    /// The four flags choose at most one branch, and a move with more than one flag set changes
    /// nothing. Chaal and Blind move money and update the amount label. Show moves money without
    /// updating the amount. Pack and timeout only change the label.
    /// </summary>
    public void OnGameMoveDataReceived(MoveData moveData)
    {
        if (userID.Equals(moveData.playerId))
        {
            if (!moveData.isBlind && !moveData.isPack && !moveData.isTimeExpired && !moveData.isShow)
            {
                SetMessageInPlayerName("Chaal");
                OnChal(moveData.chaalToken);
                SetAmountInPlayerAmount(moveData.chaalToken.ToString());
            }
            else if (moveData.isBlind && !moveData.isPack && !moveData.isTimeExpired && !moveData.isShow)
            {
                SetMessageInPlayerName("Blind");
                OnChal(moveData.chaalToken);
                SetAmountInPlayerAmount(moveData.chaalToken.ToString());
            }
            else if (!moveData.isBlind && moveData.isPack && !moveData.isTimeExpired && !moveData.isShow)
            {
                SetMessageInPlayerName("Pack");
            }
            else if (!moveData.isBlind && !moveData.isPack && moveData.isTimeExpired && !moveData.isShow)
            {
                // The label still passes through SetMessageInPlayerName, so another seat shows
                // "Time Exp" plus "..." (8 characters kept), while the local seat shows "Time
                // Exp.." plus "...".
                SetMessageInPlayerName("Time Exp..");
            }
            else if (!moveData.isBlind && !moveData.isPack && !moveData.isTimeExpired && moveData.isShow)
            {
                SetMessageInPlayerName("Show");
                OnChal(moveData.chaalToken);
            }
        }
    }
    /// <summary>
    /// Only the local seat gets a see button after shuffling.
    /// </summary>
    void OnCardShufflingOver()
    {
        if (userID.Equals(GameManager.Instance.iam.id))
        {
            ActiveOrDeavtiveSeeButton(true);
        }
    }
    /// <summary>
    /// A start state clears the last round before the next hands message arrives.
    /// </summary>
    private void OnGameStateDataReceived(GameStateData gameStateData)
    {
        if (gameStateData.isStart)
        {
            ResetAllData();
        }
    }
    private void OnGameResultDataReceived(GameResultData gameResultData)
    {
    }
    #region Other Delegate Method
    /// <summary>
    /// Only the sender's seat starts the tip, passing its own transform as the origin.
    /// </summary>
    public void OnTip(TipData tipData, string sender)
    {
        if (userID.Equals(sender))
        {
            CardSuffler.Instance.SendTip(tipData.Sender, tipData.Tip, transform);
        }
    }
    #endregion Other Delegate Method


    #endregion Delegate Method

    #region UGUI Methods
    public void OnUserInfo()
    {
        UIManager1.Instance.userInfoView.ShowView(userID);
    }
    /// <summary>
    /// receiverID is set before the gift view opens, so the view targets this seat's player.
    /// </summary>
    public void OnGift()
    {
        UIManager1.Instance.giftView.receiverID = userID;
        UIManager1.Instance.giftView.ShowView();
    }
    #endregion UGUI Methods

    /// <summary>
    /// Ignores winners who are not in joinedPlayers. The winner's seat adds to handsWon if it is
    /// the local player, starts the winnings animation and shows its win view. With exactly one
    /// joined player, the win display is cleared after 3 seconds; otherwise it stays until
    /// ResetAllData hides it at the next start.
    /// </summary>
    void OnUserWinAnimation(string winnerId)
    {
        if (!GameManager.Instance.joinedPlayers.ContainsKey(winnerId))
        {
            return;
        }
        if (userID.Equals(winnerId))
        {
            if (userID.Equals(GameManager.Instance.iam.id))
            {
                GameManager.Instance.UpdateHandsWon(GameManager.Instance.iam.handsWon + 1);
            }
            CardSuffler.Instance.StartWinnerAmountAnimation(transform);
            ShowOrHideUserWinAnimation(true);
            if(GameManager.Instance.joinedPlayers.Count.Equals(1))
            {
                StartCoroutine(StopWinAnimation(3.0f));
            }
        }
    }
    /// <summary>
    /// The steps that compare userID run before it is cleared. The amount update therefore writes
    /// "$0" on other seats and the local balance on the local seat, and only then does the seat
    /// fall back to its empty view.
    /// </summary>
    void OnLeaveTheTable()
    {
        Debug.Log("LeaveTheTable");
        ResetCommonFixtures();
        ShowOrHideOtherUserView(false);
        ShowOrHideHiddenView(false);
        SetAmountInPlayerAmount("0");
        emptySitView.ShowView();
        userID = string.Empty;
    }
    /// <summary>
    /// Only dabooView is hidden here; otherDabooView is left as it was.
    /// </summary>
    void ResetCommonFixtures()
    {
        ShowOrHideTurnAnimationView(false);
        ShowOrHideUserWinAnimation(false);
        ShowOrHideInviteFriendView(false);
        if (dabooView !=null)
        {
            dabooView.HideView();
        }
        if(seeButton != null)
        {
            seeButton.SetActive(false);
        }
        ToggleVisibilityOfBackCard(false);
    }

    /// <summary>
    /// Every enabled seat handles the event, so the winner's seat shows the crown and all the
    /// others hide theirs.
    /// </summary>
    private void OnCrounView(string crounWinnerID)
    {
        if (userID.Equals(crounWinnerID))
        {
            otherCrounView.ShowView();
        }
        else
        {
            otherCrounView.HideView();
        }
    }
}
