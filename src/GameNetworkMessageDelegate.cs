/// <summary>
/// Game messages received from the room, one event for each kind of message.
/// </summary>
public class GameNetworkMessageDelegate
{
    /// <summary>
    /// Each event in this class carries one decoded room message. Its Raise method does nothing
    /// without subscribers and otherwise calls the handlers synchronously, in the order they
    /// subscribed.
    /// </summary>
    public delegate void OnGameStateDataReceived(GameStateData gameStateData);
    public static event OnGameStateDataReceived onGameStateDataReceived;

    public static void RaiseOnGameStateDataReceived(GameStateData gameStateData)
    {
        if (onGameStateDataReceived != null)
        {
            onGameStateDataReceived(gameStateData);
        }
    }

    /// <summary>
    /// Carries the dealt hands of the players as one object.
    /// </summary>
    public delegate void OnGameHandsDataReceived(PlayersHandData handsData);
    public static event OnGameHandsDataReceived onGameHandsDataReceived;

    public static void RaiseOnGameHandsDataReceived(PlayersHandData handsData)
    {
        if (onGameHandsDataReceived != null)
        {
            onGameHandsDataReceived(handsData);
        }
    }

    /// <summary>
    /// Carries one player's move as game data, separate from the client's own move notification.
    /// </summary>
    public delegate void OnGameMoveDataReceived(MoveData moveData);
    public static event OnGameMoveDataReceived onGameMoveDataReceived;

    public static void RaiseOnGameMoveDataReceived(MoveData moveData)
    {
        if (onGameMoveDataReceived != null)
        {
            onGameMoveDataReceived(moveData);
        }
    }

    /// <summary>
    /// Chat, gift, tip and user-state messages pass the sender beside the data. The other kinds
    /// pass only the data object.
    /// </summary>
    public delegate void OnChatMessageReceived(ChatData chatData, string sender);
    public static event OnChatMessageReceived onChatMessageReceived;

    /// <summary>
    /// This raiser is named without the "On" that the others use; the event itself is
    /// onChatMessageReceived.
    /// </summary>
    public static void RaiseChatMessageReceived(ChatData chatData, string sender)
    {
        if (onChatMessageReceived != null)
        {
            onChatMessageReceived(chatData, sender);
        }
    }

    /// <summary>
    /// UIManager1 puts the gift sprite on the gift container of every joined player, or only on the
    /// named receiver's when the gift is private.
    /// </summary>
    public delegate void OnGiftReceived(GiftData giftData, string sender);
    public static event OnGiftReceived onGiftReceived;

    public static void RaiseOnGiftReceived(GiftData giftData, string sender)
    {
        if (onGiftReceived != null)
        {
            onGiftReceived(giftData, sender);
        }
    }

    /// <summary>
    /// Carries the result of a finished game.
    /// </summary>
    public delegate void OnGameResultDataReceived(GameResultData gameResultData);
    public static event OnGameResultDataReceived onGameResultDataReceived;

    public static void RaiseOnGameResultDataReceived(GameResultData gameResultData)
    {
        if (onGameResultDataReceived != null)
        {
            onGameResultDataReceived(gameResultData);
        }
    }

    /// <summary>
    /// Carries dabbo data from the room to subscribers.
    /// </summary>
    public delegate void OnGameDabboData(GameDabboData gameDabboData);
    public static event OnGameDabboData onGameDabboData;

    public static void RaiseOnGameDabboData(GameDabboData gameDabboData)
    {
        if (onGameDabboData != null)
        {
            onGameDabboData(gameDabboData);
        }
    }

    /// <summary>
    /// Carries a player's stand-up message.
    /// </summary>
    public delegate void OnGameStandUpDataReceived(GameStandUpData gameStandUpData);
    public static event OnGameStandUpDataReceived onGameStandUpDataReceived;

    public static void RaiseOnGameStandUpDataReceived(GameStandUpData gameStandUpData)
    {
        if (onGameStandUpDataReceived != null)
        {
            onGameStandUpDataReceived(gameStandUpData);
        }
    }

    /// <summary>
    /// Carries the new dealer's data.
    /// </summary>
    public delegate void OnChangeDealer(DealerData dealerData);
    public static event OnChangeDealer onChangeDealer;

    public static void RaiseOnChangeDealer(DealerData dealerData)
    {
        if (onChangeDealer != null)
        {
            onChangeDealer(dealerData);
        }
    }

    public delegate void OnTipData(TipData tipData, string sender);
    public static event OnTipData onTipData;

    /// <summary>
    /// The raiser is RaiseOnTip, while subscribers attach to onTipData.
    /// </summary>
    public static void RaiseOnTip(TipData tipData, string sender)
    {
        if (onTipData != null)
        {
            onTipData(tipData, sender);
        }
    }

    /// <summary>
    /// The event is spelled onUserStateDataReceive, without the final "d" that its raiser has.
    /// </summary>
    public delegate void OnUserStateDataReceive(UserStateData userStateData, string sender);
    public static event OnUserStateDataReceive onUserStateDataReceive;

    public static void RaiseOnUserStateDataReceived(UserStateData userStateData, string sender)
    {
        if (onUserStateDataReceive != null)
        {
            onUserStateDataReceive(userStateData, sender);
        }
    }

    /// <summary>
    /// Only the request data is passed; no separate sender argument.
    /// </summary>
    public delegate void OnFriendRequestReceived(FriendRequestData friendRequestData);
    public static event OnFriendRequestReceived onFriendRequestReceived;

    public static void RaiseOnFriendRequestReceived(FriendRequestData friendRequestData)
    {
        if (onFriendRequestReceived != null)
        {
            onFriendRequestReceived(friendRequestData);
        }
    }
}
