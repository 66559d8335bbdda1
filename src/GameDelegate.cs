/// <summary>
/// Events of the game itself, raised by the scripts that detect them.
/// </summary>
public class GameDelegate
{
    /// <summary>
    /// Handlers receive isSuccessed unchanged; UIManager1's handler ignores it and re-seats every
    /// joined player.
    /// </summary>
    public delegate void OnAllJoinedUserLiveInfoDone(bool isSuccessed);
    public static event OnAllJoinedUserLiveInfoDone onAllJoinedUserLiveInfoDone;

    /// <summary>
    /// Every Raise method in this class checks for null first and does nothing when no handler is
    /// attached. Otherwise it calls each handler synchronously, and an exception from a handler
    /// skips the handlers after it and reaches the raiser.
    /// </summary>
    public static void RaiseOnAllJoinedUserLiveInfoDone(bool isSuccessed)
    {
        if (onAllJoinedUserLiveInfoDone != null)
        {
            onAllJoinedUserLiveInfoDone(isSuccessed);
        }
    }

    public delegate void OnCardShufflingOver();
    public static event OnCardShufflingOver onCardShufflingOver;

    public static void RaiseOnCardShufflingOver()
    {
        if (onCardShufflingOver != null)
        {
            onCardShufflingOver();
        }
    }

    public delegate void OnCollectBootAmount();
    public static event OnCollectBootAmount onCollectBootAmount;

    public static void RaiseOnCollectBootAmount()
    {
        if (onCollectBootAmount != null)
        {
            onCollectBootAmount();
        }
    }

    public delegate void OnTimerOver(string userId);
    public static event OnTimerOver onTimerOver;

    public static void RaiseOnTimerOver(string userId)
    {
        if (onTimerOver != null)
        {
            onTimerOver(userId);
        }
    }

    /// <summary>
    /// UIManager1 raises this after a successful room unsubscribe and after a successful room
    /// leave, before it resets or re-seats the table.
    /// </summary>
    public delegate void OnLeaveTheTable();
    public static event OnLeaveTheTable onleaveTheTable;

    public static void RaiseOnLeaveTheTable()
    {
        if (onleaveTheTable != null)
        {
            onleaveTheTable();
        }
    }

    /// <summary>
    /// The winner's id is handed to handlers unchanged.
    /// </summary>
    public delegate void OnUserWinGame(string winnerId);
    public static event OnUserWinGame onUserWinGame;

    public static void RaiseOnUserWinGame(string winnerId)
    {
        if (onUserWinGame != null)
        {
            onUserWinGame(winnerId);
        }
    }

    /// <summary>
    /// The winner id of the round is handed to handlers unchanged.
    /// </summary>
    public delegate void OnCrounView(string crounWinnerID);
    public static event OnCrounView onCrounView;

    public static void RaiseOnCrounView(string crounWinnerID)
    {
        if (onCrounView != null)
        {
            onCrounView(crounWinnerID);
        }
    }

    /// <summary>
    /// The Facebook sign-in path raises this with true. UIManager1 handles every raise the same
    /// way, by showing a wait popup and connecting, and it does not read the flag.
    /// </summary>
    public delegate void OnLoginToNetwork(bool isLoginWithFB);
    public static event OnLoginToNetwork onLoginToNetwork;

    public static void RaiseOnLoginToNetwork(bool isLoginWithFB)
    {
        if (onLoginToNetwork != null)
        {
            onLoginToNetwork(isLoginWithFB);
        }
    }

    /// <summary>
    /// UIManager1 shows errorType's name as the title and message as the text, and removes the
    /// progress popup first.
    /// </summary>
    public delegate void OnGameError(GameErrorType errorType, GameNetworkConnectionState state, string message);
    public static event OnGameError onGameError;

    public static void RaiseOnGameError(GameErrorType errorType, GameNetworkConnectionState state, string message)
    {
        if (onGameError != null)
        {
            onGameError(errorType, state, message);
        }
    }
}
