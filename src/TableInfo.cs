/*
 * Holds the table's money state: the pot shown in gameAmountView, the limits derived from the boot
 * amount, and the hands generated for each player id. The pot returns to zero when the boot is
 * collected, when game state data arrives and when the player leaves the table; leaving also
 * destroys every stored hand. GetWinner keeps only the hands of players GameManager reports as
 * playing and returns every one tied at the highest biteValue. The setup methods push the boot
 * amount into GameManager as both the current and the minimum chaal.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableInfo : Singleton<TableInfo>
{

    #region Private Vars
    public BaseView gameAmountView;
    public tk2dTextMesh gameAmountText;

	private float _gameAmount;
    private float _bootAmount; // Directly related to Boot
    private float _maxBlindLimit; //Max Blind unseen limit

    private float _blindAmountLimit; //Blind Amount Limit
	private float _maxChal ; // ChalLimit is max limit to bid amount	
	private float _potLimit;

    /// <summary>
    /// Keyed by player id; each value is the BiteValue on that player's bite object, which the
    /// removal methods destroy.
    /// </summary>
    private Dictionary<string, BiteValue> _generatedHands = new Dictionary<string, BiteValue>();
    #endregion

    #region Public Vars

	/// <summary>
	/// Setting the pot also rewrites the on-screen text, so 150 shows as "$ 150"; every change to
	/// the pot in this class passes through this setter.
	/// </summary>
	public float GameAmount {
		get { return _gameAmount; }
		set { 
			_gameAmount = value;
			gameAmountText.text = "$ " +  _gameAmount;
		}
	}

	public float BootAmount {
		get { return _bootAmount; }
		set { _bootAmount = value; }
	}

	public float MaxBlindLimit {
		get { return _maxBlindLimit; }
		set { _maxBlindLimit = value; }
	}

	public float BlindAmountLimit {
		get { return _blindAmountLimit; }
		set { _blindAmountLimit = value; }
	}

	public float MaxChal {
		get { return _maxChal; }
		set { _maxChal = value; }
	}

	public float TablePotLimit {
		get { return _potLimit; }
		set { _potLimit = value; }
	}

    public Dictionary<string, BiteValue> generatedHands
    {
        get { return _generatedHands; }
        set { _generatedHands = value; }
    }

    #endregion
   

    #region Event Handlers

    /// <summary>
    /// Handlers stay attached only while the component is enabled.
    /// </summary>
    void OnEnable()
	{
		ConnectionRequestDelegate.onConnectToNetwork += OnConnectToNetwork;
        GameDelegate.onCollectBootAmount += OnCollectBootAmount;
        GameNetworkMessageDelegate.onGameStateDataReceived += OnGameStateDataReceived;
        GameDelegate.onleaveTheTable += OnLeaveTheTable;


    }

    void OnDisable()
	{
		ConnectionRequestDelegate.onConnectToNetwork -= OnConnectToNetwork;
        GameDelegate.onCollectBootAmount -= OnCollectBootAmount;
        GameNetworkMessageDelegate.onGameStateDataReceived -= OnGameStateDataReceived;
        GameDelegate.onleaveTheTable -= OnLeaveTheTable;
    }
    #endregion

    #region Unity Methods

    void Awake()
	{
    }

    // Use this for initialization
    void Start()
    {
    }


    #endregion
    #region Deletage Callbacks
    public void OnCollectBootAmount()
    {
        GameAmount = 0;
        gameAmountView.ShowView();
    }

    void OnGameStateDataReceived(GameStateData gameStateData)
    {
        GameAmount = 0;
    }

    void OnLeaveTheTable()
    {
        ClearAllHands();
        GameAmount = 0;
    }


    #endregion
    #region Public Methods

    public void IncrementGameAmount(float amount)
    {
        GameAmount += amount;
    }

    public Dictionary<string, BiteValue> GetWinner()
    {
        Dictionary<string, BiteValue> lastPlayedPlayers = GetLastPlayingHands(generatedHands);
        Dictionary<string, BiteValue> winnersList = GetBiggerVal(lastPlayedPlayers);
        return winnersList;
    }

    /// <summary>
    /// Returns every entry tied for the highest biteValue: a greater value clears the result and
    /// starts over, while an equal value is added alongside. For A = 5, B = 9 and C = 9 it returns
    /// B and C, and for empty input it returns an empty dictionary.
    /// </summary>
    public Dictionary<string, BiteValue> GetBiggerVal(Dictionary<string, BiteValue> bites)
    {
        Dictionary<string, BiteValue> cardList = new Dictionary<string, BiteValue>();
        string currentMaxKey = string.Empty;
        foreach (KeyValuePair<string, BiteValue> bite in bites)
        {
            if (cardList.Count == 0)
            {
                cardList.Add(bite.Key, bite.Value);
                currentMaxKey = bite.Key;
            }
            else
            {
                if (cardList[currentMaxKey].biteValue < bite.Value.biteValue)
                {
                    cardList.Clear();
                    cardList.Add(bite.Key, bite.Value);
                    currentMaxKey = bite.Key;
                }
                else if (cardList[currentMaxKey].biteValue == bite.Value.biteValue)
                {
                    cardList.Add(bite.Key, bite.Value);
                    currentMaxKey = bite.Key;
                }
            }
        }
        return cardList;
    }



    /// <summary>
    /// Uses a fixed boot of 50 and derives the other limits from it; MaxBlindLimit is 5 and the
    /// blind amount limit is half the max chaal.
    /// </summary>
    public void SetTableProperties()
    {
        float amt = GetAmount();

		BootAmount = 50;
		MaxChal = Utility.GetMaxChaalAmount(BootAmount);
		TablePotLimit = Utility.GetPotLimit(BootAmount);
		

        MaxBlindLimit = 5;
        BlindAmountLimit = MaxChal / 2;
        GameManager.Instance.currentChaalAmount = BootAmount;
        GameManager.Instance.minimumChaalAmount = BootAmount;
    }
    
    /// <summary>
    /// Same derivation as SetTableProperties, only with the boot amount passed in.
    /// </summary>
    public void SetTablePropertiesOnBootAmount( int booAmount )
    {
        BootAmount = booAmount;
        MaxChal = Utility.GetMaxChaalAmount( BootAmount );
        TablePotLimit = Utility.GetPotLimit( BootAmount );


        MaxBlindLimit = 5;
        BlindAmountLimit = MaxChal / 2;
        GameManager.Instance.currentChaalAmount = BootAmount;
        GameManager.Instance.minimumChaalAmount = BootAmount;
        
    }

    /// <summary>
    /// The keys are copied first so the loop reads a fixed list. Unity's null check treats
    /// destroyed objects as null, so entries whose bite is already gone are skipped before the
    /// dictionary is emptied.
    /// </summary>
    public void ClearAllHands()
    {
        List<string> playerIds = new List<string>(_generatedHands.Keys);
        foreach (string playerId in playerIds)
        {
            if (_generatedHands[playerId] != null)
            {
                Destroy(_generatedHands[playerId].gameObject);
            }
           
        }
        _generatedHands.Clear();
    }

    /// <summary>
    /// Unknown ids are ignored, and a known id is removed even if its bite object is already
    /// destroyed.
    /// </summary>
    public void RemoveHand(string playerId)
    {
        if (_generatedHands.ContainsKey(playerId))
        {
             if (_generatedHands[playerId] != null)
            {
                Destroy(_generatedHands[playerId].gameObject);
            }
            _generatedHands.Remove(playerId);
        }
    }

    /// <summary>
    /// Filters by GameManager.GetIsPlaying, so hands of players who are no longer playing drop out
    /// of the winner check.
    /// </summary>
    private Dictionary<string, BiteValue> GetLastPlayingHands(Dictionary<string, BiteValue> bites)
    {
        Dictionary<string, BiteValue> cardList = new Dictionary<string, BiteValue>();
        foreach (KeyValuePair<string, BiteValue> bite in bites)
        {
            if (GameManager.Instance.GetIsPlaying(bite.Key))
            {
                cardList.Add(bite.Key, bite.Value);
            }
        }
        return cardList;
    }

    #endregion

    void OnConnectToNetwork(GameNetworkConnectionState state)
	{
		if(Utility.IsValidNetworkConnectionState(state))
		{}
	}

	/// <summary>
	/// Reads the local player's total amount from GameManager.
	/// </summary>
	public float  GetAmount()
	{
		return GameManager.Instance.iam.totalAmountHave;
	}
}
