/*
 * Runs the game's network path inside the test process. A scene with GameManager, appwarp and
 * NetworkMessageManager is loaded, stepped and connected to the harness's server, and chat sent
 * into a room must come back as the game's chat event. The test sees each result only through
 * static delegates, which it hooks before acting and unhooks afterwards.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's network path in one process: appwarp and its Listener against the stand-in server,
/// with NetworkMessageManager turning room chat into the game's messages.
/// </summary>
public class NetworkTests
{
    /// <summary>
    /// Steps the engine every 5 ms until the condition holds or 10 s pass. The final Assert checks
    /// it again, so a timeout fails the test instead of returning.
    /// </summary>
    private static void StepUntil(Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            Engine.Step();
            Thread.Sleep(5);
        }
        Assert.True(done());
    }

    [Fact]
    public void ConnectThenRoomChatReachesTheGameAsChatData()
    {
        Environment.SetEnvironmentVariable("TEENPATTI_SERVER", Harness.ServerAddress);
        Engine.RegisterScene("network", () =>
        {
            new GameObject("GameManager").AddComponent<GameManager>();
            new GameObject("appwarp").AddComponent<appwarp>();
            new GameObject("NetworkMessageManager").AddComponent<NetworkMessageManager>();
        });
        Engine.LoadScene("network");
        Engine.Step();
        // iam names the user "Nia", and that name must come back as the chat's sender.
        GameManager.Instance.iam = new PlayerStructure("Nia", "Nia", -1, 1, 0, true, "1");

        GameNetworkConnectionState? connected = null;
        string roomId = null, chatText = null, chatSender = null;
        ConnectionRequestDelegate.OnConnectToNetwork onConnect = state => connected = state;
        ZoneRequestDelegate.OnCreateRoomDone onCreate = (state, room) => roomId = room.getId();
        // When a user joins, a ChatData for that user is serialized to JSON and sent as room chat,
        // so the test's own join produces the message it waits for.
        NotifyDelegate.OnUserJoinedRoom onJoined = (room, user) => appwarp.GetInstance().SendChat(Newtonsoft.Json.JsonConvert.SerializeObject(
            new ChatData(GameMessageState.ChatData, false, user, "hello table")));
        GameNetworkMessageDelegate.OnChatMessageReceived onChat = (chat, sender) => { chatText = chat.chatMessage; chatSender = sender; };
        ConnectionRequestDelegate.onConnectToNetwork += onConnect;
        ZoneRequestDelegate.onCreateRoomDone += onCreate;
        NotifyDelegate.onUserJoinedRoom += onJoined;
        GameNetworkMessageDelegate.onChatMessageReceived += onChat;
        try
        {
            appwarp.GetInstance().ConnectToNetwork();
            StepUntil(() => connected != null);
            Assert.Equal(GameNetworkConnectionState.CONNECTED, connected);

            appwarp.GetInstance().CreateNewRoom();
            StepUntil(() => roomId != null);
            // The room id is known only after the create callback, so subscribing and joining have
            // to wait for it.
            appwarp.GetInstance().SubscribeRoom(roomId);
            appwarp.GetInstance().JoinRoomWithId(roomId);
            StepUntil(() => chatText != null);
            Assert.Equal("hello table", chatText);
            Assert.Equal("Nia", chatSender);
            appwarp.GetInstance().DisconnectFromNetwork();
        }
        finally
        {
            // These delegates are static, so handlers left attached would fire during later tests.
            ConnectionRequestDelegate.onConnectToNetwork -= onConnect;
            ZoneRequestDelegate.onCreateRoomDone -= onCreate;
            NotifyDelegate.onUserJoinedRoom -= onJoined;
            GameNetworkMessageDelegate.onChatMessageReceived -= onChat;
        }
    }
}
