/// <summary>
/// Manages a table whose seats live in completePlayersList, keyed by 1-based seat number. Each
/// entry holds the seat's "Name" tk2dTextMesh and its "BasicButton" sit button GameObject, and the
/// text "unknown" marks a free seat. Players are placed and removed by writing to those name
/// meshes, either by seat number or by searching for a name. SetTurn finds the seat whose name
/// matches, moves the glow onto it and restarts a coroutine that drains timerProgressBar from 1 to
/// 0 over GameManager.playerMoveTime. The OnOne to OnSix buttons record the chosen seat with
/// GameManager and hide every sit button.
/// </summary>
public class GameView : BaseView {
    public UnityEngine.Transform[] playersList;
    public UnityEngine.Transform glowTransform;
    public tk2dTextMesh gameStateLabel;
    public EnergyBar timerProgressBar;
    private int _sitIndex;
    private bool isTimerStart;
    private float timerValue;
    private bool isPlayerListInit;
    /// <summary>
    /// Keys are seat numbers 1 to playersList.Length. Each value maps "name" to a tk2dTextMesh and
    /// "sitButton" to a GameObject.
    /// </summary>
    internal System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, object>> completePlayersList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, object>>();
    public GameView() {
    }
    public int sitIndex {
        get {
            return _sitIndex;
        }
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
        // The bar's maximum is the move time, while ProcessTimer and StartTimer write normalized
        // values between 0 and 1 into ValueF.
        timerProgressBar.SetValueMax(Singleton<GameManager>.Instance.playerMoveTime);
    }
    public override void OnEnable() {
        base.OnEnable();
        SetScriptFixtures();
    }
    public override void OnDisable() {
        base.OnDisable();
        SetScriptFixtures();
    }
    public override void Update() {
        base.Update();
        // Copies timerValue into the bar each frame, but only while isTimerStart is set.
        if (isTimerStart) {
            timerProgressBar.ValueF = timerValue;
            UnityEngine.Debug.Log(timerValue);
        }
    }
    public void InitializePlayerList() {
        int count = playersList.Length;
        // The flag matters because rerunning the loop would call Dictionary.Add with existing keys
        // and throw ArgumentException.
        if (!isPlayerListInit && count > 0) {
            isPlayerListInit = true;
            for (int i = 0; i < count; i++) {
                System.Collections.Generic.Dictionary<string, object> playerEntry = new System.Collections.Generic.Dictionary<string, object>();
                // Each seat transform needs children named "Name" and "BasicButton". A missing
                // child makes FindChild return null and the next call throw.
                tk2dTextMesh nameMesh = playersList[i].FindChild("Name").GetComponent<tk2dTextMesh>();
                nameMesh.text = "unknown";
                playerEntry.Add("name", nameMesh);
                playerEntry.Add("sitButton", playersList[i].FindChild("BasicButton").gameObject);
                // i + 1 makes keys 1-based: playersList[0] becomes seat 1, matching
                // playerLocalPosition and the OnOne to OnSix numbers.
                completePlayersList.Add(i + 1, playerEntry);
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
    /// Writes the name into the first entry found still reading "unknown". When no seat is free,
    /// nothing changes.
    /// </summary>
    public void AddPlayer(string playerName) {
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<string, object>> entry in completePlayersList) {
            tk2dTextMesh nameMesh = entry.Value["name"] as tk2dTextMesh;
            if (nameMesh.text.Equals("unknown")) {
                nameMesh.text = playerName;
                break;
            }
        }
    }
    /// <summary>
    /// Resets only the first entry whose text equals the name back to "unknown".
    /// </summary>
    public void RemovePlayer(string playerName) {
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<string, object>> entry in completePlayersList) {
            tk2dTextMesh nameMesh = entry.Value["name"] as tk2dTextMesh;
            if (nameMesh.text.Equals(playerName)) {
                nameMesh.text = "unknown";
                break;
            }
        }
    }
    public void ClearJoinedPlayersView() {
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<string, object>> entry in completePlayersList) {
            tk2dTextMesh nameMesh = entry.Value["name"] as tk2dTextMesh;
            nameMesh.text = "unknown";
        }
    }
    public void SetJoinedPlayersSit(System.Collections.Generic.Dictionary<string, PlayerStructure> joinedPlayers) {
        foreach (System.Collections.Generic.KeyValuePair<string, PlayerStructure> entry in joinedPlayers) {
            // playerLocalPosition is used as the key directly, with no subtraction, because keys
            // are already 1-based. An unknown position throws KeyNotFoundException.
            System.Collections.Generic.Dictionary<string, object> playerEntry = completePlayersList[entry.Value.playerLocalPosition];
            UnityEngine.GameObject sitButton = playerEntry["sitButton"] as UnityEngine.GameObject;
            sitButton.SetActive(false);
            tk2dTextMesh nameMesh = playerEntry["name"] as tk2dTextMesh;
            nameMesh.text = entry.Value.name;
        }
    }
    public void AddPlayerToSeat(PlayerStructure player, int atWhichSeat) {
        System.Collections.Generic.Dictionary<string, object> playerEntry = completePlayersList[atWhichSeat];
        UnityEngine.GameObject sitButton = playerEntry["sitButton"] as UnityEngine.GameObject;
        sitButton.SetActive(false);
        tk2dTextMesh nameMesh = playerEntry["name"] as tk2dTextMesh;
        nameMesh.text = player.name;
    }
    public void RemovePlayerFromSit(int seatIndex) {
        // Only the name text is reset. The seat's sit button is left as it is.
        System.Collections.Generic.Dictionary<string, object> playerEntry = completePlayersList[seatIndex];
        tk2dTextMesh nameMesh = playerEntry["name"] as tk2dTextMesh;
        nameMesh.text = "unknown";
    }
    public void SetTurn(string playerName) {
        int playerIndex = GetPlayerIndex(playerName);
        UnityEngine.Debug.Log(playerIndex);
        // Order matters: StopTimer ends any running ProcessTimer before StartTimer launches a new
        // one, so two countdowns never drive the bar at once.
        if (playerIndex >= 0) {
            StopTimer();
            HighlightPlayer(playerIndex);
            StartTimer();
        }
    }
    public void StopTimer() {
        isTimerStart = false;
        if (timerProgressBar.gameObject.activeSelf) {
            timerProgressBar.gameObject.SetActive(false);
        }
        // Stopping by name only stops coroutines started with the string overload, which
        // StartTimer uses.
        base.StopCoroutine("ProcessTimer");
        timerProgressBar.ValueF = 0f;
    }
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
        if (glowTransform.gameObject.activeSelf) {
            glowTransform.gameObject.SetActive(false);
        }
        if (gameStateLabel.gameObject.activeSelf) {
            gameStateLabel.gameObject.SetActive(false);
        }
        if (timerProgressBar.gameObject.activeSelf) {
            timerProgressBar.gameObject.SetActive(false);
        }
    }
    private void ToggleVisibilityOfPlayersSitButton(bool visible) {
        Singleton<GameManager>.Instance.SetMySitIndex(sitIndex);
        foreach (System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<string, object>> entry in completePlayersList) {
            UnityEngine.GameObject sitButton = entry.Value["sitButton"] as UnityEngine.GameObject;
            sitButton.SetActive(visible);
        }
        Singleton<UIManager>.Instance.JoinOnSitButtonClick();
    }
    private void HighlightPlayer(int playerIndex) {
        // playerIndex is a 1-based key, so seat 2 reparents the glow under playersList[1]. The
        // zero local position then centres it on that seat.
        glowTransform.parent = playersList[playerIndex - 1];
        glowTransform.localPosition = UnityEngine.Vector3.zero;
        if (!glowTransform.gameObject.activeSelf) {
            glowTransform.gameObject.SetActive(true);
        }
    }
    private void StartTimer() {
        // Filling the bar before activating it keeps a previous, drained value from showing for a
        // frame.
        timerProgressBar.ValueF = 1f;
        if (!timerProgressBar.gameObject.activeSelf) {
            timerProgressBar.gameObject.SetActive(true);
        }
        base.StartCoroutine("ProcessTimer");
    }
    /// <summary>
    /// Each frame i advances by deltaTime / playerMoveTime, and the bar shows Lerp(1, 0, i). With
    /// playerMoveTime of 10, i reaches 0.5 after 5 seconds, so the bar reads 0.5. After 10 seconds
    /// the loop ends, Lerp's clamping keeps any overshoot at 0, and the bar hides.
    /// </summary>
    private System.Collections.IEnumerator ProcessTimer() {
        float i = 0f;
        float rate = 1f / Singleton<GameManager>.Instance.playerMoveTime;
        while (i < 1f) {
            i += UnityEngine.Time.deltaTime * rate;
            timerProgressBar.ValueF = UnityEngine.Mathf.Lerp(1f, 0f, i);
            // Yielding 0 waits one frame before the next step.
            yield return 0;
        }
        if (timerProgressBar.gameObject.activeSelf) {
            timerProgressBar.gameObject.SetActive(false);
        }
    }
    public void OnOne() {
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
}
