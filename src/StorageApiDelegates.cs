/*
 * Static events for the results of storage requests: a list of friends, one user's record, and two
 * kinds of error text. Each is fired through its Raise method, which does nothing without a
 * subscriber and otherwise calls the handlers synchronously.
 */
using System.Collections.Generic;

/// <summary>
/// Results of the storage requests.
/// </summary>
public class StorageApiDelegates
{
    /// <summary>
    /// Handlers get the list object itself.
    /// </summary>
    public delegate void OnFriendListReceived(List<UserRecord> users);
    public static event OnFriendListReceived onFriendListReceived;

    public static void RaiseOnFriendListReceived(List<UserRecord> users)
    {
        if (onFriendListReceived != null)
        {
            onFriendListReceived(users);
        }
    }

    public delegate void OnUserDetailReceived(UserRecord record);
    public static event OnUserDetailReceived onUserDetailReceived;

    public static void RaiseOnUserDetailReceived(UserRecord record)
    {
        if (onUserDetailReceived != null)
        {
            onUserDetailReceived(record);
        }
    }

    /// <summary>
    /// General storage failures pass only a message.
    /// </summary>
    public delegate void ErrorOnStorageOperation(string message);
    public static event ErrorOnStorageOperation errorOnStorageOperation;

    public static void RaiseErrorOnStorageOperation(string message)
    {
        if (errorOnStorageOperation != null)
        {
            errorOnStorageOperation(message);
        }
    }

    /// <summary>
    /// Failures to fetch friends have their own event, separate from general storage errors.
    /// </summary>
    public delegate void ErrorOnRetrivingFriends(string message);
    public static event ErrorOnRetrivingFriends errorOnRetrivingFriends;

    public static void RaiseErrorOnRetrivingFriends(string message)
    {
        if (errorOnRetrivingFriends != null)
        {
            errorOnRetrivingFriends(message);
        }
    }
}
