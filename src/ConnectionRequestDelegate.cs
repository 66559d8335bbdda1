/// <summary>
/// Connection results from the network listener.
/// </summary>
public class ConnectionRequestDelegate
{
    /// <summary>
    /// The listener casts the client's result byte to this enum, so a successful connect arrives as
    /// CONNECTED, which has the same value as SUCCESS (0).
    /// </summary>
    public delegate void OnConnectToNetwork(GameNetworkConnectionState state);
    public static event OnConnectToNetwork onConnectToNetwork;

    /// <summary>
    /// With no handler attached nothing happens; otherwise handlers run synchronously, in the order
    /// they were added.
    /// </summary>
    public static void RaiseOnConnectToNetwork(GameNetworkConnectionState state)
    {
        if (onConnectToNetwork != null)
        {
            onConnectToNetwork(state);
        }
    }

    /// <summary>
    /// Carries the disconnect result with the same cast, so 0 again means success.
    /// </summary>
    public delegate void OnDisconnectToNetwork(GameNetworkConnectionState state);
    public static event OnDisconnectToNetwork onDisconnectToNetwork;

    public static void RaiseOnDisconnectToNetwork(GameNetworkConnectionState state)
    {
        if (onDisconnectToNetwork != null)
        {
            onDisconnectToNetwork(state);
        }
    }
}
