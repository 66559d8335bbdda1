/*
 * Passes the lobby-join result, already cast to GameNetworkConnectionState, and the lobby data to
 * subscribers. UIManager1 uses it to leave sign-in for the main view.
 */
using com.shephertz.app42.gaming.multiplayer.client.events;

/// <summary>
/// Lobby results from the network listener.
/// </summary>
public class LobbyRequestDelegate
{
    public delegate void OnJoinLobbyDone(GameNetworkConnectionState state, LobbyData lobbyData);
    public static event OnJoinLobbyDone onJoinLobbyDone;

    public static void RaiseOnJoinLobbyDone(GameNetworkConnectionState state, LobbyData lobbyData)
    {
        if (onJoinLobbyDone != null)
        {
            onJoinLobbyDone(state, lobbyData);
        }
    }
}
