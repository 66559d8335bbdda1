/// <summary>
/// Drives the seated game table. Each seat is a PlayerSit component taken from playersList, and the
/// methods switch it between its empty, no-user, own-user and other-user views and toggle its turn
/// animation, hidden, invite-friend and dabbo views. Seat numbers arrive 1-based, from GameManager
/// player data (playerLocalPosition, playerPosition) or from the seat buttons, and become 0-based
/// playerSits indexes by subtracting one. A seat's userID is shared state: it is set when a player
/// is placed, cleared to an empty string on removal, and read to find free seats and gift
/// containers. InitializePlayerList must run before any method that touches playerSits.
/// </summary>
public class GamePlayView : BaseView {
    public UnityEngine.Transform[] playersList;
    public TimerView timer;
    public tk2dTextMesh publicChatText;
    /// <summary>
    /// Built once by InitializePlayerList in playersList order, so index i holds seat number i + 1.
    /// It is null until then.
    /// </summary>
    internal PlayerSit[] playerSits;
    /// <summary>
    /// Seat number chosen through the OnOne to OnSix buttons, from 1 to 6.
    /// </summary>
    private int _sitIndex;
    private bool isTimerStart;
    /// <summary>
    /// Guards InitializePlayerList so the seat array is built only once.
    /// </summary>
    private bool isPlayerListInit;
    /// <summary>
    /// Each entry maps an int key to a map whose "name" value is read as a tk2dTextMesh.
    /// GetPlayerIndex returns the key of the entry whose text matches.
    /// </summary>
    internal System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, object>> completePlayersList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, object>>();
    public GamePlayView() {
    }
    public int sitIndex {
        get {
            return _sitIndex;
        }
        // Every assignment, even of the current value, also sets
        // GameManager.isPlaceSelectedInTable to true.
        set {
            Singleton<GameManager>.Instance.isPlaceSelectedInTable = true;
            _sitIndex = value;
        }
    }
    public override void Awake() {
        base.Awake();
    }
    public override void Start() {
        base.Start();
        timer.TimerValue(0);
    }
    public override void OnEnable() {
        base.OnEnable();
        // Hiding the timer on both enable and disable makes the view always appear with the timer
        // hidden.
        SetScriptFixtures();
    }
    public override void OnDisable() {
        base.OnDisable();
        SetScriptFixtures();
    }
    public override void Update() {
        base.Update();
        // Escape opens the pause view only when none of the seven overlays checked here is active
        // (pause, gift, chat, user info, online users, dealer, table state). This keeps Escape
        // from stacking the pause view on top of an open panel.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape) && !Singleton<UIManager1>.Instance.inGamePauseView.gameObject.activeSelf && !Singleton<UIManager1>.Instance.giftView.gameObject.activeSelf && !Singleton<UIManager1>.Instance.chatView.gameObject.activeSelf && !Singleton<UIManager1>.Instance.userInfoView.gameObject.activeSelf && !Singleton<UIManager1>.Instance.onlineUserView.gameObject.activeSelf && !Singleton<UIManager1>.Instance.dealerView.gameObject.activeSelf && !Singleton<UIManager1>.Instance.tableStateView.gameObject.activeSelf) {
            Singleton<UIManager1>.Instance.inGamePauseView.ShowView();
        }
    }
    /// <summary>
    /// For the local player, hasDabbo shows or hides dabooView. For every other player, it shows or
    /// hides otherDabooView. For example, the local player without a dabbo at position 2 hides
    /// playerSits[1].dabooView and leaves otherDabooView untouched.
    /// </summary>
    public void ShowDabooView(System.Collections.Generic.Dictionary<string, PlayerStructure> joinedPlayers) {
        foreach (System.Collections.Generic.KeyValuePair<string, PlayerStructure> entry in joinedPlayers) {
            // playerLocalPosition is 1-based, so position 3 maps to playerSits[2]. A position of
            // 0, or one above the seat count, throws IndexOutOfRangeException.
            int sitIdx = entry.Value.playerLocalPosition - 1;
            if (entry.Value.id.Equals(Singleton<GameManager>.Instance.iam.id)) {
                if (entry.Value.hasDabbo) {
                    playerSits[sitIdx].dabooView.ShowView();
                    continue;
                }
            }
            if (entry.Value.hasDabbo) {
                playerSits[sitIdx].otherDabooView.ShowView();
            } else {
                if (entry.Value.id.Equals(Singleton<GameManager>.Instance.iam.id)) {
                    if (!entry.Value.hasDabbo) {
                        playerSits[sitIdx].dabooView.HideView();
                        continue;
                    }
                }
                playerSits[sitIdx].otherDabooView.HideView();
            }
        }
    }
    public void InitializePlayerList() {
        int count = playersList.Length;
        // An empty playersList leaves the flag false, so a later call can still build the seats.
        if (!isPlayerListInit && count > 0) {
            isPlayerListInit = true;
            playerSits = new PlayerSit[count];
            for (int i = 0; i < count; i++) {
                PlayerSit sit = playersList[i].GetComponent<PlayerSit>();
                // Each seat starts in its emptySitView, which ToggleVisibilityOfPlayersSitButton
                // also restores.
                sit.ShowView(sit.emptySitView);
                playerSits[i] = sit;
            }
        }
    }
    public void GetMyNameOnTop() {
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<string, object>> entry in completePlayersList) {
            tk2dTextMesh nameMesh = entry.Value["name"] as tk2dTextMesh;
            if (nameMesh.text.Equals(appwarp.GetInstance().username)) {
                break;
            }
        }
    }
    /// <summary>
    /// Resets every seat to its no-user state, with turn animation, invite view and userID cleared.
    /// </summary>
    public void ClearJoinedPlayersView() {
        foreach (PlayerSit sit in playerSits) {
            sit.ShowView(sit.noUserView);
            sit.ShowOrHideTurnAnimationView(false, true);
            sit.ShowOrHideInviteFriendView(false);
            // An empty userID marks the seat as free for SetInviteFriendViewToEmptySit and keeps
            // GetPlayerGiftContainer from matching it.
            sit.userID = string.Empty;
        }
    }
    /// <summary>
    /// Places every joined player. The local player, matched by id against GameManager.iam, gets
    /// userView and everyone else gets otherUserView. Both get their name, an amount and a profile
    /// picture.
    /// </summary>
    public void SetJoinedPlayersSit(System.Collections.Generic.Dictionary<string, PlayerStructure> joinedPlayers, bool basedOnLocal = true) {
        foreach (System.Collections.Generic.KeyValuePair<string, PlayerStructure> entry in joinedPlayers) {
            int sitIdx = entry.Value.playerLocalPosition - 1;
            // basedOnLocal picks the seat source. For example, a player with local position 1 and
            // position 4 lands in playerSits[0] by default and in playerSits[3] when basedOnLocal
            // is false.
            if (!basedOnLocal) {
                sitIdx = entry.Value.playerPosition - 1;
            }
            if (entry.Value.id.Equals(Singleton<GameManager>.Instance.iam.id)) {
                playerSits[sitIdx].ShowView(playerSits[sitIdx].userView);
                playerSits[sitIdx].userID = entry.Value.id;
                playerSits[sitIdx].SetMessageInPlayerName(entry.Value.name);
                // The amount label shows GameManager.minimumChaalAmount, not a value from the
                // player entry.
                playerSits[sitIdx].SetAmountInPlayerAmount(Singleton<GameManager>.Instance.minimumChaalAmount.ToString());
            } else {
                playerSits[sitIdx].ShowView(playerSits[sitIdx].otherUserView);
                playerSits[sitIdx].userID = entry.Value.id;
                playerSits[sitIdx].SetMessageInPlayerName(entry.Value.name);
                playerSits[sitIdx].SetAmountInPlayerAmount(Singleton<GameManager>.Instance.minimumChaalAmount.ToString());
            }
            playerSits[sitIdx].SetProfilePicture();
        }
    }
    public void SetInviteFriendViewToEmptySit() {
        foreach (PlayerSit sit in playerSits) {
            if (sit.userID.Equals(string.Empty)) {
                sit.ShowOrHideInviteFriendView(true);
            }
        }
    }
    /// <summary>
    /// atWhichSeat is 1-based and is decremented before indexing. The branches differ only in
    /// choosing userView or otherUserView and in always hiding the invite view for the local
    /// player.
    /// </summary>
    public void AddPlayerToSeat(PlayerStructure player, int atWhichSeat) {
        atWhichSeat--;
        if (player.id.Equals(Singleton<GameManager>.Instance.iam.id)) {
            playerSits[atWhichSeat].ShowView(playerSits[atWhichSeat].userView);
            playerSits[atWhichSeat].userID = player.id;
            playerSits[atWhichSeat].SetMessageInPlayerName(player.name);
            playerSits[atWhichSeat].SetAmountInPlayerAmount(Singleton<GameManager>.Instance.minimumChaalAmount.ToString());
            // A player who joins while a game is running but is not playing gets the hidden view
            // on their seat.
            if (Singleton<GameManager>.Instance.isGameRunning && !player.isPlaying) {
                playerSits[atWhichSeat].ShowOrHideHiddenView(true, false);
            }
            playerSits[atWhichSeat].ShowOrHideInviteFriendView(false);
        } else {
            playerSits[atWhichSeat].ShowView(playerSits[atWhichSeat].otherUserView);
            playerSits[atWhichSeat].userID = player.id;
            playerSits[atWhichSeat].SetMessageInPlayerName(player.name);
            playerSits[atWhichSeat].SetAmountInPlayerAmount(Singleton<GameManager>.Instance.minimumChaalAmount.ToString());
            if (Singleton<GameManager>.Instance.isGameRunning && !player.isPlaying) {
                playerSits[atWhichSeat].ShowOrHideHiddenView(true, false);
            }
        }
        playerSits[atWhichSeat].SetProfilePicture();
        // With a Facebook login the invite view is hidden on every seat that gains a player, not
        // only the local one.
        if (Singleton<GameManager>.Instance.isLoginWithFB) {
            playerSits[atWhichSeat].ShowOrHideInviteFriendView(false);
        }
    }
    /// <summary>
    /// seatIndex is 1-based. The seat returns to noUserView with its turn animation off and its
    /// userID cleared.
    /// </summary>
    public void RemovePlayerFromSit(int seatIndex) {
        seatIndex--;
        playerSits[seatIndex].ShowView(playerSits[seatIndex].noUserView);
        playerSits[seatIndex].ShowOrHideTurnAnimationView(false, false);
        // When only one joined player remains, the local player's seat, found through
        // playerLocalPosition - 1, also loses its turn animation.
        if (Singleton<GameManager>.Instance.joinedPlayers.Count == 1) {
            playerSits[Singleton<GameManager>.Instance.iam.playerLocalPosition - 1].ShowOrHideTurnAnimationView(false, false);
        }
        if (Singleton<GameManager>.Instance.isLoginWithFB) {
            playerSits[seatIndex].ShowOrHideInviteFriendView(true);
        }
        // Cleared last, so the seat counts as free for later searches.
        playerSits[seatIndex].userID = string.Empty;
    }
    public void AddTurnAnimationToSeat(int seatIndex) {
        // Seat numbers are 1-based here as in RemovePlayerFromSit.
        seatIndex--;
        playerSits[seatIndex].ShowOrHideTurnAnimationView(true, false);
    }
    public void RemoveTurnAnimationToSeat(int seatIndex) {
        seatIndex--;
        playerSits[seatIndex].ShowOrHideTurnAnimationView(false, false);
    }
    public void SetTurn(string playerName) {
        // GetPlayerIndex returns -1 when no name matches, so the timer stops only for a known
        // player.
        int playerIndex = GetPlayerIndex(playerName);
        UnityEngine.Debug.Log(playerIndex);
        if (playerIndex >= 0) {
            StopTimer();
        }
    }
    public void SetMyAmount(float amount) {
        // Writes to the first seat, playerSits[0].
        playerSits[0].SetAmountInPlayerAmount(amount.ToString());
    }
    /// <summary>
    /// isTimerStart is cleared first, then the view is hidden if visible, and the TimerView is told
    /// to stop even when it was already hidden.
    /// </summary>
    public void StopTimer() {
        isTimerStart = false;
        if (timer.gameObject.activeSelf) {
            timer.HideView();
        }
        timer.StopTimer();
    }
    /// <summary>
    /// Shows the TimerView if hidden, then starts it for the given user id.
    /// </summary>
    public void StartTimer(string userId) {
        if (!timer.gameObject.activeSelf) {
            timer.ShowView();
        }
        timer.StartTimer(userId);
    }
    public void ClearHiddenView() {
        foreach (PlayerSit sit in playerSits) {
            sit.ShowOrHideHiddenView(false, true);
        }
    }
    /// <summary>
    /// Returns the local player's userGiftContainer or another player's otherUserGiftContainer from
    /// the seat whose userID matches. It returns null when no seat holds that id, so callers must
    /// handle null.
    /// </summary>
    public UnityEngine.Transform GetPlayerGiftContainer(string userId) {
        foreach (PlayerSit sit in playerSits) {
            if (sit.userID.Equals(userId)) {
                if (userId.Equals(Singleton<GameManager>.Instance.iam.id)) {
                    return sit.userGiftContainer;
                }
                return sit.otherUserGiftContainer;
            }
        }
        return null;
    }
    public void CallShowHands() {
        // Calls ShowHand on every seat, occupied or not.
        foreach (PlayerSit sit in playerSits) {
            sit.ShowHand();
        }
    }
    public void StandUpMeFromMySit() {
        // Acts on the first seat, playerSits[0], as SetMyAmount does.
        playerSits[0].ClearMySitOnStandUp();
    }
    /// <summary>
    /// Linear search by displayed name text. It returns the first matching key, or -1 when nothing
    /// matches.
    /// </summary>
    private int GetPlayerIndex(string playerName) {
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<string, object>> entry in completePlayersList) {
            tk2dTextMesh nameMesh = entry.Value["name"] as tk2dTextMesh;
            if (nameMesh.text.Equals(playerName)) {
                return entry.Key;
            }
        }
        return -1;
    }
    private void SetScriptFixtures() {
        if (timer.gameObject.activeSelf) {
            timer.HideView();
        }
    }
    /// <summary>
    /// Marks the local player as seated, hands the current sitIndex to GameManager.SetMySitIndex,
    /// resets every seat to emptySitView and then calls UIManager1.JoinOnSitButtonClick. sitIndex
    /// must already be set, which the OnOne to OnSix handlers do first.
    /// </summary>
    private void ToggleVisibilityOfPlayersSitButton(bool visible) {
        Singleton<GameManager>.Instance.isIamTakenSeat = true;
        Singleton<GameManager>.Instance.SetMySitIndex(sitIndex);
        foreach (PlayerSit sit in playerSits) {
            sit.ShowView(sit.emptySitView);
        }
        Singleton<UIManager1>.Instance.JoinOnSitButtonClick();
    }
    public void OnOne() {
        // Assigning sitIndex before the toggle lets SetMySitIndex receive seat 1. The other
        // handlers follow the same order for seats 2 to 6.
        sitIndex = 1;
        ToggleVisibilityOfPlayersSitButton(false);
    }
    public void OnTwo() {
        sitIndex = 2;
        ToggleVisibilityOfPlayersSitButton(false);
    }
    public void OnThree() {
        sitIndex = 3;
        ToggleVisibilityOfPlayersSitButton(false);
    }
    public void OnFour() {
        sitIndex = 4;
        ToggleVisibilityOfPlayersSitButton(false);
    }
    public void OnFive() {
        sitIndex = 5;
        ToggleVisibilityOfPlayersSitButton(false);
    }
    public void OnSix() {
        sitIndex = 6;
        ToggleVisibilityOfPlayersSitButton(false);
    }
    /// <summary>
    /// Wraps the public chat text and the local player's id in a ChatData tagged
    /// GameMessageState.ChatData, serializes it with Newtonsoft.Json, and sends the JSON through
    /// appwarp SendChat.
    /// </summary>
    public void OnChat() {
        UnityEngine.Debug.Log(publicChatText.text.ToString());
        ChatData chat = new ChatData(GameMessageState.ChatData, false, Singleton<GameManager>.Instance.iam.id, publicChatText.text.ToString());
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(chat);
        appwarp.GetInstance().SendChat(json);
    }
    public void OnChatWindow() {
        Singleton<UIManager1>.Instance.chatView.ShowView();
    }
    /// <summary>
    /// Opens the same pause view as Escape in Update, but without checking for open overlays.
    /// </summary>
    public void OnInGameBack() {
        Singleton<UIManager1>.Instance.inGamePauseView.ShowView();
    }
    public void OnInviteFriend() {
        Singleton<UIManager1>.Instance.mainView.ShowInviteFriendsView();
    }
    public void OnTableState() {
        Singleton<UIManager1>.Instance.tableStateView.ShowView();
    }
}
