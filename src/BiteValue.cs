/*
 * Scores a three-card hand made of the first three children of this object's transform. The cards
 * are sorted ascending by value, then each rank check may overwrite biteValue and biteName, so the
 * last check that matches wins. Ranks fall in value bands: high card below 10000, pair from 10000,
 * colour from 15000, sequence from 25000 and triple from 100000.
 */
using UnityEngine;
using System.Collections.Generic;
using Core;

public class BiteValue  : Base
{ 
     public int biteValue = 0;
    public string biteName = "HighCard";
     public List<CardConfig> cards;
     #region METHODS
     /// <summary>
     /// Order matters: the colour check replaces the pair score, the sequence check builds on or
     /// replaces that, and the triple check runs last so it overrides everything.
     /// </summary>
     public void CalculateBiteValue()
     {
         biteValue = 0;
         SortCards();
         biteValue += GetNormalCardValue();
         SetDoubleCardValue();
         if (isColorCards())
         {
             biteValue = GetColorCardValue();
         }
         if (isSquenceCard())
         {
             biteName = "Sequence";
             SetSequenceCardValue();
         }
         SetThreeCardValue();
     }

     private void SortCards()
     {
         // Insertion-sorts the three children into ascending cardVal. For example, values 9, 4, 7
         // become [9], then [4, 9], then [4, 7, 9]. Needs at least three children that each have a
         // CardConfig.
         cards = new List<CardConfig>();

         cards.Add(thisTransform.GetChild(0).GetComponent<CardConfig>());


         if (cards[0].cardVal > thisTransform.GetChild(1).GetComponent<CardConfig>().cardVal)
         {
             cards.Insert(0, thisTransform.GetChild(1).GetComponent<CardConfig>());
         }
         else
         {
             cards.Add(thisTransform.GetChild(1).GetComponent<CardConfig>());
         }
         if (cards[0].cardVal > thisTransform.GetChild(2).GetComponent<CardConfig>().cardVal)
         {
             cards.Insert(0, thisTransform.GetChild(2).GetComponent<CardConfig>());
         }
         else if (cards[1].cardVal > thisTransform.GetChild(2).GetComponent<CardConfig>().cardVal)
         {
             cards.Insert(1, thisTransform.GetChild(2).GetComponent<CardConfig>());
         }
         else
         {
             cards.Add(thisTransform.GetChild(2).GetComponent<CardConfig>());
         }
      }

     private int GetNormalCardValue()
     {
         int value = 0;
         int secondBiggest = 0;
         int max = 0;
         foreach (CardConfig item in cards)
         {
             value += item.cardVal;
             if (item.cardVal > max)
             {
                 secondBiggest = max;
                 max = item.cardVal;
             }
         }
         // High-card score is the sum, plus 500 per highest value, plus 50 per next lower distinct
         // value. For 4, 7, 9 that is 20 + 4500 + 350 = 4870.
         value += max * 500 + secondBiggest * 50;

         return value; 
     }


     public void SetDoubleCardValue()
     {
         if (cards[0].cardVal == cards[1].cardVal && cards[0].cardVal != cards[2].cardVal)
         {
             // Pair score is 10000 + pair value × 14 + odd card. A pair of 7s with a 3 gives 10000
             // + 98 + 3 = 10101, and the ×14 keeps any higher pair above any odd card.
             biteValue = 10000 + cards[0].cardVal * 14 + cards[2].cardVal; 	
            biteName = "Pair"; 			
         }	
        else if (cards[0].cardVal == cards[2].cardVal && cards[0].cardVal != cards[1].cardVal)
         {				
             biteValue = 10000 + cards[0].cardVal * 14 + cards[1].cardVal; 		
            biteName = "Pair"; 		
         }		
        else if (cards[1].cardVal == cards[2].cardVal && cards[1].cardVal != cards[0].cardVal)
         {					
             biteValue = 10000 + cards[1].cardVal * 14 + cards[0].cardVal; 		
            biteName = "Pair"; 		
         }	
     }
     public int GetColorCardValue()
     {
         // Same scoring as a high card shifted up by 15000, so any colour outranks any pair.
         int value = 15000;
         int secondBiggest = 0;
         int max = 0;
         foreach (CardConfig item in cards)
         {
             value += item.cardVal;
             if (item.cardVal > max)
             {
                 secondBiggest = max;
                 max = item.cardVal;
             }
         }
         value += max * 500 + secondBiggest * 50;
         return value;
     }
     public bool isColorCards()
     {
         // Sets biteName as a side effect whenever all three colours match.
         if (cards[0].cardColor == cards[1].cardColor && cards[0].cardColor == cards[2].cardColor)
         {
             biteName = "Color";
             return true;
         }
         else
         {
             return false;
         }
     }
     #region doubts
     public bool isSquenceCard()
     {

         // Relies on sorted order: ace (14) with 2 and 3 counts as a sequence; otherwise the three
         // values must be consecutive.
         if (cards[2].cardVal == 14 && cards[0].cardVal == 2 && cards[1].cardVal == 3)
         {
             return true;
         }
         if (cards[1].cardVal == cards[0].cardVal + 1 && cards[2].cardVal == cards[0].cardVal + 2)
         {
             return true;
         }
         return false;
     }
     public void SetSequenceCardValue()
     {
         if (isColorCards())
         {
             // For a same-colour run, 25000 is added on top of the colour score already in
             // biteValue. One-colour 4-5-6 gives 18265 + 25000 + 120 = 43385, against 25120 for a
             // mixed 4-5-6.
             biteValue += 25000;
             biteName = "Pure Sequence";
         }
         else
         {
             biteValue = 25000;
         }
         if (cards[2].cardVal == 14 && cards[0].cardVal == 2 && cards[1].cardVal == 3)
         {
             // A-2-3 gets 3360, above the largest product of any other run, 12 × 13 × 14 = 2184.
             biteValue += 3360;
         }
         else
         {
             biteValue += cards[0].cardVal * cards[1].cardVal * cards[2].cardVal;
         }
     }
     public void SetThreeCardValue()
     {
         if (cards[0].cardVal == cards[1].cardVal && cards[0].cardVal == cards[2].cardVal)
         {
             // A triple overrides every other score: 100000 plus the card value.
             biteValue = 100000;	
             biteName = "Triple"; 		
             biteValue += cards[0].cardVal;		
         }
     }
     #endregion
     #endregion METHODS
}
