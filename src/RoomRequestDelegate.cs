/*
 * Splits room request results into separate events: join, subscribe and live-info each have a
 * success event and a fail event, while leave and unsubscribe pass the raw event for the handler
 * to check. Handlers run synchronously, in subscription order, and raising with none attached does
 * nothing.
 */
using com.shephertz.app42.gaming.multiplayer.client.events;

/// <summary>
/// Room request results from the network listener.
/// </summary>
public class RoomRequestDelegate
{
    public delegate void OnJoinRoomSucess(RoomData roomData);
    public static event OnJoinRoomSucess onJoinRoomSucess;

    public static void RaiseOnJoinRoomSucess(RoomData roomData)
    {
        if (onJoinRoomSucess != null)
        {
            onJoinRoomSucess(roomData);
        }
    }

    /// <summary>
    /// Fail events carry the room data from the failed reply.
    /// </summary>
    public delegate void OnJoinRoomFail(RoomData roomData);
    public static event OnJoinRoomFail onJoinRoomFail;

    public static void RaiseOnJoinRoomFail(RoomData roomData)
    {
        if (onJoinRoomFail != null)
        {
            onJoinRoomFail(roomData);
        }
    }

    public delegate void OnSubscrubeRoomSucess(RoomData roomData);
    public static event OnSubscrubeRoomSucess onSubscrubeRoomSucess;

    public static void RaiseOnSubscrubeRoomSucess(RoomData roomData)
    {
        if (onSubscrubeRoomSucess != null)
        {
            onSubscrubeRoomSucess(roomData);
        }
    }

    public delegate void OnSubscrubeRoomFail(RoomData roomData);
    public static event OnSubscrubeRoomFail onSubscrubeRoomFail;

    public static void RaiseOnSubscrubeRoomFail(RoomData roomData)
    {
        if (onSubscrubeRoomFail != null)
        {
            onSubscrubeRoomFail(roomData);
        }
    }

    /// <summary>
    /// The whole event is passed; UIManager1 still checks its result before it reads the joined
    /// users and the properties.
    /// </summary>
    public delegate void OnGetLiveRoomInfoSuccess(LiveRoomInfoEvent liveRoomInfoEvent);
    public static event OnGetLiveRoomInfoSuccess onGetLiveRoomInfoSuccess;

    public static void RaiseOnGetLiveRoomInfoSuccess(LiveRoomInfoEvent liveRoomInfoEvent)
    {
        if (onGetLiveRoomInfoSuccess != null)
        {
            onGetLiveRoomInfoSuccess(liveRoomInfoEvent);
        }
    }

    /// <summary>
    /// Takes no arguments, so the cause of the failure is not passed on.
    /// </summary>
    public delegate void OnGetLiveRoomInfoFail();
    public static event OnGetLiveRoomInfoFail onGetLiveRoomInfoFail;

    public static void RaiseOnGetLiveRoomInfoFail()
    {
        if (onGetLiveRoomInfoFail != null)
        {
            onGetLiveRoomInfoFail();
        }
    }

    /// <summary>
    /// The event is spelled onleaveRoom, with a lowercase "l", and it is raised for every result.
    /// </summary>
    public delegate void OnLeaveRoom(RoomEvent eventObj);
    public static event OnLeaveRoom onleaveRoom;

    public static void RaiseOnLeaveRoom(RoomEvent eventObj)
    {
        if (onleaveRoom != null)
        {
            onleaveRoom(eventObj);
        }
    }

    /// <summary>
    /// UIManager1 treats a successful unsubscribe as leaving the table and goes back to the lobby
    /// if the table is showing.
    /// </summary>
    public delegate void OnUnSubscribeRoom(RoomEvent eventObj);
    public static event OnUnSubscribeRoom onUnSubscribeRoom;

    public static void RaiseOnUnSubscribeRoom(RoomEvent eventObj)
    {
        if (onUnSubscribeRoom != null)
        {
            onUnSubscribeRoom(eventObj);
        }
    }
}
