/*
 * Relays server pushes from the listener to game scripts as static events: users joining or
 * leaving a room, completed moves, room chat and private chat. Each Raise method does nothing when
 * no handler is attached and otherwise calls the handlers synchronously, in order.
 */
using com.shephertz.app42.gaming.multiplayer.client.events;

/// <summary>
/// Notifications pushed by the server to the network listener.
/// </summary>
public class NotifyDelegate
{
    /// <summary>
    /// Arrives for this user as well as for others. UIManager1 compares the room id with its
    /// current room and the username with its own id.
    /// </summary>
    public delegate void OnUserJoinedRoom(RoomData roomData, string username);
    public static event OnUserJoinedRoom onUserJoinedRoom;

    public static void RaiseOnUserJoinedRoom(RoomData roomData, string username)
    {
        if (onUserJoinedRoom != null)
        {
            onUserJoinedRoom(roomData, username);
        }
    }

    public delegate void OnUserLeftRoom(RoomData roomData, string username);
    public static event OnUserLeftRoom onUserLeftRoom;

    public static void RaiseOnUserLeftRoom(RoomData roomData, string username)
    {
        if (onUserLeftRoom != null)
        {
            onUserLeftRoom(roomData, username);
        }
    }

    /// <summary>
    /// The client's move event is passed on unchanged.
    /// </summary>
    public delegate void OnMoveCompleted(MoveEvent moveEvent);
    public static event OnMoveCompleted onMoveCompleted;

    public static void RaiseOnMoveCompleted(MoveEvent moveEvent)
    {
        if (onMoveCompleted != null)
        {
            onMoveCompleted(moveEvent);
        }
    }

    public delegate void OnChatReceived(ChatEvent chatEvent);
    public static event OnChatReceived onChatReceived;

    public static void RaiseOnChatReceived(ChatEvent chatEvent)
    {
        if (onChatReceived != null)
        {
            onChatReceived(chatEvent);
        }
    }

    /// <summary>
    /// Private chat has no event object, only the sender and the text.
    /// </summary>
    public delegate void OnPrivateChatReceived(string sender, string message);
    public static event OnPrivateChatReceived onPrivateChatReceived;

    public static void RaiseOnPrivateChatReceived(string sender, string message)
    {
        if (onPrivateChatReceived != null)
        {
            onPrivateChatReceived(sender, message);
        }
    }
}
