/*
 * Sets up a gift button from its own hierarchy: Awake parses the object's name as giftID, writes
 * giftPrice into child 2's text and reads giftName from child 1. While enabled, each click passes
 * these to UIManager1's gift view.
 */
using UnityEngine;

public class GiftConfig : MonoBehaviour {
	public tk2dUIItem uiItem;
	public GiftType giftType;
	public int giftID;
	public int giftPrice;
	public string giftName;
	public void Awake()
	{
		uiItem = transform.GetComponent<tk2dUIItem>();
		giftID = int.Parse(transform.name);
		transform.GetChild(2).GetComponent<tk2dTextMesh>().text = string.Empty + giftPrice;
		giftName = transform.GetChild(1).GetComponent<tk2dTextMesh>().text;
	}
	
	public void OnEnable()
	{
		uiItem.OnClick += OnButtonClick;
	}
	public void OnDisable()
	{
		uiItem.OnClick -= OnButtonClick;
	}
	public void OnButtonClick()
	{
		UIManager1.Instance.giftView.OnGiftClick(giftType,giftPrice,giftName,giftID);
	}
	
	
}
