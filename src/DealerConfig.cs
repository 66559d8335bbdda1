/*
 * One purchasable dealer tile. On Awake it shows its sprite's name and price and takes its id by
 * parsing the GameObject's name as an integer, so a non-numeric name throws. A click opens the
 * purchase dialog with that id, price and name.
 */
using UnityEngine;

public class DealerConfig : BaseView {
    public int price;
    public tk2dTextMesh textName;
    public tk2dTextMesh textPrice;

    public int girlId;
    public tk2dUIItem uiItem;

    private void Awake()
    {
        textName.text = string.Empty + transform.GetComponent<SpriteRenderer>().sprite.name ;
        girlId = int.Parse(transform.name);
        textPrice.text = string.Empty + price;
    }

    private void OnEnable()
    {
        uiItem.OnClick += OnDealer;
    }

    private void OnDisable()
    {
        uiItem.OnClick -= OnDealer;
    }
    public void OnDealer()
    {
        Debug.Log(textName.text);
        Singleton<UIManager1>.Instance. dealerView.dealerPurchaseView.ShowView(girlId, price, textName.text.ToString());
    }
}
