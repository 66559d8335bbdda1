/*
 * Holds one card's colour and numeric value, which BiteValue reads to sort and score a hand.
 */
using UnityEngine;
using Core;

public class CardConfig : Base {

    #region Property

    public CardColor cardColor;
    public int cardVal;

    #endregion
}
