/*
 * Defines the message tags, payload structs and string keys that the card game passes between
 * players and the server, plus the per-player record PlayerStructure. Every payload struct carries
 * a GameMessageState tag (FriendRequestData a GamePrivateMessageState), so a single value names
 * its own kind. Most constructors fix that tag; only PlayersHandData and ChatData take it from the
 * caller. All the structs are plain mutable value types whose properties just read and write a
 * backing field, with no checks on range, null or consistency.
 */
using System;
using System.Collections.Generic;

// This enum will keep track of the message which we are sending
public enum GameMessageState
{
    /// <summary>
    /// Member order fixes each underlying value, from GameSateData as 0 up to HandsData as 19; if
    /// these are ever sent or stored as numbers, inserting or reordering a member shifts every
    /// later value. Because GameSateData is 0, a payload struct made with default(...) or new T()
    /// without arguments reports this tag rather than its own.
    /// </summary>
    GameSateData,
    PlayerData,
    PlayersListData,
    MoveData,
    ChatData,
	/// <summary>
	/// No constructor here fixes ChatDataResponse; ChatData accepts whatever tag it is given, so a
	/// chat payload can carry this one.
	/// </summary>
	ChatDataResponse,
    ChangeDealer,
    UpdateMoney,
    PlaySound,
    ResultData,
    /// <summary>
    /// GameResult is separate from ResultData, and ResultData is the tag GameResultData's
    /// constructor sets.
    /// </summary>
    GameResult,
    DabboData,
    UserStateData,
    StandHoldData,
    ShowHandsData,
    TipData,
    StandUpData,
    NewMatchStart,
    GiftData,
    HandsData
}

// This enum will keep track of user private messages
public enum GamePrivateMessageState
{
    /// <summary>
    /// Kept apart from GameMessageState; FriendRequestData is the only struct tagged with it. Its
    /// single member is value 0, so even a default FriendRequestData reads as FriendRequest.
    /// </summary>
    FriendRequest
}

// Enum to keep track each game face Or room level states
public enum GameLevelState
{
    /// <summary>
    /// None is value 0, so a field of this type that was never assigned reads as None.
    /// </summary>
    None,
    ShowHands,
    PlayerMove,
    GameResults,
    StandUp
}

//Enum to keep track the buttons events
public enum ButtonTypes
{
    /// <summary>
    /// Pack, Blind, Chaal and Show share their names with the isPack, isBlind, chaalToken and
    /// isShow members of MoveData.
    /// </summary>
    Pack,
    Blind,
    Chaal,
    Show,
    PreDabbo,
    Dabbo
}

// struct which jeep track of game status
// wheather is game going to start or not
public struct GameStateData {
    /// <summary>
    /// The constructor always tags this GameSateData and leaves gameStartThreshold at 0 unless a
    /// value is passed; any int, negative included, is accepted.
    /// </summary>
    private GameMessageState _messageState;
    private bool _isStart;
    private int _gameStartThreshold;

    /// <summary>
    /// Example: new GameStateData(true) yields isStart true, gameStartThreshold 0 and messageState
    /// GameSateData.
    /// </summary>
    public GameStateData(bool isStart, int gameStartThreshold = 0)
    {
        messageState = GameMessageState.GameSateData;
        _isStart = isStart;
        _gameStartThreshold = gameStartThreshold;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public bool isStart
    {
        get
        {
            return _isStart;
        }

        set
        {
            _isStart = value;
        }
    }

    public int gameStartThreshold
    {
        get
        {
            return _gameStartThreshold;
        }

        set
        {
            _gameStartThreshold = value;
        }
    }
}

// Struct which keep track of player move
public struct MoveData
{
    /// <summary>
    /// One player's action: who moved, whose turn is next, the token amount staked, and separate
    /// flags for blind, pack, timeout, show and dummy moves. The flags are independent bools, so
    /// nothing in the struct keeps, say, isPack and isShow from both being true; any rule between
    /// them is kept by whoever builds the move.
    /// </summary>
    GameMessageState _messageState;
    string _playerId;
    string _nextPlayerId;
    float _chaalToken;
    bool _isBlind;
    bool _isPack;
    bool _isTimeExpired;
    bool _isShow;
    bool _isDummyMove;

    /// <summary>
    /// The parameter isPacked feeds the isPack property, and isDummyMove defaults to false.
    /// Example: new MoveData("a", "b", 20f, true, false, false, false) stakes 20, marks a blind,
    /// non-dummy move and is tagged MoveData.
    /// </summary>
    public MoveData(string playerId, string nextPlayerId,
        float chaalToken, bool isBlind, bool isPacked, 
        bool isTimeExpired, bool isShow, bool isDummyMove = false)
    {
        _playerId = playerId;
        _nextPlayerId = nextPlayerId;
        _chaalToken = chaalToken;
        _isBlind = isBlind;
        _isPack = isPacked;
        _isTimeExpired = isTimeExpired;
        _isShow = isShow;
        _isDummyMove = isDummyMove;
        // The tag is assigned last but unconditionally, so every MoveData built through this
        // constructor reports GameMessageState.MoveData.
        _messageState = GameMessageState.MoveData;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public string playerId
    {
        get
        {
            return _playerId;
        }

        set
        {
            _playerId = value;
        }
    }

    public string nextPlayerId
    {
        get
        {
            return _nextPlayerId;
        }

        set
        {
            _nextPlayerId = value;
        }
    }

    /// <summary>
    /// Held as a float, so fractional amounts pass through unchanged.
    /// </summary>
    public float chaalToken
    {
        get
        {
            return _chaalToken;
        }

        set
        {
            _chaalToken = value;
        }
    }

    public bool isBlind
    {
        get
        {
            return _isBlind;
        }

        set
        {
            _isBlind = value;
        }
    }

    public bool isPack
    {
        get
        {
            return _isPack;
        }

        set
        {
            _isPack = value;
        }
    }

    public bool isTimeExpired
    {
        get
        {
            return _isTimeExpired;
        }

        set
        {
            _isTimeExpired = value;
        }
    }

    public bool isShow
    {
        get
        {
            return _isShow;
        }

        set
        {
            _isShow = value;
        }
    }

    public bool isDummyMove
    {
        get
        {
            return _isDummyMove;
        }

        set
        {
            _isDummyMove = value;
        }
    }
}

// Struct which only keep track of game result evaluated
// by the server. It's contain hands and also the highest
// score and the winner
public struct PlayersHandData
{
    /// <summary>
    /// Card lists keyed by a string. The struct holds only a reference to the dictionary, so
    /// copying the struct shares one dictionary, and a change to any list is seen through every
    /// copy.
    /// </summary>
    GameMessageState _messageState;
    Dictionary<string, List<int>> _playarsHands;

    /// <summary>
    /// The tag parameter has the same name as its field, so this._messageState is what reaches the
    /// field; without it the line would assign the parameter to itself. The dictionary parameter is
    /// spelled differently from _playarsHands, so it needs no this.
    /// </summary>
    public PlayersHandData(GameMessageState _messageState, Dictionary<string, List<int>> _playersHands)
    {
        _playarsHands = _playersHands;
        this._messageState = _messageState;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    /// <summary>
    /// The setter replaces the reference, without copying the dictionary.
    /// </summary>
    public Dictionary<string, List<int>> playerHands
    {
        get
        {
            return _playarsHands;
        }

        set
        {
            _playarsHands = value;
        }
    }
}

// Struct which track the chat data
public struct ChatData
{
    /// <summary>
    /// The tag comes from the caller, unlike most structs here, so the same shape can be sent as
    /// ChatData or ChatDataResponse.
    /// </summary>
    GameMessageState _messageState;
    string _chatMessage;
    bool _isPrivateChat;
    string _receiverUserID;

    /// <summary>
    /// Argument order is tag, privacy flag, receiver id, then message text; receiver and message
    /// are both strings, so swapping them still compiles.
    /// </summary>
    public ChatData(GameMessageState _messageState, bool isPrivateChat,
        string receiverUserID, string message)
    {
        // Needs this because the parameter shares the field's name.
        this._messageState = _messageState;
        _isPrivateChat = isPrivateChat;
        _chatMessage = message;
        _receiverUserID = receiverUserID;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public bool isPrivateChat
    {
        get
        {
            return _isPrivateChat;
        }

        set
        {
            _isPrivateChat = value;
        }
    }

    public string chatMessage
    {
        get
        {
            return _chatMessage;
        }

        set
        {
            _chatMessage = value;
        }
    }

    public string receiverUserID
    {
        get
        {
            return _receiverUserID;
        }

        set
        {
            _receiverUserID = value;
        }
    }
}

public struct GiftData
{
    /// <summary>
    /// A gift payload tagged GiftData, holding a private flag, the receiver's id, a GiftType and an
    /// int gift id.
    /// </summary>
    GameMessageState _messageState;
    bool _isPrivateGift;
    int _giftId;
    GiftType _giftType;
    string _recieverId;

    /// <summary>
    /// Argument order differs from field order: receiver id comes second, gift type third and the
    /// id last.
    /// </summary>
    public GiftData(bool isPrivateGift, string receiverUserID, GiftType giftType, int giftID)
    {
        _messageState = GameMessageState.GiftData;
        _giftId = giftID;
        _recieverId = receiverUserID;
        _isPrivateGift = isPrivateGift;
        _giftType = giftType;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public bool isPrivateGift
    {
        get
        {
            return _isPrivateGift;
        }

        set
        {
            _isPrivateGift = value;
        }
    }

    public int giftId
    {
        get
        {
            return _giftId;
        }

        set
        {
            _giftId = value;
        }
    }

    public GiftType giftType
    {
        get
        {
            return _giftType;
        }

        set
        {
            _giftType = value;
        }
    }

    /// <summary>
    /// The property is spelled recieverId, while the constructor parameter is receiverUserID;
    /// search for both spellings when tracing where the receiver is read.
    /// </summary>
    public string recieverId
    {
        get
        {
            return _recieverId;
        }

        set
        {
            _recieverId = value;
        }
    }
}

// Struct which keep track of the dealer id
public struct DealerData
{
    /// <summary>
    /// Tagged ChangeDealer, not a name matching the struct; holds the new dealer as an int and, in
    /// _changer, a string for who made the change.
    /// </summary>
    GameMessageState _messageState;
    private int _dealerID;
    private string _changer;

    /// <summary>
    /// The parameter spelled chager is what ends up in Changer.
    /// </summary>
    public DealerData(int dealerID, string chager)
    {
        _messageState = GameMessageState.ChangeDealer;
        _dealerID = dealerID;
        _changer = chager;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public int dealerID
    {
        get
        {
            return _dealerID;
        }

        set
        {
            _dealerID = value;
        }
    }

    public string Changer
    {
        get
        {
            return _changer;
        }

        set
        {
            _changer = value;
        }
    }
}

// Struct which keep track of the tip
public struct TipData
{
    /// <summary>
    /// A float tip amount plus the sender string, always tagged TipData.
    /// </summary>
    GameMessageState _messageState;
    float _tip;
    string _sender;

    public TipData(float tip, string sender)
    {
        _messageState = GameMessageState.TipData;
        _tip = tip;
        _sender = sender;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public float Tip
    {
        get
        {
            return _tip;
        }

        set
        {
            _tip = value;
        }
    }

    public string Sender
    {
        get
        {
            return _sender;
        }

        set
        {
            _sender = value;
        }
    }
}

// Struct which keep track of the game result
// this is on each round where step one completed
// and result evaluation will start after the shows
// handTunner will check the winner tunning
// and will add a overlay of show cards
public struct GameResultData
{
    /// <summary>
    /// Winner id and a hand status string; the constructor tags it ResultData, not GameResult.
    /// </summary>
    GameMessageState _messageState;
    string _winnerId;

    // Keep track if the the wins by show or not
    string _handStatus;

    public GameResultData(string winnerId, string handStatus)
    {
        _winnerId = winnerId;
        _messageState = GameMessageState.ResultData;
        // Assigned through the property, which writes _handStatus, so all three fields end up set.
        this.handStatus = handStatus;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public string winnerId
    {
        get
        {
            return _winnerId;
        }

        set
        {
            _winnerId = value;
        }
    }

    public string handStatus
    {
        get
        {
            return _handStatus;
        }

        set
        {
            _handStatus = value;
        }
    }
}

// Struct which keep track of thr dabbo
public struct GameDabboData
{
    /// <summary>
    /// The id of the player holding the dabbo and whether the game may start. canIStartGame
    /// defaults to true, so new GameDabboData(id) allows a start unless false is passed.
    /// </summary>
    GameMessageState _messageState;
    string _dabboUserId;
    bool _canIStartGame;

    public GameDabboData(string dabboUserId, bool canIStartGame= true)
    {
        messageState = GameMessageState.DabboData;
        // The property spelled dabbboUserId, with three b's, writes _dabboUserId.
        this.dabbboUserId = dabboUserId;
        this.canIStartGame = canIStartGame;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public string dabbboUserId
    {
        get
        {
            return _dabboUserId;
        }

        set
        {
            _dabboUserId = value;
        }
    }

    public bool canIStartGame
    {
        get
        {
            return _canIStartGame;
        }

        set
        {
            _canIStartGame = value;
        }
    }
}

// Struct which keep track of the User remaining token,
// played hands hands won only
// we have to add this as in the backedn we will only save
// in DB since the fb limits the call
// server will return this struct to the p[layer with the saved DB data
public struct UserStateData
{
    /// <summary>
    /// Running tallies for one user: tokens held and spent as floats, hands won and played as ints.
    /// </summary>
    GameMessageState _messageState;
    float _tokenHave;
    float _tokenSpent;
    int _handsPlayed;
    int _handsWon;

    /// <summary>
    /// Parameter order is amountHave, tokenSpent, handsWon, hansPlayed, so won comes before played,
    /// and both are ints, so a swap still compiles. Example: new UserStateData(500f, 100f, 3, 10)
    /// means 3 hands won out of 10 played.
    /// </summary>
    public UserStateData(float amountHave, float tokenSpent, 
        int handsWon, int hansPlayed)
    {
        // messageState and tokenHave go through their properties, the other fields are written
        // directly; each path ends in the backing field.
        messageState = GameMessageState.UserStateData;
        _tokenSpent = tokenSpent;
        tokenHave = amountHave;
        _handsWon = handsWon;
        _handsPlayed = hansPlayed;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public float tokenHave
    {
        get
        {
            return _tokenHave;
        }

        set
        {
            _tokenHave = value;
        }
    }

    public float tokenSpent
    {
        get
        {
            return _tokenSpent;
        }

        set
        {
            _tokenSpent = value;
        }
    }

    public int handsPlayed
    {
        get
        {
            return _handsPlayed;
        }

        set
        {
            _handsPlayed = value;
        }
    }

    public int handsWon
    {
        get
        {
            return _handsWon;
        }

        set
        {
            _handsWon = value;
        }
    }
}

// Struct which keep track of the player i.e standup
// if a player want to standup, he will first standup from server
// then he will be added to newly created room and will player
// at the end of each room or match.
// Each player stands up will keep track of the code as well
// we have 2 code 1. for instance standup and 2 for test
// like till next room or match
public struct GameStandUpData
{
    /// <summary>
    /// The id of a player standing up and a flag for the next-round case; isOnNextRound stays false
    /// unless the caller passes true.
    /// </summary>
    GameMessageState _messageState;
    string _leavedUserId;
    bool _isOnNextRound;

    public GameStandUpData(string leavedUserId, bool isOnNextRound = false)
    {
        _messageState = GameMessageState.StandUpData;
        _leavedUserId = leavedUserId;
        _isOnNextRound = isOnNextRound;
    }

    public GameMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public string leavedUserId
    {
        get
        {
            return _leavedUserId;
        }

        set
        {
            _leavedUserId = value;
        }
    }

    public bool isOnNextRound
    {
        get
        {
            return _isOnNextRound;
        }

        set
        {
            _isOnNextRound = value;
        }
    }
}

// Struct which keep track of the friend requets
public struct FriendRequestData
{
    /// <summary>
    /// Holds the request id, a name, the sender's name, a room id, an int boot amount and a photo
    /// link.
    /// </summary>
    GamePrivateMessageState _messageState;
    string _id;
    string _name;
    string _roomId;
    int _bootAmount;
    string _photoLink;
    string _senderName;

    /// <summary>
    /// The first four parameters (id, name, senderName, roomId) are all strings, so mixing up their
    /// order still compiles and silently swaps values.
    /// </summary>
    public FriendRequestData(string id, string name, string senderName, 
        string roomId, int bootAmount, string photoLink)
    {
        _messageState = GamePrivateMessageState.FriendRequest;
        this._id = id;
        this._name = name;
        // senderName is set through its property, the rest straight into their fields; the effect
        // is the same.
        this.senderName = senderName;
        this._roomId = roomId;
        this._bootAmount = bootAmount;
        this._photoLink = photoLink;
    }

    public GamePrivateMessageState messageState
    {
        get
        {
            return _messageState;
        }

        set
        {
            _messageState = value;
        }
    }

    public string id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
        }
    }

    public string name
    {
        get
        {
            return _name;
        }

        set
        {
            _name = value;
        }
    }

    public string senderName
    {
        get
        {
            return _senderName;
        }

        set
        {
            _senderName = value;
        }
    }

    public string roomId
    {
        get
        {
            return _roomId;
        }

        set
        {
            _roomId = value;
        }
    }

    public int bootAmount
    {
        get
        {
            return _bootAmount;
        }

        set
        {
            _bootAmount = value;
        }
    }

    public string photoLink
    {
        get
        {
            return _photoLink;
        }

        set
        {
            _photoLink = value;
        }
    }
}

// Enum which keep track of the gift types
// gifts are case sensitive and sent through the websocket
// they are basically stickers and emotions
public enum GiftType
{
    /// <summary>
    /// Values run 0 to 7 in this order. ToString gives the exact member names, such as "Sticker" or
    /// "FLAG", so renaming a member changes that text.
    /// </summary>
    Sticker,
    Emotion,
    FLAG,
    CLOTH,
    DRINK,
    FLOWER,
    FOOD,
    SMILEY
}

// Literals or static data which we send across
// the game like in player properties,
// database strings and also private chat invitation
public class Literals
{
    /// <summary>
    /// These strings equal the names of PlayerStructure properties (name, id, playerPosition,
    /// totalAmountHave, hasDabbo, profilePictureID, isPlayingAsGuest); renaming a property leaves
    /// them unchanged, so the two drift apart. Being static readonly rather than const, they cannot
    /// be used as switch case labels or attribute arguments.
    /// </summary>
    public static readonly string name = "name";
    public static readonly string id = "id";
    public static readonly string playerPosition = "playerPosition";
    public static readonly string totalAmountHave = "totalAmountHave";
    public static readonly string hasDabbo = "hasDabbo";
    public static readonly string profilePictureID = "profilePictureID";
    public static readonly string isPlayingAsGuest = "isPlayingAsGuest";

    // These two are database api id and the secret passskey
    public static readonly string API_KEY = "YOUR_API_KEY";
    public static readonly string SECRET_KEY = "YOUR_SECRET_KEY";

    // Database name and the collection name
    public static readonly string DB_NAME = "TeenPati";
    public static readonly string DB_COLLECTION = "FacebookUsers";

    public static readonly string FB_ID = "FACEBOOK_ID";
    public static readonly string USER_SCORE = "USER_SCORE";

    /// <summary>
    /// Text shown to the user; nothing here branches on these values.
    /// </summary>
    public static readonly string NETWORk_CONNECT_MESSAGE = "Sign In To The Network";
    public static readonly string JOINING_ROOM_MESSAGE = "Joining room";
    public static readonly string FB_CONNECT_MESSAGE = "Sign In To The Facebook..";
    public static readonly string PLEASE_WAIT = "Please wait";
    public static readonly string CONTROL_PANEL = "GameButton";
    public static readonly string PROGRESS_POPUP = "Popup";
    public static readonly string DABBO = "Dabbo";
}

// This is the player structure, which keep track of
// all player properties
public struct PlayerStructure
{
    /// <summary>
    /// A per-player record. The constructor sets only eight properties (id, name, playerPosition,
    /// playerLocalPosition, totalAmountHave, isPlayingAsGuest, profilePictureID, roomId); every
    /// other field keeps its default of null, false or 0 until assigned.
    /// </summary>
    private string _id;
    private string _facebookId;
    private string _roomId;
    private int _playerPosition;
    private int _playerLocalPosition;
    private bool _hasDabbo;
    private bool _isMyTurn;
    private bool _isPlaying;

    private string _name;
    private string _firstName;
    private string _lastName;
    private string _email;

    private float _totalTokenHave;
    private float _tokenSpent;

    private int _level;
    private int _bootAmount;
    private int _blindLimit;
    private int _currentBlind;
    private int _timerLimit;
    private int _currentTimerTick;
    private bool _isPlayingAsGuest;

    /// <summary>
    /// Stored as a string here, while DataManager.ProfilePictureID is an int, so moving a value
    /// between them needs a conversion.
    /// </summary>
    private string _profilePictureID;

    // User history data.
    private int _handsWon;
    private int _handsPlayed;

    /// <summary>
    /// roomId defaults to an empty string, not null. Example: new PlayerStructure("p1", "name", 0,
    /// 0, 30000f, true, "1") leaves roomId as "" but facebookId null and bootAmount 0.
    /// </summary>
    public PlayerStructure(string id, string userName, int playerPos, int playerLocalPos,
    float amountHave, bool isPlayingAsGuest, string profilePicture, string roomId= "")
    {
        this.id = id;
        name = userName;
        playerPosition = playerPos;
        playerLocalPosition = playerLocalPos;
        totalAmountHave = amountHave;
        this.isPlayingAsGuest = isPlayingAsGuest;
        profilePictureID = profilePicture;
        this.roomId = roomId;
    }

    public string id
    {
        get
        {
            return _id;
        }

        set
        {
            _id = value;
        }
    }

    public string facebookId
    {
        get
        {
            return _facebookId;
        }

        set
        {
            _facebookId = value;
        }
    }

    public string roomId
    {
        get
        {
            return _roomId;
        }

        set
        {
            _roomId = value;
        }
    }

    public int playerPosition
    {
        get
        {
            return _playerPosition;
        }

        set
        {
            _playerPosition = value;
        }
    }

    public int playerLocalPosition
    {
        get
        {
            return _playerLocalPosition;
        }

        set
        {
            _playerLocalPosition = value;
        }
    }

    public bool hasDabbo
    {
        get
        {
            return _hasDabbo;
        }

        set
        {
            _hasDabbo = value;
        }
    }

    public bool isMyTurn
    {
        get
        {
            return _isMyTurn;
        }

        set
        {
            _isMyTurn = value;
        }
    }

    public bool isPlaying
    {
        get
        {
            return _isPlaying;
        }

        set
        {
            _isPlaying = value;
        }
    }

    public string name
    {
        get
        {
            return _name;
        }

        set
        {
            _name = value;
        }
    }

    public string firstName
    {
        get
        {
            return _firstName;
        }

        set
        {
            _firstName = value;
        }
    }

    public string lastName
    {
        get
        {
            return _lastName;
        }

        set
        {
            _lastName = value;
        }
    }

    public string email
    {
        get
        {
            return _email;
        }

        set
        {
            _email = value;
        }
    }

    /// <summary>
    /// Reads and writes _totalTokenHave. As with any property of a struct, changing it on a copy
    /// taken from a list or another property leaves the stored value untouched until the copy is
    /// written back.
    /// </summary>
    public float totalAmountHave
    {
        get
        {
            return _totalTokenHave;
        }

        set
        {
            _totalTokenHave = value;
        }
    }

    public float tokenSpent
    {
        get
        {
            return _tokenSpent;
        }

        set
        {
            _tokenSpent = value;
        }
    }

    public int level
    {
        get
        {
            return _level;
        }

        set
        {
            _level = value;
        }
    }

    public int bootAmount
    {
        get
        {
            return _bootAmount;
        }

        set
        {
            _bootAmount = value;
        }
    }

    /// <summary>
    /// Property and field names differ: blindThreshold wraps _blindLimit, timerThreshold wraps
    /// _timerLimit and currentTimerTime wraps _currentTimerTick.
    /// </summary>
    public int blindThreshold
    {
        get
        {
            return _blindLimit;
        }

        set
        {
            _blindLimit = value;
        }
    }

    public int currentBlind
    {
        get
        {
            return _currentBlind;
        }

        set
        {
            _currentBlind = value;
        }
    }

    public int timerThreshold
    {
        get
        {
            return _timerLimit;
        }

        set
        {
            _timerLimit = value;
        }
    }

    public int currentTimerTime
    {
        get
        {
            return _currentTimerTick;
        }

        set
        {
            _currentTimerTick = value;
        }
    }

    public bool isPlayingAsGuest
    {
        get
        {
            return _isPlayingAsGuest;
        }

        set
        {
            _isPlayingAsGuest = value;
        }
    }

    public string profilePictureID
    {
        get
        {
            return _profilePictureID;
        }

        set
        {
            _profilePictureID = value;
        }
    }

    /// <summary>
    /// These mirror UserStateData.handsWon and handsPlayed, but nothing here copies values between
    /// the two structs.
    /// </summary>
    public int handsWon
    {
        get
        {
            return _handsWon;
        }

        set
        {
            _handsWon = value;
        }
    }

    public int handsPlayed
    {
        get
        {
            return _handsPlayed;
        }

        set
        {
            _handsPlayed = value;
        }
    }
}
