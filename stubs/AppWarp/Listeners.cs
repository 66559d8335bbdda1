// Stand-in for the AppWarp client SDK's listener interfaces: only the callbacks the stand-in
// WarpClient makes. Not the real SDK.
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client.events;

namespace com.shephertz.app42.gaming.multiplayer.client.listener
{
    public interface ConnectionRequestListener
    {
        void onConnectDone(ConnectEvent eventObj);
        void onDisconnectDone(ConnectEvent eventObj);
        void onInitUDPDone(byte resultCode);
    }

    public interface LobbyRequestListener
    {
        void onJoinLobbyDone(LobbyEvent eventObj);
        void onSubscribeLobbyDone(LobbyEvent eventObj);
        void onUnSubscribeLobbyDone(LobbyEvent eventObj);
    }

    public interface ZoneRequestListener
    {
        void onCreateRoomDone(RoomEvent eventObj);
        void onDeleteRoomDone(RoomEvent eventObj);
        void onGetOnlineUsersDone(AllUsersEvent eventObj);
        void onGetLiveUserInfoDone(LiveUserInfoEvent eventObj);
        void onSetCustomUserDataDone(LiveUserInfoEvent eventObj);
        void onGetMatchedRoomsDone(MatchedRoomsEvent eventObj);
    }

    public interface RoomRequestListener
    {
        void onSubscribeRoomDone(RoomEvent eventObj);
        void onUnSubscribeRoomDone(RoomEvent eventObj);
        void onJoinRoomDone(RoomEvent eventObj);
        void onLeaveRoomDone(RoomEvent eventObj);
        void onGetLiveRoomInfoDone(LiveRoomInfoEvent eventObj);
        void onUpdatePropertyDone(LiveRoomInfoEvent eventObj);
    }

    public interface ChatRequestListener
    {
        void onSendChatDone(byte result);
        void onSendPrivateChatDone(byte result);
    }

    /// <summary>
    /// Declares no callbacks in this stub. AppWarp's UpdateRequestListener has
    /// onSendUpdateDone(byte).
    /// </summary>
    public interface UpdateRequestListener
    {
    }

    public interface NotifyListener
    {
        void onUserJoinedRoom(RoomData eventObj, string username);
        void onUserLeftRoom(RoomData eventObj, string username);
        void onChatReceived(ChatEvent eventObj);
        void onPrivateChatReceived(string sender, string message);
        void onMoveCompleted(MoveEvent moveEvent);
        void onUserChangeRoomProperty(RoomData roomData, string sender, Dictionary<string, object> properties, Dictionary<string, string> lockedPropertiesTable);
        void onGameStarted(string sender, string roomId, string nextTurn);
        void onGameStopped(string sender, string roomId);
    }

    public interface TurnBasedRoomListener
    {
        void onSendMoveDone(byte result);
    }
}
