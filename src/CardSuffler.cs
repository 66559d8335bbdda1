/*
 * Runs the dealing side of a round: a countdown, sending hands, collecting the boot, then flying
 * one shared card object out to each seat. SuffleCard starts WaitForRoundToStart. If more than one
 * player has joined, that coroutine calls SendPlayerHandsData, raises the boot collection event
 * and starts StartSuffling, which waits for each SuffleSingleCard before the next and raises the
 * shuffling-over event at the end. The component also tracks the current dealer sprite, tips and
 * dealing start time, which are reset on enable and on a dealer change message. It animates tip
 * and winnings labels copied from tipBox, and subscribes to network and room events only while
 * enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client.events;
using Core;
using Newtonsoft.Json;
using UnityEngine;

public class CardSuffler : Singleton<CardSuffler> {
    public BaseView roundTextView;
    public tk2dTextMesh roundTextMessage;

    public List<PlayerSit> playersSit;

    public Transform card;

    public SpriteRenderer dealerRenderer;
    public Sprite[] girls;

    public GameObject tipBox;
    public GameObject dealerMessage;
    
    internal float dealerTips;
    internal float dealingStartTime;

    internal int dealergirlID;

    #region Initial Position vars

    /// <summary>
    /// Start pose of the animated card, captured in Awake so that every dealt card flies from the
    /// same spot.
    /// </summary>
    private Vector3 cardStartPos;
    private Vector3 cardStarRotation;
    #endregion

	// Use this for initialization
	private void Awake()
    {
        cardStartPos = card.position;
        cardStarRotation = card.eulerAngles;
    }
	
    // Update is called once per frame
    private void Update () {
        if ( Input.GetMouseButtonDown( 0 ) && Singleton<UIManager1>.Instance.totalJoinedUsers >1)
        {
        }
	}

    #region Event Handler

    /// <summary>
    /// Each enable resets the dealer to the first sprite with zero tips, and this also happens when
    /// StopAllGameCoroutines toggles the object.
    /// </summary>
    void OnEnable()
    {
        dealerMessage.SetActive(false);
        dealerTips = 0;
        dealergirlID = 0;
        dealingStartTime = Time.time;
        dealerRenderer.sprite = girls[0];
        GameNetworkMessageDelegate.onChangeDealer += OnChangerDealer;
        NotifyDelegate.onUserLeftRoom += OnUserLeftRoom;
    }

    void OnDisable()
    {
        GameNetworkMessageDelegate.onChangeDealer -= OnChangerDealer;
        NotifyDelegate.onUserLeftRoom -= OnUserLeftRoom;
    }
    #endregion

    #region Public Methods
    public void SuffleCard(int gameStartThreshold)
    {
        // The coroutine is started by name, so it can also be stopped by name; the argument is the
        // countdown length in seconds.
        StartCoroutine("WaitForRoundToStart", gameStartThreshold);
    }

    /// <summary>
    /// Deactivating the GameObject stops every coroutine running on this MonoBehaviour. Turning it
    /// back on runs OnDisable and then OnEnable, which resubscribes the events and resets dealer
    /// tips and sprite.
    /// </summary>
    public void StopAllGameCoroutines()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns 1-based seat positions in dealing order, relative to the user from GetDabooPlayer.
    /// Playing seats after that user's position come first in ascending order, then the seats
    /// before it, and that user's own seat comes last. With that user at 3 and players at 1, 2, 4
    /// and 5, the order is 4, 5, 1, 2, 3. A player sharing that user's position is left out.
    /// </summary>
    public List<int> GetSufflingSitIndexOrder()
    {
        List<int> playersSitIndex = new List<int>();
        
        var dabboUser = GameManager.Instance.GetDabooPlayer();

        foreach (var player in GameManager.Instance.joinedPlayers)
        {
            if (player.Value.id.Equals(dabboUser.id))
            {
                continue;
            }
            if (player.Value.isPlaying)
            {
                playersSitIndex.Add(player.Value.playerLocalPosition);
            }
        }

        playersSitIndex.Sort();

        List<int> sitOrder = new List<int>();

        foreach (var index in playersSitIndex)
        {
            if(dabboUser.playerLocalPosition < index)
            {
                sitOrder.Add(index);
            }
        }
        var sitsToSuffle = sitOrder.Count;
        foreach (var index in playersSitIndex)
        {
            if (dabboUser.playerLocalPosition > index)
            {
                sitOrder.Add(index);
            }
        }

        sitOrder.Add(dabboUser.playerLocalPosition);

        return sitOrder;
    }

    /// <summary>
    /// Only a client that has joined the room and whose own player has hasDabbo set builds hands;
    /// any other client returns at once.
    /// </summary>
    public void SendPlayerHandsData()
    {
        //Generate the hand of each player
        if (!GameManager.Instance.isIamJoinedInRoom || !GameManager.Instance.joinedPlayers[GameManager.Instance.iam.id].hasDabbo)
        {
            return;
        }
        List<string> playerList = new List<string>();

        foreach (var player in GameManager.Instance.joinedPlayers)
        {
            if (player.Value.isPlaying)
            {
                playerList.Add(player.Key);
            }
        }
        // Hands cover only players marked isPlaying. The dictionary of three card numbers per
        // player is serialized to JSON and sent through appwarp's SendChat.
        PlayersHandData pData = new PlayersHandData(GameMessageState.HandsData, CardGenerator.instance.GetHands(playerList));
        var jsonData = JsonConvert.SerializeObject(pData);
        appwarp.GetInstance().SendChat(jsonData);
    }

    public void CollectBootAmount()
    {
        GameDelegate.RaiseOnCollectBootAmount();
    }

    public void SendTip(string tipSender, float tipAmount, Transform source)
    {
        dealerTips += tipAmount;
        var tipObj = GameObject.Instantiate(tipBox);
        tipObj.transform.parent = this.transform;
        tipObj.transform.position = source.position;
        // The amount is shown truncated to a whole number, so 12.75 shows as "12".
        tipObj.GetComponent<tk2dTextMesh>().text = "" + (long)tipAmount;
        tipObj.SetActive(true);

        // The label glides from the sender to this object while the dealer message names the
        // sender for two seconds.
        StartCoroutine(SendTipAnimation(2, tipObj.transform, source));
        dealerMessage.GetComponent<tk2dTextMesh>().text = tipSender + " Thanks For The Tip";
        StartCoroutine(DealerMessageWait());
    }

    public void StartWinnerAmountAnimation(Transform target)
    {
        var moneyObj = GameObject.Instantiate(tipBox);
        moneyObj.transform.parent = this.transform;
        moneyObj.transform.position = TableInfo.Instance.gameAmountView.transform.position;
        moneyObj.GetComponent<tk2dTextMesh>().text = "" + (long)(TableInfo.Instance.GameAmount);
        moneyObj.SetActive(true);

        StartCoroutine(SendWinnerAmountAnimation(2, moneyObj.transform, TableInfo.Instance.gameAmountView.transform, target));
    }
    #endregion

    #region Coroutines
    /// <summary>
    /// With second = 3 the text reads "Round Starts In 2 Second", then 1, then 0, one step per
    /// second, and the view appears after the first second. Nothing further happens unless
    /// joinedPlayers holds more than one player when the countdown ends.
    /// </summary>
    IEnumerator WaitForRoundToStart(int second)
    {
        roundTextMessage.text = "";
        for (int i = 1; i <= second; i++)
        {
            yield return new WaitForSeconds(1);
            roundTextMessage.text = "";
            roundTextMessage.text = "Round Starts In " + (second - i) + " Second";
            if(i == 1)
            {
                roundTextView.ShowView();
            }
        }
        //Start the suffling right after the preTime to start the next game
        if (GameManager.Instance.joinedPlayers.Count > 1)
        {
            // Hands are sent before the boot is collected and before any card animation starts.
            SendPlayerHandsData();
            yield return new WaitForSeconds(1);
            roundTextMessage.text = "";
            roundTextMessage.text = "Collecting Boot Amount";
            yield return new WaitForSeconds(0.5F);
            roundTextView.HideView();
            

            CollectBootAmount();
            yield return new WaitForSeconds(1);
            // Like the countdown, this coroutine is started by name, about 2.5 seconds after the
            // hands were sent.
            StartCoroutine("StartSuffling");
        }
    }

    IEnumerator StartSuffling()
    {
        if (GameManager.Instance.joinedPlayers.Count > 1)
        {
            List<int> sufflingOrder = GetSufflingSitIndexOrder();

            // Three passes deal one card per seat per pass, so each seat gets card 0, then 1, then
            // 2. Seat numbers are 1-based, hence index - 1.
            for (int i = 0; i < 3; i++)
            {
                foreach (var index in sufflingOrder)
                {
                    PlayerSit sit = playersSit[index - 1];
                    // Yielding on the nested coroutine makes each card finish its flight before
                    // the next one starts.
                    yield return StartCoroutine("SuffleSingleCard", sit.GetCardTransform(i));
                }
            }
        }
        // The player count is checked again, so the shuffling-over event fires only if more than
        // one player is joined at the end.
        if (GameManager.Instance.joinedPlayers.Count > 1)
        {
            GameDelegate.RaiseOnCardShufflingOver();
        }
    }
  

    /// <summary>
    /// The single animated card is reset and flown to targetCard over 0.2 seconds (t rises by 5 per
    /// second) while spinning 0 to 360 degrees on z. It is then hidden and the seat's own card is
    /// shown in its place. On the last frame t can pass 1, but Lerp clamps it.
    /// </summary>
    IEnumerator SuffleSingleCard(Transform targetCard)
    {
        float time = 0.2f;
        card.position = cardStartPos;
        card.eulerAngles = cardStarRotation;
        card.gameObject.SetActive(true);
        float i = 0.0f;
        float rate = 1.0f / time;
        Vector3 fromPos = card.position;
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            card.position = Vector3.Lerp(fromPos, targetCard.position, i);
            card.eulerAngles = new Vector3(0, 0, Mathf.Lerp(0, 360, i));
            yield return 0;
        }
        card.gameObject.SetActive(false);
        targetCard.gameObject.SetActive(true);
    }

    IEnumerator SendTipAnimation(float time, Transform targetObject, Transform source)
    {
        // Destroy is scheduled for time + 1 seconds. With time 2 the label waits 0.5 s, moves for
        // 2 s and stays about half a second before it is removed.
        Destroy(targetObject.gameObject, time + 1);
        float i = 0.0f;
        float rate = 1.0f / time;
        yield return new WaitForSeconds(0.5f);
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            targetObject.transform.position = Vector3.Lerp(source.position, this.transform.position, i);
            yield return 0;
        }
    }

    IEnumerator SendWinnerAmountAnimation(float time, Transform targetObject, Transform from, Transform to)
    {
        // Same timing as the tip: a half-second pause, a move from the pot view to the target over
        // time seconds, and removal at time + 1.
        Destroy(targetObject.gameObject, time + 1);
        float i = 0.0f;
        float rate = 1.0f / time;
        yield return new WaitForSeconds(0.5f);
        while (i < 1.0f)
        {
            i += rate * Time.deltaTime;
            targetObject.transform.position = Vector3.Lerp(from.position, to.position, i);
            yield return 0;
        }
    }

    IEnumerator DealerMessageWait()
    {
        dealerMessage.SetActive(true);
        yield return new WaitForSeconds(2);
        dealerMessage.SetActive(false);
    }

#endregion

    #region Event Function
    public void OnGirl()
    {
        UIManager1.Instance.dealerView.ShowView();
    }

    /// <summary>
    /// Dealer ids outside the girls array are ignored. A valid change queues two popup lines, swaps
    /// the sprite and restarts tips and dealing time for the new dealer.
    /// </summary>
    public void OnChangerDealer(DealerData dealerData)
    {
        Debug.Log(dealerData.dealerID + " : " + dealerData.Changer);
        if (dealerData.dealerID < 0 || dealerData.dealerID >= girls.Length)
        {
            return;
        }
        PopupManager.instance.longMessageList.Add(dealerData.Changer + " Has Requested To Change Dealer");
        PopupManager.instance.longMessageList.Add(girls[dealerData.dealerID].name + " Now Dealing On Table");
        dealerRenderer.sprite = girls[dealerData.dealerID];
        dealerTips = 0;
        dealingStartTime = Time.time;
        dealergirlID = dealerData.dealerID;
    }

    /// <summary>
    /// If the countdown is still running, its next tick replaces this text.
    /// </summary>
    public void OnUserLeftRoom(RoomData roomData, string username)
    {
        if (roundTextView.gameObject.activeSelf)
        {
            roundTextMessage.text = "Waiting for other user";
        }
    }
    #endregion

}
