/*
 * Deals cards and builds "bites": each bite is a spawned bite prefab holding three card objects,
 * picked by index from the cards list. Card numbers 0 to 51 are drawn at random without repeats,
 * and usedCards records every number dealt since the last clear; GenerateGameBites and GetHands
 * each clear it to start a fresh deal. GetHands only returns numbers per player, while GetBite
 * turns such numbers into a bite object. Every spawned bite is also added to generatedBites, which
 * SortBites later lays out and empties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using UnityEngine;

public class CardGenerator : Base
{
    /// <summary>
    /// Awake sets this to whichever instance woke last, and other classes reach the generator
    /// through it.
    /// </summary>
    public static CardGenerator instance;
    public List<GameObject> cards;
    public GameObject bite;
    public List<Transform> generatedBites;
    /// <summary>
    /// Card numbers dealt since the last clear; the draw loops retry until they find a number not
    /// in this list.
    /// </summary>
    public List<int> usedCards;
    public List<Transform> chairPositions; 

	#region Unity methods
	public override void Awake()
	{
        base.Awake();
        instance = this;
        usedCards = new List<int>();
	}

	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}
	#endregion
    #region Public Methods

    public void GenerateGameBites(int noOfbites)
    {
        if (usedCards.Count > 0)
        {
            usedCards.Clear();
        }

        generatedBites = new List<Transform>();
        for (int i = 0; i < noOfbites; i++)
        {
            // Bites are named "01", "02" and so on, and all start at the position of the second
            // chair.
            GenerateNewBite("0" + (i + 1), chairPositions[1].position);
        }
    }

    /// <summary>
    /// Each player name must be distinct, since adding a duplicate key makes Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, List<int>> GetHands(List<string> playersName)
    {
        usedCards.Clear();

        Dictionary<string, List<int>> hands = new Dictionary<string, List<int>>();
        foreach (string playerName in playersName)
        {
            hands.Add(playerName, GetHand());
        }

        return hands;
    }

    /// <summary>
    /// Coroutine: after two seconds it repeatedly takes the bite with the highest biteValue (the
    /// first one met on a tie) and places it at x = 0, 2, 4 and so on. Bites valued 7, 12 and 3 end
    /// with 12 at x 0, 7 at x 2 and 3 at x 4. Each placed bite is removed, so generatedBites ends
    /// empty.
    /// </summary>
    public IEnumerator SortBites()
    {
        yield return new WaitForSeconds(2);
        Vector3 pos = Vector3.zero;

        while (true)
        {
            int maxValue = 0;
            Transform maxBite = null;
            foreach (Transform tr in generatedBites)
            {
                if (maxValue < tr.GetComponent<BiteValue>().biteValue)
                {
                    maxBite = tr;
                    maxValue = tr.GetComponent<BiteValue>().biteValue;
                }
            }
            maxBite.position = pos;
            pos.x += 2;
            generatedBites.Remove(maxBite);


            
            if(generatedBites.Count == 0)
            {
                break;
            }
        }
    }

    #endregion

    #region Private Methods

    private List<int> GetHand()
    {
        List<int> cards = new List<int>();

        for (int i = 0; i < 3; i++)
        {
            cards.Add(GetSingleCardFromDeck());
        }
        return cards;
    }

    /// <summary>
    /// Range with integer bounds excludes the top, so numbers run from 0 to 51. Each draw uses up
    /// one number, so at most 52 can be drawn before the next clear; past that the retry loop has
    /// nothing left to find.
    /// </summary>
    private int GetSingleCardFromDeck()
    {
        int cardNo = UnityEngine.Random.Range(0, 52);
        while (usedCards.Contains(cardNo))
        {
            cardNo = UnityEngine.Random.Range(0, 52);
        }
        usedCards.Add(cardNo);
        return cardNo;
    }

    private void GenerateNewBite(string name, Vector3 position)
    {
        var go = GameObject.Instantiate(bite);
        generatedBites.Add(go.transform);
        go.transform.position = position;
        go.name = name;
        // The three cards fan out with growing x and falling z offsets, and biteValue is computed
        // only after all three are attached.
        GenerateNewCard(go, new Vector3(0, 0, 0), Quaternion.Euler(0, 0, 10), GetUniqueRandomNumber());
        GenerateNewCard(go, new Vector3(0.4f, 0, -1), Quaternion.Euler(0, 0, -5), GetUniqueRandomNumber());
        GenerateNewCard(go, new Vector3(0.8f, 0, -2), Quaternion.Euler(0, 0, -20), GetUniqueRandomNumber());
        go.GetComponent<BiteValue>().CalculateBiteValue();

    }

    /// <summary>
    /// Needs at least three numbers in cards, each a valid index into the card prefab list, and
    /// does not touch usedCards.
    /// </summary>
    public GameObject GetBite(List<int> cards, Vector3 position, string name)
    {
        var go = GameObject.Instantiate(bite);
        generatedBites.Add(go.transform);
        go.transform.position = position;
        go.name = name;
        GenerateNewCard(go, new Vector3(-0.3f, 0, 0), Quaternion.Euler(0, 0, 10), cards[0]);
        GenerateNewCard(go, new Vector3(0f, 0.025f,0), Quaternion.Euler(0, 0, 360f), cards[1]);
        GenerateNewCard(go, new Vector3(0.3f, 0, 0), Quaternion.Euler(0, 0, 350), cards[2]);
        go.GetComponent<BiteValue>().CalculateBiteValue();
        return go;
    }

    private void GenerateNewCard(GameObject parentBite, Vector3 localPos, Quaternion cardRotation, int cardIndex)
    {
        // Instantiating at localPos first places the card at that world point, so after parenting
        // localPosition is set again to make the offset relative to the bite. For an unrotated,
        // unscaled bite at (5,0,0), an offset of (0.4,0,-1) gives world (5.4,0,-1).
        var go = GameObject.Instantiate(cards[cardIndex], localPos, cardRotation) as GameObject;
        go.transform.parent = parentBite.transform;
        go.transform.localPosition = localPos;
    }

    /// <summary>
    /// Same draw as GetSingleCardFromDeck and shares its usedCards list, so bite cards and hand
    /// cards never repeat within one deal.
    /// </summary>
    private int GetUniqueRandomNumber()
    {
        int cardNo = UnityEngine.Random.Range(0, 52);
        while (usedCards.Contains(cardNo))
        {
            cardNo = UnityEngine.Random.Range(0, 52);
        }
        usedCards.Add(cardNo);
        return cardNo;
    }

    #endregion
}
