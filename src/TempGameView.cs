/*
 * Shows a card-table seat layout, tracks who sits where, and runs a per-turn countdown.
 * InitializePlayerList turns each seat transform into an entry keyed by a 1-based seat number,
 * holding that seat's name label and sit button. It must run before any other seat method, and
 * UIManager calls it from its Awake. Seats are filled and cleared either by searching the name
 * labels or by seat number, and an empty seat's label reads "unknown". The seat buttons record the
 * chosen seat and hand off to UIManager to join the room. SetTurn moves a glow marker onto the
 * current player's seat and restarts a countdown coroutine that drains the energy bar over
 * playerMoveTime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TempGameView : BaseView
{

	//-----------------------------------------------------------------
	public Transform[] playersList;
	public Transform glowTransform;
	public tk2dTextMesh gameStateLabel;
	public EnergyBar timerProgressBar;
	/// <summary>
	/// Keys are seat numbers 1..playersList.Length, and each value holds the entries "name"
	/// (tk2dTextMesh) and "sitButton" (GameObject).
	/// </summary>
	internal Dictionary<int,Dictionary<string,object>> completePlayersList = new Dictionary<int,Dictionary<string, object>>();
	private int _sitIndex;
	public int sitIndex
	{
			set
			{	
				// The GameManager flag is set on every assignment, even if the seat number is
				// unchanged.
				Singleton<GameManager>.Instance.isPlaceSelectedInTable = true;
				_sitIndex = value;
				
			}
			get
			{
				return _sitIndex;	
			}
	}
	private bool isTimerStart;
	private float timerValue;
	private bool isPlayerListInit;

	//-----------------------------------------------------------------

	public override void Awake()
	{
		base.Awake();
		
	}
	public override void Start()
	{
		base.Start();
		// The bar's maximum is set to the move time, in the same units ProcessTimer divides by.
		timerProgressBar.SetValueMax(Singleton<GameManager>.Instance.playerMoveTime);

	}
	public override void OnEnable()
	{
		base.OnEnable();
		// Hides the glow, state label and timer both when the view is shown and when it is hidden,
		// so each showing starts with them hidden.
		SetScriptFixtures();
	}
	public override void OnDisable()
	{
		base.OnDisable();
		SetScriptFixtures();
	}
	public override void Update()
	{
		base.Update();

		if (isTimerStart)
		{
			timerProgressBar.ValueF = timerValue;
			Debug.Log(timerValue);
		}
	}

	public void InitializePlayerList()
	{
		int totalPlayers = playersList.Length;
		// The flag stops a second call from calling Add with an existing key, which would throw.
		// An empty playersList leaves the flag unset, so a later call can still build the list.
		if (!isPlayerListInit && totalPlayers>0)
		{
			isPlayerListInit = true;
			for(int counter = 0;counter < totalPlayers;counter++)
			{
				Dictionary<string,object> playerContainer = new Dictionary<string, object>();
				// Each seat transform needs children named "Name" and "BasicButton", otherwise
				// GetComponent or .gameObject is reached through a null and throws.
				tk2dTextMesh playerNameLabel = playersList[counter].FindChild("Name").GetComponent<tk2dTextMesh>();
				playerNameLabel.text = "unknown";
				playerContainer.Add("name",playerNameLabel);
				playerContainer.Add("sitButton", playersList[counter].FindChild("BasicButton").gameObject);
				// counter+1 makes keys 1-based, so six transforms give keys 1..6, matching
				// OnOne..OnSix.
				completePlayersList.Add(counter+1,playerContainer);
			}
		}
	}

	public void GetMyNameOnTop()
	{
		Dictionary<int,Dictionary<string,object>> tempPlayerList = new Dictionary<int, Dictionary<string,object>>();
		foreach (KeyValuePair<int,Dictionary<string, object>> player in completePlayersList)
		{
			tk2dTextMesh playerNameLabel = player.Value["name"] as tk2dTextMesh;
			if (playerNameLabel.text.Equals(appwarp.GetInstance().username))
			{
				break;
			}
		}
	}

	public void AddPlayer(string playerName)
	{
		// Fills the first seat whose label still reads "unknown", in the dictionary's enumeration
		// order. If every seat is taken, the name is dropped.
		foreach (KeyValuePair<int,Dictionary<string, object>> player in completePlayersList)
		{
			tk2dTextMesh playerNameLabel = player.Value["name"] as tk2dTextMesh;
			if (playerNameLabel.text.Equals("unknown"))
			{
				playerNameLabel.text = playerName;
				break;
			}
		}
	}
	public void RemovePlayer(string playerName)
	{
		// Only the first label matching the name is cleared, so a duplicate name stays on a second
		// seat.
		foreach(KeyValuePair<int,Dictionary<string,object>> player in completePlayersList)
		{
			tk2dTextMesh playerNameLabel = player.Value["name"] as tk2dTextMesh;
			if (playerNameLabel.text.Equals(playerName))
			{
				playerNameLabel.text = "unknown";
				break;
			}
		}
	}

	public void ClearJoinedPlayersView()
	{
		
			foreach(KeyValuePair<int,Dictionary<string,object>> player in completePlayersList)
		{
			tk2dTextMesh playerNameLabel = player.Value["name"] as tk2dTextMesh;
				playerNameLabel.text = "unknown";
			}	
	}

	public void SetJoinedPlayersSit(Dictionary<string,PlayerStructure> joinedPlayers)
	{

		foreach(KeyValuePair<string,PlayerStructure> player in joinedPlayers)
		{
			// The indexer throws KeyNotFoundException if playerLocalPosition is not a seat number
			// from 1 to the seat count.
			Dictionary<string,object> eachPlayer = completePlayersList[player.Value.playerLocalPosition];
			GameObject sitButton = eachPlayer["sitButton"] as GameObject;
			sitButton.SetActive(false);
			tk2dTextMesh playerName = eachPlayer["name"] as tk2dTextMesh;
			playerName.text = player.Value.name;

		}
	}

	public void AddPlayerToSeat(PlayerStructure player, int atWhichSeat)
	{
			// Unlike AddPlayer, this targets a fixed seat and also hides that seat's sit button.
			Dictionary<string,object> eachPlayer = completePlayersList[atWhichSeat];
			GameObject sitButton = eachPlayer["sitButton"] as GameObject;
			sitButton.SetActive(false);
			tk2dTextMesh playerName = eachPlayer["name"] as tk2dTextMesh;
			playerName.text = player.name;
	}

	public void RemovePlayerFromSit(int seatIndex)
	{
			Dictionary<string,object> eachPlayer = completePlayersList[seatIndex];
			GameObject sitButton = eachPlayer["sitButton"] as GameObject;
			// Showing the sit button again lets the freed seat be chosen.
			sitButton.SetActive(true);
			tk2dTextMesh playerName = eachPlayer["name"] as tk2dTextMesh;
			playerName.text = "unknown";
	}
		

	public void SetTurn(string playerName)
	{
		int playerIndex = GetPlayerIndex(playerName);
		Debug.Log(playerIndex);
		// A name not on any label gives -1, and the turn change is then ignored.
		if (playerIndex >= 0)
		{
			// The running countdown is stopped before the new one starts, so two coroutines never
			// drive the bar at once.
			StopTimer();
			HighlightPlayer(playerIndex);
			StartTimer();
		}
		
	}

	public void StopTimer()
	{
		isTimerStart = false;
		if (timerProgressBar.gameObject.activeSelf)
		{
			timerProgressBar.gameObject.SetActive(false);
		}
		// The coroutine was started by name, so it can be stopped by the same string.
		StopCoroutine("ProcessTimer");
		timerProgressBar.ValueF = 0;
	}

	//UI Buttons Event-----------------------------------------
	#region UI button
	public void OnOne()
	{
		sitIndex = 1;
		// The seat buttons differ only in the seat number they store.
		ToggleVisibilityOfPlayersSitButton(false);
	}
	public void OnTwo()
	{
		sitIndex = 2;
		ToggleVisibilityOfPlayersSitButton(false);
	}
	public void OnThree()
	{
		sitIndex = 3;
		ToggleVisibilityOfPlayersSitButton(false);
	}
	public void OnFour()
	{
		sitIndex = 4;
		ToggleVisibilityOfPlayersSitButton(false);
	}
	public void OnFive()
	{
		sitIndex = 5;
		ToggleVisibilityOfPlayersSitButton(false);
	}
	public void OnSix()
	{
		sitIndex = 6;
		ToggleVisibilityOfPlayersSitButton(false);
	}
	#endregion
	//---------------------------------------------------------

	private int GetPlayerIndex(string playerName)
	{
		foreach (KeyValuePair<int,Dictionary<string, object>> player in completePlayersList)
		{
			tk2dTextMesh playerNameLabel = player.Value["name"] as tk2dTextMesh;
			if (playerNameLabel.text.Equals(playerName))
			{
				// Returns the 1-based seat key rather than an array index.
				return player.Key;
			}
		}
		return -1;
	}
	private void SetScriptFixtures()
	{
		if (glowTransform.gameObject.activeSelf)
		{
			glowTransform.gameObject.SetActive(false);
		}
		if (gameStateLabel.gameObject.activeSelf)
		{
			gameStateLabel.gameObject.SetActive(false);
		}

		if (timerProgressBar.gameObject.activeSelf)
		{
			timerProgressBar.gameObject.SetActive(false);
		}
	}

	private void ToggleVisibilityOfPlayersSitButton(bool visible)
	{
		// The chosen seat goes to GameManager before UIManager sends the player data and starts
		// the join request.
		Singleton<GameManager>.Instance.SetMySitIndex(sitIndex);
		foreach(KeyValuePair<int,Dictionary<string, object>> player in completePlayersList)
		{
			GameObject tempButton = player.Value["sitButton"] as GameObject;
			tempButton.SetActive(visible);
		}
		Singleton<UIManager>.Instance.JoinOnSitButtonClick();
	}

	private void HighlightPlayer(int playerIndex)
	{
		// Seat keys are 1-based, so seat 3 parents the glow to playersList[2]. Zeroing
		// localPosition puts the glow on that seat's origin.
		glowTransform.parent = playersList[playerIndex - 1];
		glowTransform.localPosition = Vector3.zero;
		if(!glowTransform.gameObject.activeSelf)
		{
			glowTransform.gameObject.SetActive(true);
		}
	}

	private void StartTimer()
	{
		// The bar starts full, and the coroutine drains it.
		timerProgressBar.ValueF = 1;
		if (!timerProgressBar.gameObject.activeSelf)
		{
			timerProgressBar.gameObject.SetActive(true);
		}
		StartCoroutine("ProcessTimer");
	}

	private IEnumerator ProcessTimer()
	{
		float i = 0;
		// rate is the fraction of the bar used per second. With playerMoveTime 10, rate is 0.1, so
		// at 60 fps i grows by about 0.0017 a frame and reaches 1 after about 600 frames. At i =
		// 0.25 the bar shows 0.75.
		float rate = 1f/Singleton<GameManager>.Instance.playerMoveTime;
		while (i < 1.0f)
		{
			i += Time.deltaTime*rate;
			timerProgressBar.ValueF = Mathf.Lerp(1,0,i);
			// Waits one frame per step, so the drain follows Time.deltaTime.
			yield return 0;
	
		}
		// The bar hides itself when the countdown runs out without being stopped.
		if (timerProgressBar.gameObject.activeSelf)
		{
			timerProgressBar.gameObject.SetActive(false);
			
		}

	}




}
