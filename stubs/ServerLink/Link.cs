// Stand-in transport for the network SDK stand-ins (AppWarp, Photon): one TCP connection to the
// stand-in game server, one JSON object per line. Not any vendor's networking code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServerLink
{
    public class Link
    {
        private TcpClient client;
        private StreamWriter writer;
        private readonly List<JObject> received = new List<JObject>();
        private volatile bool open;

        public static string Address
        {
            get { return Environment.GetEnvironmentVariable("TEENPATTI_SERVER") ?? "localhost:9933"; }
        }

        public bool IsOpen
        {
            get { return open; }
        }

        public bool Open()
        {
            Close();
            string address = Address;
            int colon = address.LastIndexOf(':');
            try
            {
                client = new TcpClient();
                client.NoDelay = true;
                client.Connect(address.Substring(0, colon), int.Parse(address.Substring(colon + 1)));
            }
            catch (Exception)
            {
                client = null;
                return false;
            }
            NetworkStream stream = client.GetStream();
            writer = new StreamWriter(stream) { AutoFlush = true, NewLine = "\n" };
            open = true;
            TcpClient mine = client;
            Thread reader = new Thread(() => Read(mine, new StreamReader(stream)));
            reader.IsBackground = true;
            reader.Start();
            return true;
        }

        private void Read(TcpClient mine, StreamReader reader)
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JObject message = JObject.Parse(line);
                    lock (received)
                    {
                        if (client != mine)
                        {
                            return;
                        }
                        received.Add(message);
                    }
                }
            }
            catch (Exception)
            {
            }
            if (client == mine)
            {
                open = false;
            }
        }

        public void Send(JObject message)
        {
            if (!open)
            {
                return;
            }
            try
            {
                lock (writer)
                {
                    writer.WriteLine(message.ToString(Formatting.None));
                }
            }
            catch (Exception)
            {
                open = false;
            }
        }

        public List<JObject> Drain()
        {
            lock (received)
            {
                List<JObject> all = new List<JObject>(received);
                received.Clear();
                return all;
            }
        }

        public void Close()
        {
            open = false;
            if (client != null)
            {
                client.Close();
                client = null;
            }
            lock (received)
            {
                received.Clear();
            }
        }
    }
}
