/// <summary>
/// The network result codes, by number, as the network events report them. A successful connect
/// reports CONNECTED.
/// </summary>
public enum GameNetworkConnectionState
{
    SUCCESS = 0,
    AUTH_ERROR = 1,
    RESOURCE_NOT_FOUND = 2,
    RESOURCE_MOVED = 3,
    BAD_REQUEST = 4,
    CONNECTION_ERR = 5,
    UNKNOWN_ERROR = 6,
    RESULT_SIZE_ERROR = 7,
    CONNECTED = SUCCESS
}

public enum GameErrorType
{
    FACEBOOK
}

public enum CardColor
{
    Spade,
    Heart,
    Diamond,
    Club
}
