/*
 * Relays zone results as static events: a caller passes each result to the matching Raise method,
 * which invokes every handler subscribed to that event with the same arguments. Nothing is stored
 * between calls, so a handler only receives results raised after it subscribes.
 */
using com.shephertz.app42.gaming.multiplayer.client.events;

/// <summary>
/// Zone (user and room list) results from the network listener.
/// </summary>
public class ZoneRequestDelegate
{
    public delegate void OnCreateRoomDone(GameNetworkConnectionState state, RoomData roomData);
    /// <summary>
    /// Static, so a subscriber stays referenced until it removes its handler with -=.
    /// </summary>
    public static event OnCreateRoomDone onCreateRoomDone;

    /// <summary>
    /// Raising with no subscribers does nothing. Handlers run synchronously on the raising thread,
    /// in subscription order, before this method returns.
    /// </summary>
    public static void RaiseOnCreateRoomDone(GameNetworkConnectionState state, RoomData roomData)
    {
        if (onCreateRoomDone != null)
        {
            onCreateRoomDone(state, roomData);
        }
    }

    public delegate void OnSetCustomUserDataSuccess(LiveUserInfoEvent liveUserInfo);
    public static event OnSetCustomUserDataSuccess onSetCustomUserDataSuccess;

    public static void RaiseOnSetCustomUserDataSuccess(LiveUserInfoEvent liveUserInfo)
    {
        if (onSetCustomUserDataSuccess != null)
        {
            onSetCustomUserDataSuccess(liveUserInfo);
        }
    }

    /// <summary>
    /// Carries no arguments, so handlers cannot tell which request failed or why.
    /// </summary>
    public delegate void OnSetCustomUserDataFail();
    public static event OnSetCustomUserDataFail onSetCustomUserDataFail;

    public static void RaiseOnSetCustomUserDataFail()
    {
        if (onSetCustomUserDataFail != null)
        {
            onSetCustomUserDataFail();
        }
    }

    public delegate void OnGetMatchedRoomsDone(MatchedRoomsEvent matchedRooms);
    public static event OnGetMatchedRoomsDone onGetMatchedRoomsDone;

    public static void RaiseOnGetMatchedRoomsDone(MatchedRoomsEvent matchedRooms)
    {
        if (onGetMatchedRoomsDone != null)
        {
            onGetMatchedRoomsDone(matchedRooms);
        }
    }

    public delegate void OnGetLiveUserInfoDone(LiveUserInfoEvent liveUserInfo);
    public static event OnGetLiveUserInfoDone onGetLiveUserInfoDone;

    public static void RaiseOnGetLiveUserInfoDone(LiveUserInfoEvent liveUserInfo)
    {
        if (onGetLiveUserInfoDone != null)
        {
            onGetLiveUserInfoDone(liveUserInfo);
        }
    }

    public delegate void OnGetAllUserDone(AllUsersEvent userEvent);
    public static event OnGetAllUserDone onGetAllUserDone;

    public static void RaiseOnGetAllUserDone(AllUsersEvent userEvent)
    {
        if (onGetAllUserDone != null)
        {
            onGetAllUserDone(userEvent);
        }
    }
}
