// Stand-in for Photon Unity Networking (PUN classic): PhotonNetwork mapped onto the shared stand-in server
// (rooms with prop photon=1, players = the room's joined users, Instantiate/RPC/Destroy/serialize = roomMessage). Not the real Photon.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using ServerLink;
using UnityEngine;

public static class PhotonNetwork
{
    public static bool automaticallySyncScene;
    public static bool isMessageQueueRunning = true;
    public static readonly PhotonPlayer player = new PhotonPlayer(string.Empty, -1, true);
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();
    // Prefabs that Instantiate finds by name; the scene builder fills it.
    public static readonly Dictionary<string, GameObject> PrefabPool = new Dictionary<string, GameObject>();

    private static Link link;
    private static PhotonHandler handler;
    private static RoomInfo[] roomList = new RoomInfo[0];
    private static readonly Dictionary<string, Queue<Action<JObject>>> waiting = new Dictionary<string, Queue<Action<JObject>>>();
    private static readonly List<JObject> inbox = new List<JObject>();
    private static readonly List<JObject> held = new List<JObject>();
    private static bool endFrame;
    private static Room joining;
    private static bool createdRoom;
    private static int joinCount;
    private static string roomId;
    private static string joinMark;
    private static readonly Dictionary<string, PhotonPlayer> players = new Dictionary<string, PhotonPlayer>();
    private static readonly HashSet<string> present = new HashSet<string>();
    private static readonly HashSet<int> allocated = new HashSet<int>();
    private static float nextSerialize;
    private static float nextTimeFetch;

    public static PeerState connectionStateDetailed { get; private set; }
    public static Room room { get; private set; }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    public static bool connected
    {
        get { return link != null && link.IsOpen && connectionStateDetailed > PeerState.Connecting && connectionStateDetailed < PeerState.Disconnected; }
    }

    public static double time
    {
        get { return (uint)networkingPeer.ServerTimeInMilliSeconds / 1000.0; }
    }

    public static PhotonPlayer[] playerList
    {
        get
        {
            if (room == null)
            {
                return new PhotonPlayer[0];
            }
            return players.Where(p => present.Contains(p.Key)).Select(p => p.Value).OrderBy(p => p.ID).ToArray();
        }
    }

    public static PhotonPlayer masterClient
    {
        get { return playerList.FirstOrDefault(); }
    }

    public static bool isMasterClient
    {
        get { return room != null && masterClient == player; }
    }

    public static int countOfRooms
    {
        get { return roomList.Length; }
    }

    public static RoomInfo[] GetRoomList()
    {
        return roomList;
    }

    /// <summary>
    /// gameVersion is ignored in this stub. PUN uses it to keep players of different versions
    /// apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        link = new Link();
        if (!link.Open())
        {
            // Failure is only logged and returned as false here. PUN also sends
            // OnFailedToConnectToPhoton to the scene's scripts.
            Debug.LogError("Photon: can't reach the server at " + Link.Address);
            connectionStateDetailed = PeerState.Disconnected;
            return false;
        }
        connectionStateDetailed = PeerState.Connecting;
        if (handler == null)
        {
            GameObject go = new GameObject("PhotonMono");
            handler = go.AddComponent<PhotonHandler>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        Request(new JObject { ["op"] = "connect", ["user"] = playerName }, reply =>
        {
            if ((int)reply["result"] != 0)
            {
                Debug.LogError("Photon: the server refused the name " + playerName);
                connectionStateDetailed = PeerState.Disconnected;
                link.Close();
                return;
            }
            connectionStateDetailed = PeerState.ConnectedToMaster;
            FetchServerTimestamp();
            SendToAll("OnConnectedToPhoton");
            Request(new JObject { ["op"] = "joinLobby" }, lobby => RefreshRooms(() =>
            {
                connectionStateDetailed = PeerState.JoinedLobby;
                SendToAll("OnJoinedLobby");
            }));
        });
        return true;
    }

    public static void FetchServerTimestamp()
    {
        int sent = Environment.TickCount;
        Request(new JObject { ["op"] = "time" }, reply =>
        {
            int now = Environment.TickCount;
            networkingPeer.offset = (int)((long)reply["ms"] + (now - sent) / 2 - now);
        });
    }

    public static bool JoinRandomRoom()
    {
        RefreshRooms(() =>
        {
            RoomInfo free = roomList.FirstOrDefault(r => r.open && r.playerCount < r.maxPlayers);
            if (free == null)
            {
                SendToAll("OnPhotonRandomJoinFailed");
            }
            else
            {
                Join(free.id, false);
            }
        });
        return true;
    }

    public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
    {
        JObject props = new JObject { ["photon"] = "1", ["visible"] = isVisible ? "1" : "0", ["open"] = isOpen ? "1" : "0" };
        Request(new JObject { ["op"] = "createRoom", ["name"] = roomName, ["owner"] = playerName, ["max"] = maxPlayers, ["props"] = props }, reply =>
        {
            if ((int)reply["result"] != 0)
            {
                SendToAll("OnPhotonCreateRoomFailed");
                return;
            }
            Join((string)reply["room"]["id"], true);
        });
        return true;
    }

    /// <summary>
    /// The group argument is ignored in this stub. PUN uses it for interest groups.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data = null)
    {
        return SendInstantiate(prefabName, position, rotation, data, AllocateViewID());
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (!isMasterClient)
        {
            Debug.LogError("Photon: only the master client can instantiate scene objects");
            return null;
        }
        HashSet<int> used = new HashSet<int>(UnityEngine.Object.FindObjectsOfType<PhotonView>().Select(v => v.viewID));
        int id = 1;
        while (used.Contains(id))
        {
            id++;
        }
        return SendInstantiate(prefabName, position, rotation, data, id);
    }

    public static void Destroy(GameObject go)
    {
        PhotonView view = go.GetPhotonView();
        if (view == null || room == null || !(view.isMine || isMasterClient))
        {
            Debug.LogError("Photon: can't network-destroy " + go.name + ": not in a room, no PhotonView, or neither owner nor master client");
            return;
        }
        SendRoom(new JObject { ["k"] = "del", ["v"] = view.viewID }, true);
        UnityEngine.Object.Destroy(go);
    }

    public static int AllocateViewID()
    {
        // There is no upper bound in this stub. After 999 ids for one actor, the numbers run into
        // the next actor's range, where PUN reports an error instead.
        int id = player.ID * 1000 + 1;
        while (allocated.Contains(id))
        {
            id++;
        }
        allocated.Add(id);
        return id;
    }

    public static void UnAllocateViewID(int viewID)
    {
        allocated.Remove(viewID);
    }

    internal static PhotonPlayer FindPlayer(int actor)
    {
        return players.Values.FirstOrDefault(p => p.ID == actor);
    }

    internal static void RPC(PhotonView view, string method, PhotonTargets target, object[] args)
    {
        if (room == null)
        {
            Debug.LogError("Photon: RPC " + method + " needs a room");
            return;
        }
        bool buffered = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered;
        SendRoom(new JObject { ["k"] = "rpc", ["v"] = view.viewID, ["m"] = method, ["t"] = (int)target, ["a"] = Pack(args) }, buffered);
        if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && isMasterClient))
        {
            ExecuteRpc(view, method, args, new PhotonMessageInfo(player, time, view));
        }
    }

    // Called every frame by the hidden PhotonHandler: drains the link and dispatches on the main thread.
    internal static void Update()
    {
        if (link == null)
        {
            return;
        }
        inbox.AddRange(link.Drain());
        if (!link.IsOpen && connectionStateDetailed != PeerState.Disconnected)
        {
            // A lost link is only logged, and room is cleared without any callback. PUN sends
            // OnDisconnectedFromPhoton to the scene's scripts.
            Debug.LogError("Photon: disconnected from the server");
            connectionStateDetailed = PeerState.Disconnected;
            room = null;
        }
        endFrame = false;
        while (isMessageQueueRunning && !endFrame && inbox.Count > 0)
        {
            JObject message = inbox[0];
            inbox.RemoveAt(0);
            try
            {
                Dispatch(message);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        if (connected && Time.time >= nextTimeFetch)
        {
            nextTimeFetch = Time.time + 5f;
            FetchServerTimestamp();
        }
        if (room != null && Time.time >= nextSerialize)
        {
            nextSerialize = Time.time + 0.1f;
            SerializeMine();
        }
    }

    internal static void Quit()
    {
        if (link != null && link.IsOpen)
        {
            link.Send(new JObject { ["op"] = "disconnect" });
            link.Close();
        }
    }

    private static void Request(JObject message, Action<JObject> done)
    {
        string op = (string)message["op"];
        if (!waiting.ContainsKey(op))
        {
            waiting[op] = new Queue<Action<JObject>>();
        }
        waiting[op].Enqueue(done);
        link.Send(message);
    }

    private static void RefreshRooms(Action done)
    {
        Request(new JObject { ["op"] = "getRooms", ["props"] = new JObject { ["photon"] = "1" } }, reply =>
        {
            roomList = reply["rooms"].Select(r => new RoomInfo((JObject)r)).Where(r => r.visible).ToArray();
            done();
        });
    }

    private static void Join(string id, bool created)
    {
        connectionStateDetailed = PeerState.Joining;
        Request(new JObject { ["op"] = "joinRoom", ["room"] = id }, reply =>
        {
            if ((int)reply["result"] != 0)
            {
                connectionStateDetailed = PeerState.JoinedLobby;
                SendToAll(created ? "OnPhotonCreateRoomFailed" : "OnPhotonRandomJoinFailed");
                return;
            }
            joining = null;
            roomId = id;
            createdRoom = created;
            joinCount = 0;
            players.Clear();
            present.Clear();
            held.Clear();
            allocated.Clear();
            Request(new JObject { ["op"] = "getRoomInfo", ["room"] = roomId }, info =>
            {
                joining = new Room((JObject)info["room"]);
                foreach (JToken user in info["room"]["users"])
                {
                    present.Add((string)user);
                }
            });
            joinMark = Guid.NewGuid().ToString("N");
            link.Send(new JObject { ["op"] = "roomMessage", ["room"] = roomId, ["msg"] = new JObject { ["k"] = "join", ["n"] = joinMark }, ["buffered"] = true });
        });
    }

    private static void Dispatch(JObject message)
    {
        string op = (string)message["op"];
        if (message["result"] != null)
        {
            if (waiting.ContainsKey(op) && waiting[op].Count > 0)
            {
                waiting[op].Dequeue()(message);
            }
            return;
        }
        JToken r = message["room"];
        if ((r is JObject ? (string)r["id"] : (string)r) != roomId)
        {
            return;
        }
        if (op == "userJoined")
        {
            present.Add((string)message["user"]);
        }
        else if (op == "userLeft")
        {
            PlayerLeft((string)message["user"]);
        }
        else if (op == "roomMessage")
        {
            RoomMessage((string)message["sender"], (JObject)message["msg"], message);
        }
    }

    private static void PlayerLeft(string user)
    {
        present.Remove(user);
        if (room == null || !players.ContainsKey(user) || user == playerName)
        {
            return;
        }
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
        {
            if (view.ownerId == players[user].ID)
            {
                UnityEngine.Object.Destroy(view.gameObject);
            }
        }
        SendToAll("OnPhotonPlayerDisconnected", players[user]);
    }

    // Each join in the room's order gives the next actor number; a message kept from before this
    // client joined is dropped when its sender has left (or joined again since), as PUN cleans up.
    private static void RoomMessage(string sender, JObject msg, JObject raw)
    {
        string kind = (string)msg["k"];
        if (kind == "join")
        {
            joinCount++;
            if ((string)msg["n"] == joinMark && room == null)
            {
                player.ID = joinCount;
                players[sender] = player;
                room = joining;
                connectionStateDetailed = PeerState.Joined;
                inbox.InsertRange(0, held);
                held.Clear();
                endFrame = true;
                if (createdRoom)
                {
                    SendToAll("OnCreatedRoom");
                }
                SendToAll("OnJoinedRoom");
            }
            else if (sender != playerName)
            {
                players[sender] = new PhotonPlayer(sender, joinCount, false);
                if (room != null && present.Contains(sender))
                {
                    SendToAll("OnPhotonPlayerConnected", players[sender]);
                }
            }
            return;
        }
        if (room == null)
        {
            raw["actor"] = players.ContainsKey(sender) ? players[sender].ID : 0;
            held.Add(raw);
            return;
        }
        if (!players.ContainsKey(sender))
        {
            return;
        }
        bool kept = raw["actor"] != null;
        bool gone = !present.Contains(sender) || kept && (int)raw["actor"] != players[sender].ID;
        if (!kept && sender == playerName || gone && !(kind == "inst" && (int)msg["v"] < 1000))
        {
            return;
        }
        PhotonPlayer from = players[sender];
        double timestamp = (double)msg["ts"];
        PhotonView view = UnityEngine.Object.FindObjectsOfType<PhotonView>().FirstOrDefault(v => v.viewID == (int)msg["v"]);
        if (kind == "inst")
        {
            object[] a = (object[])Unpack(msg["a"]);
            DoInstantiate((string)msg["p"], (Vector3)a[0], (Quaternion)a[1], (object[])a[2], (int)msg["v"], from, timestamp);
            return;
        }
        if (view == null)
        {
            Debug.LogWarning("Photon: no PhotonView " + msg["v"] + " here for " + kind + " " + msg["m"]);
            return;
        }
        if (kind == "del")
        {
            UnityEngine.Object.Destroy(view.gameObject);
        }
        else if (kind == "rpc")
        {
            PhotonTargets target = (PhotonTargets)(int)msg["t"];
            if (target != PhotonTargets.MasterClient || isMasterClient)
            {
                ExecuteRpc(view, (string)msg["m"], (object[])Unpack(msg["a"]), new PhotonMessageInfo(from, timestamp, view));
            }
        }
        else if (kind == "ser" && !view.isMine)
        {
            Serialize(view, new PhotonStream(false, ((object[])Unpack(msg["a"])).ToList()), new PhotonMessageInfo(from, timestamp, view));
        }
    }

    private static GameObject SendInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, int viewId)
    {
        if (room == null)
        {
            Debug.LogError("Photon: can't instantiate " + prefabName + " outside a room");
            return null;
        }
        SendRoom(new JObject { ["k"] = "inst", ["p"] = prefabName, ["v"] = viewId, ["a"] = Pack(new object[] { position, rotation, data }) }, true);
        return DoInstantiate(prefabName, position, rotation, data, viewId, player, time);
    }

    private static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, int viewId, PhotonPlayer sender, double timestamp)
    {
        GameObject prefab;
        // Prefabs come only from PrefabPool in this stub. PUN loads them by name from a Resources
        // folder.
        if (!PrefabPool.TryGetValue(prefabName, out prefab))
        {
            Debug.LogError("Photon: no prefab named " + prefabName);
            return null;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        PhotonView view = go.GetPhotonView();
        view.viewID = viewId;
        view.instantiationId = viewId;
        view.instantiationData = data;
        PhotonMessageInfo info = new PhotonMessageInfo(sender, timestamp, view);
        foreach (UnityEngine.MonoBehaviour mb in go.GetComponents<UnityEngine.MonoBehaviour>())
        {
            Call(mb, "OnPhotonInstantiate", info);
        }
        return go;
    }

    private static void SendRoom(JObject msg, bool buffered)
    {
        msg["ts"] = time;
        link.Send(new JObject { ["op"] = "roomMessage", ["room"] = roomId, ["msg"] = msg, ["buffered"] = buffered });
    }

    private static void SerializeMine()
    {
        if (playerList.Length < 2)
        {
            return;
        }
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType<PhotonView>())
        {
            if (view.observed != null && view.viewID != 0 && view.isMine)
            {
                PhotonStream stream = new PhotonStream(true, new List<object>());
                Serialize(view, stream, new PhotonMessageInfo(player, time, view));
                SendRoom(new JObject { ["k"] = "ser", ["v"] = view.viewID, ["a"] = Pack(stream.values.ToArray()) }, false);
            }
        }
    }

    private static void Serialize(PhotonView view, PhotonStream stream, PhotonMessageInfo info)
    {
        Transform t = view.observed as Transform;
        if (t == null)
        {
            Call(view.observed, "OnPhotonSerializeView", stream, info);
        }
        else if (stream.isWriting)
        {
            stream.SendNext(t.position);
            stream.SendNext(t.rotation);
        }
        else
        {
            t.position = (Vector3)stream.ReceiveNext();
            t.rotation = (Quaternion)stream.ReceiveNext();
        }
    }

    private static void ExecuteRpc(PhotonView view, string method, object[] args, PhotonMessageInfo info)
    {
        bool found = false;
        foreach (UnityEngine.MonoBehaviour mb in view.GetComponents<UnityEngine.MonoBehaviour>())
        {
            MethodInfo m = FindMethod(mb.GetType(), method, args.Length, true);
            if (m != null)
            {
                found = true;
                Invoke(mb, m, m.GetParameters().Length > args.Length ? args.Concat(new object[] { info }).ToArray() : args);
            }
        }
        if (!found)
        {
            Debug.LogError("Photon: PhotonView " + view.viewID + " has no method " + method + " marked [RPC]");
        }
    }

    // Photon's callbacks go by name to every script in the scene.
    private static void SendToAll(string method, params object[] args)
    {
        foreach (UnityEngine.MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<UnityEngine.MonoBehaviour>())
        {
            Call(mb, method, args);
        }
    }

    private static void Call(Component target, string method, params object[] args)
    {
        MethodInfo m = FindMethod(target.GetType(), method, args.Length, false);
        if (m != null)
        {
            Invoke(target, m, m.GetParameters().Length == 0 ? new object[0] : args);
        }
    }

    private static MethodInfo FindMethod(Type type, string name, int argCount, bool rpc)
    {
        for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                int count = m.GetParameters().Length;
                bool withInfo = count == argCount + 1 && m.GetParameters()[count - 1].ParameterType == typeof(PhotonMessageInfo);
                if (m.Name == name && (!rpc || m.GetCustomAttributes(false).Any(a => a.GetType().Name == "RPC")) && (count == argCount || withInfo || !rpc && count == 0))
                {
                    return m;
                }
            }
        }
        return null;
    }

    private static void Invoke(object target, MethodInfo m, object[] args)
    {
        try
        {
            m.Invoke(target, args);
        }
        catch (TargetInvocationException e)
        {
            Debug.LogException(e.InnerException);
        }
    }

    // Each value is sent as [type tag, value] so it comes back as the same type.
    private static JToken Pack(object value)
    {
        switch (value)
        {
            case null: return new JArray("n", null);
            case int i: return new JArray("i", i);
            case float f: return new JArray("f", f);
            case double d: return new JArray("d", d);
            case string s: return new JArray("s", s);
            case bool b: return new JArray("b", b);
            case byte[] y: return new JArray("y", Convert.ToBase64String(y));
            case Vector3 v: return new JArray("v3", new JArray(v.x, v.y, v.z));
            case Quaternion q: return new JArray("q", new JArray(q.x, q.y, q.z, q.w));
            case object[] a: return new JArray("a", new JArray(a.Select(Pack)));
        }
        // Any type not listed above throws here, including Vector2, long and PhotonPlayer, all of
        // which PUN can send.
        throw new ArgumentException("Photon: can't send a " + value.GetType());
    }

    private static object Unpack(JToken token)
    {
        JToken v = token[1];
        switch ((string)token[0])
        {
            case "i": return (int)v;
            case "f": return (float)v;
            case "d": return (double)v;
            case "s": return (string)v;
            case "b": return (bool)v;
            case "y": return Convert.FromBase64String((string)v);
            case "v3": return new Vector3((float)v[0], (float)v[1], (float)v[2]);
            case "q": return new Quaternion((float)v[0], (float)v[1], (float)v[2], (float)v[3]);
            case "a": return v.Select(Unpack).ToArray();
        }
        return null;
    }
}
