// Stand-in for the hosted game server (AppWarp cloud / Photon cloud): users, rooms, chat and moves
// over newline-delimited JSON on a loopback TCP port. Not any vendor's server.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class GameServer
    {
        public static ServerHost Start(int port)
        {
            return new ServerHost(port);
        }

        public static void Main()
        {
            string address = Environment.GetEnvironmentVariable("TEENPATTI_SERVER") ?? "localhost:9933";
            ServerHost host = Start(int.Parse(address.Substring(address.LastIndexOf(':') + 1)));
            Console.WriteLine("server listening on 127.0.0.1:" + host.Port);
            Thread.Sleep(Timeout.Infinite);
        }
    }

    public class ServerHost : IDisposable
    {
        private class Session
        {
            public TcpClient client;
            public StreamWriter writer;
            public string user;
            public string data = string.Empty;
            public bool closed;
        }

        private class Room
        {
            public string id, name, owner;
            public int max;
            public JObject props;
            public List<Session> joined = new List<Session>();
            public List<Session> subscribers = new List<Session>();
            public List<JObject> kept = new List<JObject>();
        }

        private const int SUCCESS = 0, AUTH_ERROR = 1, RESOURCE_NOT_FOUND = 2, BAD_REQUEST = 4;

        private readonly object gate = new object();
        private readonly TcpListener listener;
        private readonly Dictionary<string, Session> online = new Dictionary<string, Session>();
        private readonly List<Session> sessions = new List<Session>();
        private readonly List<Room> rooms = new List<Room>();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private int nextRoomId = 1000;

        public int Port { get; private set; }

        public ServerHost(int port)
        {
            // Binds to the loopback address only, so just processes on the same machine can
            // connect, unlike the hosted cloud servers, which clients reach over the network; Main
            // likewise uses only the port part of the configured address.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            Thread accept = new Thread(Accept);
            accept.IsBackground = true;
            accept.Start();
        }

        public void Dispose()
        {
            listener.Stop();
            lock (gate)
            {
                foreach (Session s in sessions.ToList())
                {
                    Drop(s);
                }
            }
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    Session s = new Session { client = listener.AcceptTcpClient() };
                    s.client.NoDelay = true;
                    s.writer = new StreamWriter(s.client.GetStream()) { AutoFlush = true, NewLine = "\n" };
                    lock (gate)
                    {
                        sessions.Add(s);
                    }
                    Thread reader = new Thread(() => Read(s));
                    reader.IsBackground = true;
                    reader.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        private void Read(Session s)
        {
            try
            {
                StreamReader reader = new StreamReader(s.client.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject message;
                    try
                    {
                        message = JObject.Parse(line);
                    }
                    catch (JsonException)
                    {
                        continue;
                    }
                    lock (gate)
                    {
                        if (s.closed)
                        {
                            break;
                        }
                        Handle(s, message);
                    }
                }
            }
            catch (Exception)
            {
            }
            lock (gate)
            {
                Drop(s);
            }
        }

        private void Send(Session s, JObject message)
        {
            if (s.closed)
            {
                return;
            }
            try
            {
                s.writer.WriteLine(message.ToString(Formatting.None));
            }
            catch (Exception)
            {
            }
        }

        private void Reply(Session s, string op, int result, JObject extra = null)
        {
            JObject reply = new JObject { ["op"] = op, ["result"] = result };
            if (extra != null)
            {
                reply.Merge(extra);
            }
            Send(s, reply);
        }

        private static string Text(JToken token)
        {
            JValue value = token as JValue;
            return value == null ? token.ToString(Formatting.None) : Convert.ToString(value.Value, CultureInfo.InvariantCulture);
        }

        private static JObject Describe(Room r, bool full)
        {
            JObject o = new JObject { ["id"] = r.id, ["name"] = r.name, ["owner"] = r.owner, ["max"] = r.max };
            if (full)
            {
                o["props"] = r.props.DeepClone();
                o["users"] = new JArray(r.joined.Select(x => x.user));
            }
            return o;
        }

        private List<Session> Audience(Room r)
        {
            return r.joined.Union(r.subscribers).ToList();
        }

        private void Tell(IEnumerable<Session> to, JObject message)
        {
            foreach (Session s in to)
            {
                Send(s, message);
            }
        }

        private Room Find(JToken id)
        {
            string text = id == null ? null : Text(id);
            return rooms.FirstOrDefault(r => r.id == text);
        }

        // The room the user has joined, or else one it subscribed to.
        private Room Current(Session s)
        {
            return rooms.FirstOrDefault(r => r.joined.Contains(s)) ?? rooms.FirstOrDefault(r => r.subscribers.Contains(s));
        }

        private JObject UserInfo(Session s)
        {
            Room room = rooms.FirstOrDefault(r => r.joined.Contains(s));
            JObject o = new JObject { ["user"] = s.user, ["data"] = s.data };
            if (room != null)
            {
                o["room"] = room.id;
            }
            return o;
        }

        private void Handle(Session s, JObject m)
        {
            string op = (string)m["op"];
            if (op == "connect")
            {
                string user = (string)m["user"];
                int result = string.IsNullOrEmpty(user) || s.user != null ? BAD_REQUEST : online.ContainsKey(user) ? AUTH_ERROR : SUCCESS;
                if (result == SUCCESS)
                {
                    s.user = user;
                    online[user] = s;
                    Console.WriteLine("connect " + user);
                }
                Reply(s, op, result);
                return;
            }
            if (op == "time")
            {
                Reply(s, op, SUCCESS, new JObject { ["ms"] = clock.ElapsedMilliseconds });
                return;
            }
            if (s.user == null)
            {
                Reply(s, op, AUTH_ERROR);
                return;
            }
            Room room;
            Session other;
            switch (op)
            {
                case "disconnect":
                    Drop(s);
                    break;
                case "setUserData":
                case "getUserInfo":
                    if (!online.TryGetValue((string)m["user"] ?? string.Empty, out other))
                    {
                        Reply(s, op, RESOURCE_NOT_FOUND, new JObject { ["user"] = m["user"] });
                        break;
                    }
                    if (op == "setUserData")
                    {
                        other.data = (string)m["data"] ?? string.Empty;
                    }
                    Reply(s, op, SUCCESS, UserInfo(other));
                    break;
                case "getOnlineUsers":
                    Reply(s, op, SUCCESS, new JObject { ["users"] = new JArray(online.Keys) });
                    break;
                case "joinLobby":
                case "subscribeLobby":
                case "leaveLobby":
                case "unsubscribeLobby":
                    Reply(s, op, SUCCESS);
                    break;
                case "createRoom":
                    room = new Room
                    {
                        id = (nextRoomId++).ToString(),
                        name = (string)m["name"],
                        owner = (string)m["owner"],
                        max = (int?)m["max"] ?? 0,
                        props = m["props"] as JObject ?? new JObject()
                    };
                    rooms.Add(room);
                    Console.WriteLine("room create " + room.id + " by " + s.user);
                    Reply(s, op, SUCCESS, new JObject { ["room"] = Describe(room, false) });
                    break;
                case "getRooms":
                    JObject wanted = m["props"] as JObject ?? new JObject();
                    IEnumerable<Room> matched = rooms.Where(r => wanted.Properties().All(p => r.props[p.Name] != null && Text(r.props[p.Name]) == Text(p.Value)));
                    Reply(s, op, SUCCESS, new JObject { ["rooms"] = new JArray(matched.Select(r => Describe(r, true))) });
                    break;
                case "getRoomInfo":
                    room = Find(m["room"]);
                    if (room == null)
                    {
                        Reply(s, op, RESOURCE_NOT_FOUND);
                        break;
                    }
                    Reply(s, op, SUCCESS, new JObject { ["room"] = Describe(room, true), ["subscribers"] = new JArray(room.subscribers.Select(x => x.user)) });
                    break;
                case "subscribeRoom":
                case "unsubscribeRoom":
                    room = Find(m["room"]);
                    if (room == null)
                    {
                        Reply(s, op, RESOURCE_NOT_FOUND);
                        break;
                    }
                    room.subscribers.Remove(s);
                    if (op == "subscribeRoom")
                    {
                        room.subscribers.Add(s);
                    }
                    Reply(s, op, SUCCESS, new JObject { ["room"] = Describe(room, false) });
                    break;
                case "joinRoom":
                    room = Find(m["room"]);
                    if (room == null || room.joined.Contains(s))
                    {
                        Reply(s, op, room == null ? RESOURCE_NOT_FOUND : SUCCESS, room == null ? null : new JObject { ["room"] = Describe(room, false) });
                        break;
                    }
                    if (room.max > 0 && room.joined.Count >= room.max)
                    {
                        Reply(s, op, BAD_REQUEST, new JObject { ["room"] = Describe(room, false) });
                        break;
                    }
                    room.joined.Add(s);
                    Console.WriteLine("join " + s.user + " room " + room.id);
                    Reply(s, op, SUCCESS, new JObject { ["room"] = Describe(room, false) });
                    foreach (JObject message in room.kept)
                    {
                        Send(s, message);
                    }
                    Tell(Audience(room), new JObject { ["op"] = "userJoined", ["room"] = Describe(room, false), ["user"] = s.user });
                    break;
                case "leaveRoom":
                    room = Find(m["room"]);
                    if (room == null || !room.joined.Contains(s))
                    {
                        Reply(s, op, room == null ? RESOURCE_NOT_FOUND : BAD_REQUEST);
                        break;
                    }
                    Reply(s, op, SUCCESS, new JObject { ["room"] = Describe(room, false) });
                    Leave(s, room);
                    break;
                case "updateRoom":
                    room = Find(m["room"]);
                    if (room == null)
                    {
                        Reply(s, op, RESOURCE_NOT_FOUND);
                        break;
                    }
                    if (m["props"] is JObject props)
                    {
                        room.props.Merge(props);
                    }
                    foreach (JToken key in m["remove"] as JArray ?? new JArray())
                    {
                        room.props.Remove(Text(key));
                    }
                    JObject described = Describe(room, false);
                    described["props"] = room.props.DeepClone();
                    Reply(s, op, SUCCESS, new JObject { ["room"] = described });
                    Tell(Audience(room), new JObject { ["op"] = "roomUpdated", ["room"] = described, ["sender"] = s.user });
                    break;
                case "deleteRoom":
                    room = Find(m["room"]);
                    if (room == null)
                    {
                        Reply(s, op, RESOURCE_NOT_FOUND);
                        break;
                    }
                    rooms.Remove(room);
                    Reply(s, op, SUCCESS, new JObject { ["room"] = Describe(room, false) });
                    break;
                case "chat":
                case "move":
                case "startGame":
                case "stopGame":
                    room = Current(s);
                    if (room == null)
                    {
                        Reply(s, op, BAD_REQUEST);
                        break;
                    }
                    int index = room.joined.IndexOf(s);
                    string next = room.joined.Count == 0 ? string.Empty : room.joined[(index + 1) % room.joined.Count].user;
                    JObject note = new JObject { ["op"] = op, ["sender"] = s.user, ["room"] = room.id };
                    if (op == "chat")
                    {
                        note["msg"] = m["msg"];
                    }
                    else if (op == "move")
                    {
                        note["data"] = m["data"];
                        note["nextTurn"] = next;
                    }
                    else
                    {
                        note["op"] = op == "startGame" ? "gameStarted" : "gameStopped";
                        note["nextTurn"] = op == "startGame" && room.joined.Count > 0 ? room.joined[0].user : next;
                    }
                    Tell(Audience(room), note);
                    if (op == "chat" || op == "move")
                    {
                        Reply(s, op, SUCCESS);
                    }
                    break;
                case "privateChat":
                    if (!online.TryGetValue((string)m["to"] ?? string.Empty, out other))
                    {
                        Reply(s, op, RESOURCE_NOT_FOUND);
                        break;
                    }
                    Send(other, new JObject { ["op"] = op, ["sender"] = s.user, ["msg"] = m["msg"] });
                    Reply(s, op, SUCCESS);
                    break;
                case "roomMessage":
                    room = Find(m["room"]);
                    if (room == null)
                    {
                        break;
                    }
                    JObject kept = new JObject { ["op"] = op, ["room"] = room.id, ["sender"] = s.user, ["msg"] = m["msg"] };
                    if ((bool?)m["buffered"] == true)
                    {
                        room.kept.Add(kept);
                    }
                    Tell(room.joined, kept);
                    break;
                default:
                    Reply(s, op, BAD_REQUEST);
                    break;
            }
        }

        private void Leave(Session s, Room room)
        {
            room.joined.Remove(s);
            Console.WriteLine("leave " + s.user + " room " + room.id);
            Tell(Audience(room), new JObject { ["op"] = "userLeft", ["room"] = Describe(room, false), ["user"] = s.user });
            DeleteIfDone(room);
        }

        private void DeleteIfDone(Room room)
        {
            if (room.joined.Count == 0 && Text(room.props["photon"] ?? string.Empty) == "1")
            {
                rooms.Remove(room);
            }
        }

        private void Drop(Session s)
        {
            if (s.closed)
            {
                return;
            }
            foreach (Room room in rooms.ToList())
            {
                room.subscribers.Remove(s);
                if (room.joined.Contains(s))
                {
                    Leave(s, room);
                }
            }
            s.closed = true;
            sessions.Remove(s);
            if (s.user != null)
            {
                online.Remove(s.user);
                Console.WriteLine("disconnect " + s.user);
            }
            s.client.Close();
        }
    }
}
