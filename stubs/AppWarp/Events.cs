// Stand-in for the AppWarp client SDK's event and data classes, read from the stand-in server's
// JSON replies. Not the real SDK.
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client.lib.helper;
using Newtonsoft.Json.Linq;

namespace com.shephertz.app42.gaming.multiplayer.client.events
{
    public class RoomData
    {
        private readonly string id, name, owner;
        private readonly int max;

        internal RoomData(JToken room)
        {
            if (room is JObject o)
            {
                id = (string)o["id"];
                name = (string)o["name"];
                owner = (string)o["owner"];
                max = (int?)o["max"] ?? 0;
            }
        }

        public string getId() { return id; }
        public string getName() { return name; }
        public string getRoomOwner() { return owner; }
        public int getMaxUsers() { return max; }
    }

    public class LobbyData : RoomData
    {
        internal LobbyData(JToken lobby) : base(lobby) { }
    }

    public class ConnectEvent
    {
        private readonly byte result;
        internal ConnectEvent(byte result) { this.result = result; }
        public byte getResult() { return result; }
    }

    public class LobbyEvent
    {
        private readonly byte result;
        private readonly LobbyData info;
        /// <summary>
        /// The info here is built from null, so its id, name and owner are null and its max users
        /// is 0. AppWarp's LobbyEvent reports the lobby's own details.
        /// </summary>
        internal LobbyEvent(JObject m) { result = Util.Result(m); info = new LobbyData(null); }
        public byte getResult() { return result; }
        public LobbyData getInfo() { return info; }
    }

    public class RoomEvent
    {
        private readonly byte result;
        private readonly RoomData data;
        internal RoomEvent(JObject m) { result = Util.Result(m); data = new RoomData(m["room"]); }
        public byte getResult() { return result; }
        public RoomData getData() { return data; }
    }

    public class LiveRoomInfoEvent
    {
        private readonly byte result;
        private readonly RoomData data;
        private readonly string[] joined, subscribers;
        private readonly Dictionary<string, object> properties;

        internal LiveRoomInfoEvent(JObject m)
        {
            result = Util.Result(m);
            data = new RoomData(m["room"]);
            joined = Util.Strings(m["room"]?["users"]);
            subscribers = Util.Strings(m["subscribers"]);
            properties = Util.Props(m["room"]?["props"]);
        }

        public byte getResult() { return result; }
        public RoomData getData() { return data; }
        public string[] getJoinedUsers() { return joined; }
        public string[] getSubscribers() { return subscribers; }
        public Dictionary<string, object> getProperties() { return properties; }
    }

    public class LiveUserInfoEvent
    {
        private readonly byte result;
        private readonly string name, data, location;

        internal LiveUserInfoEvent(JObject m)
        {
            result = Util.Result(m);
            name = (string)m["user"];
            data = (string)m["data"];
            location = (string)m["room"];
        }

        public byte getResult() { return result; }
        public string getName() { return name; }
        public string getCustomData() { return data; }
        public string getLocationId() { return location; }
        public bool isLocationLobby() { return location == null; }
    }

    public class MatchedRoomsEvent
    {
        private readonly byte result;
        private readonly RoomData[] rooms;

        internal MatchedRoomsEvent(JObject m)
        {
            result = Util.Result(m);
            List<RoomData> found = new List<RoomData>();
            foreach (JToken room in m["rooms"] as JArray ?? new JArray())
            {
                found.Add(new RoomData(room));
            }
            rooms = found.ToArray();
        }

        public byte getResult() { return result; }
        public RoomData[] getRoomsData() { return rooms; }
    }

    public class AllUsersEvent
    {
        private readonly byte result;
        private readonly string[] users;
        internal AllUsersEvent(JObject m) { result = Util.Result(m); users = Util.Strings(m["users"]) ?? new string[0]; }
        public byte getResult() { return result; }
        public string[] getUserNames() { return users; }
    }

    public class ChatEvent
    {
        private readonly string sender, message, room;
        internal ChatEvent(JObject m) { sender = (string)m["sender"]; message = (string)m["msg"]; room = (string)m["room"]; }
        public string getSender() { return sender; }
        public string getMessage() { return message; }
        public string getLocationId() { return room; }
        public bool isLocationLobby() { return room == null; }
    }

    public class MoveEvent
    {
        private readonly string sender, data, nextTurn, room;

        internal MoveEvent(JObject m)
        {
            sender = (string)m["sender"];
            data = (string)m["data"];
            nextTurn = (string)m["nextTurn"];
            room = (string)m["room"];
        }

        public string getSender() { return sender; }
        public string getMoveData() { return data; }
        public string getNextTurn() { return nextTurn; }
        public string getRoomId() { return room; }
    }
}
