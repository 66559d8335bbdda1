// The Photon prototype: two game processes of the start (`photon`) meet in one room.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using ExitGames.Client.DemoParticle;
using Newtonsoft.Json.Linq;
using Xunit;

public class PhotonTests
{
    // Enters the name, then joins a random room or creates one.
    private static Game Player(string name)
    {
        return Harness.Start("photon", Harness.TempFile(name + ".json")).Do("type PlayerName " + name, "click Start Game", "wait 1", "click roomConnectButton");
    }

    // Sends the commands and returns once the game has carried them out.
    private static void Run(Game game, params string[] commands)
    {
        string tag = "# done " + Guid.NewGuid().ToString("N");
        game.Do(commands).Do("click " + tag).WaitFor("> click " + tag);
    }

    private static int Count(Game game, string text)
    {
        return game.Output.Split('\n').Count(l => l.Contains(text));
    }

    private static string[] Hands(Game game)
    {
        return game.Output.Split('\n').Where(l => l.StartsWith("M === ") || l.StartsWith("D === ")).ToArray();
    }

    [Fact]
    public void TwoPlayersMeetInARoomAndTheMasterDealsBoth()
    {
        using Game pia = Player("Pia");
        pia.WaitFor("Room created");
        using Game pat = Player("Pat");
        pat.WaitFor("D === ");
        pia.WaitFor("D === ");
        Assert.Contains("#02 'Pat'", pia.Output);
        Assert.DoesNotContain("Room created", pat.Output);
        Assert.Equal(2, Hands(pia).Length);
        Assert.Equal(Hands(pia), Hands(pat));
        Assert.DoesNotContain("ERROR", pia.Output + pat.Output);
    }

    [Fact]
    public void HelperScripts()
    {
        TimeKeeper keeper = new TimeKeeper(100);
        Assert.False(keeper.ShouldExecute);
        Thread.Sleep(150);
        Assert.True(keeper.ShouldExecute);
        keeper.Reset();
        Assert.False(keeper.ShouldExecute);

        using Game quin = Player("Quin");
        quin.WaitFor("Room created");
        using Game remy = Player("Remy");
        remy.WaitFor("D === ");

        // A silent member of the room reads Remy's player as his NetworkPlayer sends it.
        string[] address = Harness.ServerAddress.Split(':');
        using TcpClient tcp = new TcpClient(address[0], int.Parse(address[1]));
        StreamWriter send = new StreamWriter(tcp.GetStream()) { AutoFlush = true };
        StreamReader read = new StreamReader(tcp.GetStream());
        send.WriteLine("{op:'connect',user:'watcher'}\n{op:'getRooms',props:{photon:'1'}}");
        JObject line;
        while ((string)(line = JObject.Parse(read.ReadLine()))["op"] != "getRooms")
        {
        }
        send.WriteLine("{op:'joinRoom',room:'" + line["rooms"][0]["id"] + "'}");
        List<float> remyX = new List<float>();
        new Thread(() =>
        {
            try
            {
                for (JObject m; (m = JObject.Parse(read.ReadLine())) != null;)
                {
                    if ((string)m["sender"] == "Remy" && (string)m["msg"]?["k"] == "ser")
                    {
                        lock (remyX) remyX.Add((float)m["msg"]["a"][1][0][1][0]);
                    }
                }
            }
            catch (Exception)
            {
            }
        }) { IsBackground = true }.Start();

        // MoveByKeys and NetworkPlayer move Remy's own player; the others get it.
        Run(remy, "wait 1", "key D", "key D", "key D", "wait 1");
        lock (remyX)
        {
            Assert.Equal(1.5f, remyX.Last() - remyX.First(), 3);
        }

        // TestDontDestroyOnLoad kept the name screen's object; ServerTime shows the offset.
        Run(quin, "click Persistent", "click Nowhere", "click fetch", "screen");
        Assert.Equal(0, Count(quin, "'Persistent'"));
        Assert.Equal(1, Count(quin, "'Nowhere'"));
        Assert.Contains("Time Offset: ", quin.Output);

        // OnClickDestroy by PhotonNetwork.Destroy: the master removes the crate everywhere.
        Run(quin, "click Crate", "wait 1");
        Run(remy, "click Crate");
        Assert.Equal(1, Count(remy, "no object or GUI button 'Crate'"));

        // ManualPhotonViewAllocator makes a ball on both; PointedAtGameObjectInfo names the clicked view;
        // OnClickDestroy by RPC: Remy's click removes the ball on both.
        Run(quin, "click Allocator AllocateManualPhotonView", "wait 1", "screen");
        Assert.Contains("ViewID 2 InstID -1 Lvl 0 scene", quin.Output);
        Run(remy, "wait 1", "click Ball(Clone)", "wait 1", "click Ball(Clone)");
        Assert.Equal(1, Count(remy, "no object or GUI button 'Ball(Clone)'"));
        Run(quin, "wait 1", "click Ball(Clone)");
        Assert.Equal(1, Count(quin, "no object or GUI button 'Ball(Clone)'"));
        Assert.DoesNotContain("ERROR", quin.Output + remy.Output);
    }
}
