// Stand-in for Photon Unity Networking (PUN classic): the small types the scripts use. Not the real Photon.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ExitGames.Client.Photon
{
    /// <summary>
    /// Reading a key that is absent throws KeyNotFoundException in this stub, whereas Photon's
    /// Hashtable indexer returns null for a missing key.
    /// </summary>
    public class Hashtable : Dictionary<object, object>
    {
    }
}

namespace Photon
{
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        public PhotonView photonView
        {
            get { return GetComponent<PhotonView>(); }
        }
    }
}

public enum PeerState
{
    PeerCreated,
    Connecting,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Disconnected
}

public enum PhotonTargets
{
    All,
    Others,
    MasterClient,
    AllBuffered,
    OthersBuffered
}

[AttributeUsage(AttributeTargets.Method)]
public class RPC : Attribute
{
}

public class PhotonPlayer
{
    public string name;
    public int ID;
    public readonly bool isLocal;

    public PhotonPlayer(string name, int id, bool isLocal)
    {
        this.name = name;
        ID = id;
        this.isLocal = isLocal;
    }

    public bool isMasterClient
    {
        get { return PhotonNetwork.masterClient == this; }
    }

    public override string ToString()
    {
        return string.Format("#{0:00} '{1}'", ID, name);
    }
}

public class RoomInfo
{
    internal string id;
    protected int count;

    public string name { get; protected set; }
    public int maxPlayers { get; protected set; }
    public bool open { get; protected set; }
    public bool visible { get; protected set; }
    public ExitGames.Client.Photon.Hashtable customProperties { get; protected set; }

    public virtual int playerCount
    {
        get { return count; }
    }

    internal RoomInfo(Newtonsoft.Json.Linq.JObject room)
    {
        id = (string)room["id"];
        name = (string)room["name"];
        maxPlayers = (int)room["max"];
        customProperties = new ExitGames.Client.Photon.Hashtable();
        Newtonsoft.Json.Linq.JObject props = room["props"] as Newtonsoft.Json.Linq.JObject;
        if (props != null)
        {
            foreach (KeyValuePair<string, Newtonsoft.Json.Linq.JToken> p in props)
            {
                // Each custom property value is cast to string here, so numbers and other types
                // arrive as text; in Photon a room's custom properties keep the types they were
                // set with.
                customProperties[p.Key] = (string)p.Value;
            }
        }
        open = !customProperties.ContainsKey("open") || (string)customProperties["open"] == "1";
        visible = !customProperties.ContainsKey("visible") || (string)customProperties["visible"] == "1";
        count = room["users"] == null ? 0 : ((Newtonsoft.Json.Linq.JArray)room["users"]).Count;
    }
}

public class Room : RoomInfo
{
    internal Room(Newtonsoft.Json.Linq.JObject room) : base(room)
    {
    }

    public override int playerCount
    {
        get { return PhotonNetwork.playerList.Length; }
    }
}

public class PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly double timestamp;
    public readonly PhotonView photonView;

    public PhotonMessageInfo(PhotonPlayer sender, double timestamp, PhotonView view)
    {
        this.sender = sender;
        this.timestamp = timestamp;
        photonView = view;
    }
}

public class PhotonStream
{
    internal readonly List<object> values;
    private int next;

    public PhotonStream(bool write, List<object> values)
    {
        isWriting = write;
        this.values = values;
    }

    public bool isWriting { get; private set; }

    public void SendNext(object value)
    {
        values.Add(value);
    }

    public object ReceiveNext()
    {
        return values[next++];
    }
}

public class NetworkingPeer
{
    internal int offset;

    public int ServerTimeInMilliSeconds
    {
        get { return Environment.TickCount + offset; }
    }
}

public static class PhotonExtensions
{
    public static PhotonView GetPhotonView(this GameObject go)
    {
        return go.GetComponent<PhotonView>();
    }
}
