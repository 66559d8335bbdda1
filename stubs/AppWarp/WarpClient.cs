// Stand-in for the AppWarp client SDK (WarpClient and its codes): requests go to the stand-in game
// server through ServerLink; replies and notifications reach the listeners only in Update(). Not the real SDK.
using System.Collections.Generic;
using System.Globalization;
using com.shephertz.app42.gaming.multiplayer.client.events;
using com.shephertz.app42.gaming.multiplayer.client.listener;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServerLink;

namespace com.shephertz.app42.gaming.multiplayer.client
{
    public static class WarpResponseResultCode
    {
        public const byte SUCCESS = 0;
        public const byte AUTH_ERROR = 1;
        public const byte RESOURCE_NOT_FOUND = 2;
        public const byte RESOURCE_MOVED = 3;
        public const byte BAD_REQUEST = 4;
        public const byte CONNECTION_ERR = 5;
        public const byte UNKNOWN_ERROR = 6;
        public const byte RESULT_SIZE_ERROR = 7;
        public const byte SUCCESS_RECOVERED = 8;
    }

    public static class WARPConnectionState
    {
        public const byte CONNECTED = 0;
        public const byte CONNECTING = 1;
        public const byte DISCONNECTED = 2;
        public const byte DISCONNECTING = 3;
        public const byte RECOVERING = 4;
    }

    public class WarpClient
    {
        private static WarpClient instance;

        private readonly Link link = new Link();
        private readonly List<JObject> local = new List<JObject>();
        private byte state = WARPConnectionState.DISCONNECTED;
        private bool recovering;
        private int generation;
        private string user;

        private readonly List<ConnectionRequestListener> connectionListeners = new List<ConnectionRequestListener>();
        private readonly List<ChatRequestListener> chatListeners = new List<ChatRequestListener>();
        private readonly List<LobbyRequestListener> lobbyListeners = new List<LobbyRequestListener>();
        private readonly List<NotifyListener> notifyListeners = new List<NotifyListener>();
        private readonly List<RoomRequestListener> roomListeners = new List<RoomRequestListener>();
        private readonly List<UpdateRequestListener> updateListeners = new List<UpdateRequestListener>();
        private readonly List<ZoneRequestListener> zoneListeners = new List<ZoneRequestListener>();
        private readonly List<TurnBasedRoomListener> turnListeners = new List<TurnBasedRoomListener>();

        /// <summary>
        /// Both keys are ignored in this stub. The real SDK uses them to identify the app to its
        /// cloud service.
        /// </summary>
        public static void initialize(string apiKey, string secretKey)
        {
            if (instance == null)
            {
                instance = new WarpClient();
            }
        }

        public static WarpClient GetInstance()
        {
            return instance;
        }

        private static void Add<T>(List<T> list, T listener)
        {
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public void AddConnectionRequestListener(ConnectionRequestListener listener) { Add(connectionListeners, listener); }
        public void AddChatRequestListener(ChatRequestListener listener) { Add(chatListeners, listener); }
        public void AddLobbyRequestListener(LobbyRequestListener listener) { Add(lobbyListeners, listener); }
        public void AddNotificationListener(NotifyListener listener) { Add(notifyListeners, listener); }
        public void AddRoomRequestListener(RoomRequestListener listener) { Add(roomListeners, listener); }
        public void AddUpdateRequestListener(UpdateRequestListener listener) { Add(updateListeners, listener); }
        public void AddZoneRequestListener(ZoneRequestListener listener) { Add(zoneListeners, listener); }
        public void AddTurnBasedRoomRequestListener(TurnBasedRoomListener listener) { Add(turnListeners, listener); }

        public byte GetConnectionState()
        {
            return state;
        }

        public void Connect(string userName)
        {
            generation++;
            user = userName;
            state = recovering ? WARPConnectionState.RECOVERING : WARPConnectionState.CONNECTING;
            if (!link.Open())
            {
                local.Add(new JObject { ["op"] = "connect", ["result"] = WarpResponseResultCode.CONNECTION_ERR });
                return;
            }
            link.Send(new JObject { ["op"] = "connect", ["user"] = userName });
        }

        public void RecoverConnection()
        {
            recovering = true;
            Connect(user);
        }

        public void Disconnect()
        {
            generation++;
            link.Send(new JObject { ["op"] = "disconnect" });
            link.Close();
            state = WARPConnectionState.DISCONNECTED;
            local.Add(new JObject { ["op"] = "disconnect", ["result"] = WarpResponseResultCode.SUCCESS });
        }

        // Sends a request, or queues a CONNECTION_ERR reply for it when not connected.
        private void Request(string op, JObject message = null)
        {
            message = message ?? new JObject();
            message["op"] = op;
            if (state == WARPConnectionState.CONNECTED && link.IsOpen)
            {
                link.Send(message);
            }
            else
            {
                local.Add(new JObject { ["op"] = op, ["result"] = WarpResponseResultCode.CONNECTION_ERR });
            }
        }

        private static JObject Props(Dictionary<string, object> props)
        {
            return props == null ? new JObject() : JObject.FromObject(props);
        }

        public void SubscribeLobby() { Request("subscribeLobby"); }
        public void UnsubscribeLobby() { Request("unsubscribeLobby"); }
        public void JoinLobby() { Request("joinLobby"); }
        public void GetRoomWithProperties(Dictionary<string, object> properties) { Request("getRooms", new JObject { ["props"] = Props(properties) }); }
        public void JoinRoom(string roomId) { Request("joinRoom", new JObject { ["room"] = roomId }); }
        public void LeaveRoom(string roomId) { Request("leaveRoom", new JObject { ["room"] = roomId }); }
        public void SubscribeRoom(string roomId) { Request("subscribeRoom", new JObject { ["room"] = roomId }); }
        public void UnsubscribeRoom(string roomId) { Request("unsubscribeRoom", new JObject { ["room"] = roomId }); }
        public void GetLiveRoomInfo(string roomId) { Request("getRoomInfo", new JObject { ["room"] = roomId }); }
        public void DeleteRoom(string roomId) { Request("deleteRoom", new JObject { ["room"] = roomId }); }
        public void SetCustomUserData(string userName, string customData) { Request("setUserData", new JObject { ["user"] = userName, ["data"] = customData }); }
        public void GetLiveUserInfo(string userName) { Request("getUserInfo", new JObject { ["user"] = userName }); }
        public void GetOnlineUsers() { Request("getOnlineUsers"); }
        public void sendMove(string moveData) { Request("move", new JObject { ["data"] = moveData }); }
        public void startGame() { Request("startGame"); }
        public void stopGame() { Request("stopGame"); }
        public void SendChat(string message) { Request("chat", new JObject { ["msg"] = message }); }
        public void sendPrivateChat(string userName, string message) { Request("privateChat", new JObject { ["to"] = userName, ["msg"] = message }); }

        public void CreateRoom(string name, string owner, int maxUsers, Dictionary<string, object> tableProperties)
        {
            Request("createRoom", new JObject { ["name"] = name, ["owner"] = owner, ["max"] = maxUsers, ["props"] = Props(tableProperties) });
        }

        public void UpdateRoomProperties(string roomID, Dictionary<string, object> tableProperties, List<string> removeArray)
        {
            Request("updateRoom", new JObject { ["room"] = roomID, ["props"] = Props(tableProperties), ["remove"] = new JArray(removeArray ?? new List<string>()) });
        }

        public void Update()
        {
            int start = generation;
            bool open = link.IsOpen;
            List<JObject> messages = new List<JObject>(local);
            int queuedHere = messages.Count;
            local.Clear();
            messages.AddRange(link.Drain());
            for (int i = 0; i < messages.Count; i++)
            {
                // A Connect or Disconnect made by a callback makes the rest of the old link's lines stale.
                if (i >= queuedHere && generation != start)
                {
                    break;
                }
                Dispatch(messages[i]);
            }
            if (!open && generation == start && state != WARPConnectionState.DISCONNECTED)
            {
                Dispatch(new JObject { ["op"] = "connect", ["result"] = WarpResponseResultCode.CONNECTION_ERR });
            }
        }

        private void Dispatch(JObject m)
        {
            string op = (string)m["op"];
            byte result = (byte?)m["result"] ?? 0;
            bool reply = m["result"] != null;
            switch (op)
            {
                case "connect":
                    state = result == 0 ? WARPConnectionState.CONNECTED : WARPConnectionState.DISCONNECTED;
                    if (result != 0)
                    {
                        link.Close();
                    }
                    else if (recovering)
                    {
                        result = WarpResponseResultCode.SUCCESS_RECOVERED;
                    }
                    recovering = false;
                    foreach (ConnectionRequestListener l in connectionListeners.ToArray()) l.onConnectDone(new ConnectEvent(result));
                    break;
                case "disconnect":
                    foreach (ConnectionRequestListener l in connectionListeners.ToArray()) l.onDisconnectDone(new ConnectEvent(result));
                    break;
                case "joinLobby":
                    foreach (LobbyRequestListener l in lobbyListeners.ToArray()) l.onJoinLobbyDone(new LobbyEvent(m));
                    break;
                case "subscribeLobby":
                    foreach (LobbyRequestListener l in lobbyListeners.ToArray()) l.onSubscribeLobbyDone(new LobbyEvent(m));
                    break;
                case "unsubscribeLobby":
                    foreach (LobbyRequestListener l in lobbyListeners.ToArray()) l.onUnSubscribeLobbyDone(new LobbyEvent(m));
                    break;
                case "createRoom":
                    foreach (ZoneRequestListener l in zoneListeners.ToArray()) l.onCreateRoomDone(new RoomEvent(m));
                    break;
                case "deleteRoom":
                    foreach (ZoneRequestListener l in zoneListeners.ToArray()) l.onDeleteRoomDone(new RoomEvent(m));
                    break;
                case "getOnlineUsers":
                    foreach (ZoneRequestListener l in zoneListeners.ToArray()) l.onGetOnlineUsersDone(new AllUsersEvent(m));
                    break;
                case "getUserInfo":
                    foreach (ZoneRequestListener l in zoneListeners.ToArray()) l.onGetLiveUserInfoDone(new LiveUserInfoEvent(m));
                    break;
                case "setUserData":
                    foreach (ZoneRequestListener l in zoneListeners.ToArray()) l.onSetCustomUserDataDone(new LiveUserInfoEvent(m));
                    break;
                case "getRooms":
                    foreach (ZoneRequestListener l in zoneListeners.ToArray()) l.onGetMatchedRoomsDone(new MatchedRoomsEvent(m));
                    break;
                case "subscribeRoom":
                    foreach (RoomRequestListener l in roomListeners.ToArray()) l.onSubscribeRoomDone(new RoomEvent(m));
                    break;
                case "unsubscribeRoom":
                    foreach (RoomRequestListener l in roomListeners.ToArray()) l.onUnSubscribeRoomDone(new RoomEvent(m));
                    break;
                case "joinRoom":
                    foreach (RoomRequestListener l in roomListeners.ToArray()) l.onJoinRoomDone(new RoomEvent(m));
                    break;
                case "leaveRoom":
                    foreach (RoomRequestListener l in roomListeners.ToArray()) l.onLeaveRoomDone(new RoomEvent(m));
                    break;
                case "getRoomInfo":
                    foreach (RoomRequestListener l in roomListeners.ToArray()) l.onGetLiveRoomInfoDone(new LiveRoomInfoEvent(m));
                    break;
                case "updateRoom":
                    foreach (RoomRequestListener l in roomListeners.ToArray()) l.onUpdatePropertyDone(new LiveRoomInfoEvent(m));
                    break;
                case "chat":
                    if (reply)
                    {
                        foreach (ChatRequestListener l in chatListeners.ToArray()) l.onSendChatDone(result);
                    }
                    else
                    {
                        foreach (NotifyListener l in notifyListeners.ToArray()) l.onChatReceived(new ChatEvent(m));
                    }
                    break;
                case "privateChat":
                    if (reply)
                    {
                        foreach (ChatRequestListener l in chatListeners.ToArray()) l.onSendPrivateChatDone(result);
                    }
                    else
                    {
                        foreach (NotifyListener l in notifyListeners.ToArray()) l.onPrivateChatReceived((string)m["sender"], (string)m["msg"]);
                    }
                    break;
                case "move":
                    if (reply)
                    {
                        foreach (TurnBasedRoomListener l in turnListeners.ToArray()) l.onSendMoveDone(result);
                    }
                    else
                    {
                        foreach (NotifyListener l in notifyListeners.ToArray()) l.onMoveCompleted(new MoveEvent(m));
                    }
                    break;
                case "userJoined":
                    foreach (NotifyListener l in notifyListeners.ToArray()) l.onUserJoinedRoom(new RoomData(m["room"]), (string)m["user"]);
                    break;
                case "userLeft":
                    foreach (NotifyListener l in notifyListeners.ToArray()) l.onUserLeftRoom(new RoomData(m["room"]), (string)m["user"]);
                    break;
                case "roomUpdated":
                    // The last argument is always null in this stub. The real SDK passes the
                    // room's locked-properties table there.
                    foreach (NotifyListener l in notifyListeners.ToArray()) l.onUserChangeRoomProperty(new RoomData(m["room"]), (string)m["sender"], lib.helper.Util.Props(m["room"]?["props"]), null);
                    break;
                case "gameStarted":
                    foreach (NotifyListener l in notifyListeners.ToArray()) l.onGameStarted((string)m["sender"], (string)m["room"], (string)m["nextTurn"]);
                    break;
                case "gameStopped":
                    foreach (NotifyListener l in notifyListeners.ToArray()) l.onGameStopped((string)m["sender"], (string)m["room"]);
                    break;
            }
        }
    }
}

namespace com.shephertz.app42.gaming.multiplayer.client.lib.helper
{
    // Reads the stand-in server's JSON into the shapes the SDK's events hand out.
    public static class Util
    {
        public static byte Result(JObject m)
        {
            return (byte?)m["result"] ?? 0;
        }

        public static string Text(JToken token)
        {
            if (token == null)
            {
                return null;
            }
            JValue value = token as JValue;
            return value == null ? token.ToString(Formatting.None) : System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
        }

        public static string[] Strings(JToken list)
        {
            JArray array = list as JArray;
            if (array == null || array.Count == 0)
            {
                return null;
            }
            List<string> texts = new List<string>();
            foreach (JToken item in array)
            {
                texts.Add(Text(item));
            }
            return texts.ToArray();
        }

        public static Dictionary<string, object> Props(JToken props)
        {
            Dictionary<string, object> table = new Dictionary<string, object>();
            if (props is JObject o)
            {
                foreach (JProperty p in o.Properties())
                {
                    table[p.Name] = p.Value is JValue v ? v.Value : p.Value.ToString(Formatting.None);
                }
            }
            return table;
        }
    }
}
