/*
 * Static helpers for the card table: debug logging and test data, mapping network result codes to
 * connection states, random room and user ids, JSON conversion of PlayerStructure, ordering of
 * players and hands, seat arithmetic relative to the local player, and stake limits derived from a
 * chip amount. The ordering helpers build a new Dictionary, and the order they produce exists only
 * as the order in which they add entries to it.
 */
using System.Collections.Generic;
using com.shephertz.app42.gaming.multiplayer.client.SimpleJSON;
using Newtonsoft.Json;
public class Utility {
	
	public Utility ()
	{
	}

	#region Debug Functions
	
	public static void DebugPlayersHand(Dictionary<string,List<int>> playersHand)
	{
		foreach (string key in playersHand.Keys) {
			string temp = string.Empty;
			foreach (int cardId in playersHand[key]) {
				temp += cardId.ToString() + " : ";
			}
			UnityEngine.Debug.Log(key + " === " + temp);
		}
	}
	
	public static void DebugJoinedPlayers(Dictionary<string,PlayerStructure> joinedPlayers)
	{		
		foreach (string key in joinedPlayers.Keys) {		
			UnityEngine.Debug.Log("Id : " + key + " :: Name : " + joinedPlayers[key].name + " :: Original Sit Index : " + joinedPlayers [key].playerPosition + " :: Local Sit Index : " + joinedPlayers [key].playerLocalPosition+" :: Has Dabbo : "+joinedPlayers [key].hasDabbo+ " :: IsPlaying : "+joinedPlayers [key].isPlaying+ " :: TotalAmountHave : "+joinedPlayers [key].totalAmountHave);
		}
	}
	
	public static Dictionary<string,PlayerStructure> AddTestJoinedPlayers()
	{
		Dictionary<string,PlayerStructure> temp = new Dictionary<string, PlayerStructure>();
		PlayerStructure test;
		test = new PlayerStructure ();
		test.name = "Tom";
		test.id = "Tom";
		test.playerPosition = 3;
		test.totalAmountHave = 1000;
		test.hasDabbo =false;
		temp.Add (test.id,test);
		
		test.name = "Ben";
		test.id = "Ben";
		test.playerPosition = 1;
		test.totalAmountHave = 510;
		test.hasDabbo =true;
		temp.Add (test.id,test);
		
		test.name = "Sam";
		test.id = "Sam";
		test.playerPosition = 2;
		test.totalAmountHave = 200;
		test.hasDabbo =false;
		temp.Add (test.id,test);
		
		test.name = "Lee";
		test.id = "Lee";
		test.playerPosition = 5;
		test.totalAmountHave = 150;
		test.hasDabbo =false;
		temp.Add (test.id,test);
		return temp;
	}
	#endregion	
	
	#region Functional Utility Functions
	
	/// <summary>
	/// Codes 0 to 7 map to their matching states; any other code reaches default and leaves the
	/// initial SUCCESS.
	/// </summary>
	public static GameNetworkConnectionState ParseNetworkEventResultToGameNetConState(byte code)
	{
		GameNetworkConnectionState netConState = GameNetworkConnectionState.SUCCESS;
		
		switch (code) {
		case 0:
			netConState = GameNetworkConnectionState.SUCCESS;
			break;
		case 1:
			netConState = GameNetworkConnectionState.AUTH_ERROR;
			break;
		case 2:
			netConState = GameNetworkConnectionState.RESOURCE_NOT_FOUND;
			break;
		case 3:
			netConState = GameNetworkConnectionState.RESOURCE_MOVED;
			break;
		case 4:
			netConState = GameNetworkConnectionState.BAD_REQUEST;
			break;
		case 5:
			netConState = GameNetworkConnectionState.CONNECTION_ERR;
			break;
		case 6:
			netConState = GameNetworkConnectionState.UNKNOWN_ERROR;
			break;
		case 7:
			netConState = GameNetworkConnectionState.RESULT_SIZE_ERROR;
			break;
		default:
			break;
		}
		return netConState;
	}
	
	/// <summary>
	/// Only SUCCESS returns true; every other listed state and any unlisted value return false.
	/// </summary>
	public static bool IsValidNetworkConnectionState(GameNetworkConnectionState state)
	{
		bool isValid = false;
		
		switch (state) {
		case GameNetworkConnectionState.SUCCESS:
			isValid = true;
			break;
		case GameNetworkConnectionState.AUTH_ERROR:
			break;
		case GameNetworkConnectionState.RESOURCE_NOT_FOUND:
			break;
		case GameNetworkConnectionState.RESOURCE_MOVED:
			break;
		case GameNetworkConnectionState.BAD_REQUEST:
			break;
		case GameNetworkConnectionState.CONNECTION_ERR:
			break;
		case GameNetworkConnectionState.UNKNOWN_ERROR:
			break;
		case GameNetworkConnectionState.RESULT_SIZE_ERROR:
			break;
		default:
			break;
		}
		
		return isValid;
	}
	
	public static string GetRandomRoomNumber()
	{
		// Random.Range with ints excludes its max, so the char comes from codes 65 to 121 (A to Z,
		// six punctuation marks, a to y). The number is the sum of two products, each 1 to 9998
		// times 1 to 4, so it falls between 2 and 79984.
		return string.Empty + (char)UnityEngine.Random.Range(65,122) + (UnityEngine.Random.Range(1,9999) * UnityEngine.Random.Range(1,5) + UnityEngine.Random.Range(1,9999)*UnityEngine.Random.Range(1,5));
	}
	
	public static string GetTempJsonFormat()
	{
		string temp = string.Empty;
		temp += "{\"employees\": [{ \"firstName\":\"John\" , \"lastName\":\"Doe\" },{ \"firstName\":\"Anna\" , \"lastName\":\"Smith\" },{ \"firstName\":\"Peter\" , \"lastName\":\"Jones\" }]}";
		return temp;
	}
	
	#endregion
	
	#region Type Conversion Funtions
	
	public static string ParsePlayerStructureToJson(PlayerStructure player)
	{
		return JsonConvert.SerializeObject(player); 
	}
	
	
	/// <summary>
	/// Only the json string is read; jsonPlayerNode is not used.
	/// </summary>
	public static PlayerStructure ParseJsonToPlayerStructure(JSONNode jsonPlayerNode,string json)
	{
		return JsonConvert.DeserializeObject<PlayerStructure>(json);
	}
	
	#endregion
	
	#region App State Handling

	
	/// <summary>
	/// Bubble sort by playerPosition, or by playerLocalPosition when asked, swapping only on
	/// strictly greater values so ties keep their order. Positions 3, 1, 2, 5 come out as 1, 2, 3,
	/// 5. Entries are re-keyed by item.id, so Add throws if two players share an id.
	/// </summary>
	public static Dictionary<string,PlayerStructure> SortJoinedPlayerBasedOnPosition(Dictionary<string,PlayerStructure> joinedPlayers,bool isLocalPosition = false)
	{
		Dictionary<string,PlayerStructure> temp = new Dictionary<string, PlayerStructure>();
		List<PlayerStructure> players =new List<PlayerStructure> (joinedPlayers.Values);
		//sort based on player position in ascending order.
		int position = 0;
		int nextPosition = 0;
		for (int outerIdx=1;outerIdx<players.Count;outerIdx++) {
			for (int innerIdx=0;innerIdx<(players.Count-outerIdx);innerIdx++) {
				if(isLocalPosition)
				{
				position = players [innerIdx].playerLocalPosition;
				nextPosition = players [innerIdx + 1].playerLocalPosition;
				}else{
				position = players [innerIdx].playerPosition;
				nextPosition = players [innerIdx + 1].playerPosition;
				}
				if (position > nextPosition) {
					PlayerStructure swap = players [innerIdx];
					players [innerIdx] = players [innerIdx + 1];
					players [innerIdx + 1] = swap;
				}
			}
		}
		
		foreach (PlayerStructure item in players) {
			temp.Add(item.id,item);
		}
		
		players = null;
		return temp;
	}
	
	
	/// <summary>
	/// Descending bubble sort by biteValue that swaps playerIds alongside hands, so each id stays
	/// paired with its hand. This works because a Dictionary's Keys and Values enumerate in
	/// matching order. Equal values never swap, so ties keep their input order.
	/// </summary>
	public static Dictionary<string,BiteValue> SortPlayersHand(Dictionary<string,BiteValue> playersHand)
	{
		Dictionary<string,BiteValue> temp = new Dictionary<string, BiteValue> ();
		
		List<string> playerIds = new List<string> (playersHand.Keys);
		List<BiteValue> hands =new List<BiteValue> (playersHand.Values);
		//sort based on bite value in descending order.
		int handValue = 0;
		int nextHandValue = 0;
		for (int outerIdx=1;outerIdx<hands.Count;outerIdx++) {
			for (int innerIdx=0;innerIdx<(hands.Count-outerIdx);innerIdx++) {
				handValue = hands [innerIdx].biteValue;
				nextHandValue = hands [innerIdx + 1].biteValue;
				
				if (handValue < nextHandValue) {
					BiteValue secondTemp = hands [innerIdx];
					string willStay = playerIds[innerIdx];
					hands [innerIdx] = hands [innerIdx + 1];
					playerIds[innerIdx] = playerIds[innerIdx + 1];
					hands [innerIdx + 1] = secondTemp;
					playerIds[innerIdx + 1] = willStay;
				}
			}
		}

		for (int i=0;i<hands.Count;i++) {
			temp.Add(playerIds[i],hands[i]);
		}
		
		
		hands = null;
		return temp;
	}
	
	
	/// <summary>
	/// Rotates the key order so myId comes first, then the keys after it, then the keys before it;
	/// keys A, B, C, D with myId C give C, D, A, B. If myId is absent, myIdIndex stays 0 and the
	/// first key is left out.
	/// </summary>
	public static Dictionary<string,PlayerStructure>ArrangePlayersSitRelativeToThisView(Dictionary<string,PlayerStructure> joinedPlayers,string myId)
	{
		Dictionary<string,PlayerStructure>  temp = new Dictionary<string, PlayerStructure> ();
		List<string> Players =new List<string> (joinedPlayers.Keys);
		int myIdIndex =0;
		
		for(int i=0;i<Players.Count;i++)
		{
			if(Players[i].Equals(myId))
			{
				temp.Add(Players[i],joinedPlayers[Players[i]]);
				myIdIndex = i;
				break;
			}
		}
		for(int i=myIdIndex+1;i<Players.Count;i++)
		{
			temp.Add(Players[i],joinedPlayers[Players[i]]);
		}
		for(int i=0;i<myIdIndex;i++)
		{
			temp.Add(Players[i],joinedPlayers[Players[i]]);
		}		
		
		return temp;
	}
	
	/// <summary>
	/// Renumbers a seat so that my seat becomes 1 by stepping both seats down together, wrapping
	/// the other seat from 1 to maxPlayerPerRoom. With 5 seats, me at 3 and the other at 2, the
	/// steps give 1 then 5, so the result is 5. myPosition must be at least 1 or the loop never
	/// ends.
	/// </summary>
	public static int GetOtherPlayerPositionRelativeToMyPosition(int myPosition,int otherPlayerPosition)
	{
		while(myPosition != 1)
		{
			myPosition--;
			
			if(otherPlayerPosition == 1)
			{
				otherPlayerPosition = Singleton<GameManager>.Instance.maxPlayerPerRoom ;
			}else{
				otherPlayerPosition--;
			}
		}
		return otherPlayerPosition;
	}
	
	/// <summary>
	/// Keeps at most the first 8 characters of name and appends the default string form of a random
	/// float between 0 and 1e10.
	/// </summary>
	public static string GenerateRandomUserId(string name)
	{
		string tempName = name;
		
		if(name.Length> 8)
		{
			tempName = tempName.Substring(0,8);
		}
		tempName += UnityEngine.Random.Range(0f,10000000000f).ToString ();
		
		return tempName;
	}
	
	
	#endregion
	
	#region Game Logic Related Functions
	/// <summary>
	/// Rounds amount/1000 and keeps only its leading digit in place. For 345,600 the steps give
	/// 346, 3 digits, leading 3, so the result is 300. Any amount under 500 rounds to 0 and is
	/// clamped up to 1. A negative result makes the first character "-", and int.Parse then throws.
	/// </summary>
	public static float GetBootAmount(float amount)
	{
		long temp = (long)UnityEngine.Mathf.Round (amount / 1000);
		int length = temp.ToString ().Length;
		int msd = int.Parse (temp.ToString ().Substring (0, 1));
		return UnityEngine.Mathf.Clamp( msd * UnityEngine.Mathf.Pow (10, (length - 1)), 1f, 20000000f);
	}
	
	/// <summary>
	/// The maximum bet is 128 times the boot; a boot of 300 allows 38,400.
	/// </summary>
	public static float GetMaxChaalAmount(float bootAmount)
	{
		return bootAmount * 128;
	}
	
	/// <summary>
	/// The pot limit is 2048 times the boot; a boot of 300 gives 614,400.
	/// </summary>
	public static float GetPotLimit(float bootAmount)
	{
		return bootAmount* 2048;
	}
	#endregion
}
