/*
 * Bridges game messages and the multiplayer client's chat channel. Outgoing objects are serialized
 * to JSON with Newtonsoft and sent with SendChat, except friend requests, which go with
 * SendPrivateChat to one recipient. Incoming room chat and private chat are parsed, and their
 * first JSON value picks a message type. The text is then deserialized into that type and
 * re-raised through GameNetworkMessageDelegate. Handlers are attached only while the component is
 * enabled.
 */
using UnityEngine;
using com.shephertz.app42.gaming.multiplayer.client;
using com.shephertz.app42.gaming.multiplayer.client.SimpleJSON;
using com.shephertz.app42.gaming.multiplayer.client.events;
using Newtonsoft.Json;

public class NetworkMessageManager : Singleton<NetworkMessageManager>
{
    #region UNITY_API

    private void Start()
    {

    }

    /// <summary>
    /// Subscriptions are paired with removals in OnDisable, so a disabled instance stops receiving
    /// events.
    /// </summary>
    void OnEnable()
    {
        NotifyDelegate.onChatReceived += OnChatReceived;
        GameNetworkMessageDelegate.onGameStateDataReceived += OnGameStateDataReceived;
        NotifyDelegate.onPrivateChatReceived += OnPrivateChatReceived;
    }

    void OnDisable()
    {
        NotifyDelegate.onChatReceived -= OnChatReceived;
        GameNetworkMessageDelegate.onGameStateDataReceived -= OnGameStateDataReceived;
        NotifyDelegate.onPrivateChatReceived -= OnPrivateChatReceived;

    }

    #endregion UNITY_API

    #region DELEGATE_METHODS

    /// <summary>
    /// Each send method relies on the serialized object's first property being its type code,
    /// because the receivers switch on the first JSON value.
    /// </summary>
    public void SendGameStateData(GameStateData gameStateData)
    {
        string jsonString = JsonConvert.SerializeObject(gameStateData);
        appwarp.GetInstance().SendChat(jsonString);
    }

    public void SendGameMoveData(MoveData moveData)
    {
        string jsonString = JsonConvert.SerializeObject(moveData);
        appwarp.GetInstance().SendChat(jsonString);
    }

    public void SendGameResultData(GameResultData gameResultData)
    {
        string jsonString = JsonConvert.SerializeObject(gameResultData);
        appwarp.GetInstance().SendChat(jsonString);
    }

    public void SendGameStandUpData(GameStandUpData gameStandUpData)
    {
        string jsonString = JsonConvert.SerializeObject(gameStandUpData);
        appwarp.GetInstance().SendChat(jsonString);
    }

    public void SendFriendRequest(FriendRequestData friendRequestData)
    {
        string jsonString = JsonConvert.SerializeObject(friendRequestData);
        // Sent privately to friendRequestData.id, so only that user receives the request.
        appwarp.GetInstance().SendPrivateChat(friendRequestData.id, jsonString);
    }

    #endregion DELEGATE_METHODS

    #region GAME_EVENTS

    public void OnChatReceived(ChatEvent chatEvent)
    {
        // The message is parsed twice: by SimpleJSON here only to read the type code, then by
        // Newtonsoft in the matching case to build the typed object.
        JSONNode jsonNode = JSONNode.Parse(chatEvent.getMessage());

        // The first value of the JSON object, as a string, selects the handler. For example, a
        // message whose first field is 3 is treated as MoveData.
        switch (jsonNode[0])
        {
            case "0": //GAME_STATE_DATA
                GameStateData gameStateData = JsonConvert.DeserializeObject<GameStateData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnGameStateDataReceived(gameStateData);
                break;

            case "19":
                PlayersHandData playersHandData = JsonConvert.DeserializeObject<PlayersHandData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnGameHandsDataReceived(playersHandData);
                break;

            case "3":
                MoveData moveData = JsonConvert.DeserializeObject<MoveData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnGameMoveDataReceived(moveData);
                break;

            case "4":
                ChatData chatData = JsonConvert.DeserializeObject<ChatData>(chatEvent.getMessage());
                // Chat, gift, tip and user-state events also pass the sender, so listeners know
                // who sent them.
                GameNetworkMessageDelegate.RaiseChatMessageReceived(chatData, chatEvent.getSender());
                break;

            case "18":
                GiftData giftData = JsonConvert.DeserializeObject<GiftData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnGiftReceived(giftData, chatEvent.getSender());
                break;

            case "9":
                GameResultData gameResultData = JsonConvert.DeserializeObject<GameResultData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnGameResultDataReceived(gameResultData);
                break;

            case "11":
                GameDabboData gameDabboData = JsonConvert.DeserializeObject<GameDabboData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnGameDabboData(gameDabboData);
                break;

            case "16":
                GameStandUpData gameStandUpData = JsonConvert.DeserializeObject<GameStandUpData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnGameStandUpDataReceived(gameStandUpData);
                break;

            case "6":
                DealerData dealerData = JsonConvert.DeserializeObject<DealerData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnChangeDealer(dealerData);
                break;

            case "15":
                TipData tipData = JsonConvert.DeserializeObject<TipData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnTip(tipData, chatEvent.getSender());
                break;

            case "12":
                UserStateData userStateData = JsonConvert.DeserializeObject<UserStateData>(chatEvent.getMessage());
                GameNetworkMessageDelegate.RaiseOnUserStateDataReceived(userStateData, chatEvent.getSender());
                break;


            // Messages with an unknown code are dropped without any event.
            default:
                break;
        }
    }

    /// <summary>
    /// Subscribed in OnEnable but empty, so game-state events raised from OnChatReceived reach it
    /// with no effect here.
    /// </summary>
    public void OnGameStateDataReceived(GameStateData gameStateData)
    {

    }

    private void OnPrivateChatReceived(string sender,string message)
    {
        Debug.Log("Sender : " + sender + " Message : " + message);
        JSONNode jsonNode = JSONNode.Parse(message);
        // Private messages use their own code space: "0" here means a friend request, not game
        // state, and all other codes are ignored.
        switch (jsonNode[0])
        {
            case "0":
                FriendRequestData friendRequestData = JsonConvert.DeserializeObject<FriendRequestData>(message);
                GameNetworkMessageDelegate.RaiseOnFriendRequestReceived(friendRequestData);
                break;
        }
    }

    #endregion GAME_EVENTS
}
