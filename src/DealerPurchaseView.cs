/*
 * Confirmation dialog for buying a dealer. ShowView stores the id and fills the sprite, price and
 * name. OnPurchase passes the price to GameManager.CheckIsAmountSetToMe, sends a DealerData with
 * the id and the player's name as JSON through appwarp chat, and closes itself and the dealer
 * view.
 */
using UnityEngine;

public class DealerPurchaseView : BaseView {

    public tk2dTextMesh nameText;
    public tk2dTextMesh priceText;

    public SpriteRenderer girlSpriteRender;
    private int girlID;

    public void OnPurchase()
    {
        // The price is read back from the label, which ShowView fills with the plain integer, so
        // float.Parse accepts it.
        Singleton<GameManager>.Instance.CheckIsAmountSetToMe(Singleton<GameManager>.Instance.iam.id, float.Parse(priceText.text.ToString()), true);
        DealerData dealerData = new DealerData(girlID, Singleton<GameManager>.Instance.iam.name);
        string dataInJson = Newtonsoft.Json.JsonConvert.SerializeObject(dealerData);
        appwarp.GetInstance().SendChat(dataInJson);
        HideView();
        Singleton<UIManager1>.Instance.dealerView.HideView();
    }

    public void OnCancel()
    {
        HideView();
    }

    public void OnEmptyCollider()
    {
        HideView();
    }

    public void ShowView(int girlID, int price, string name)
    {
        base.ShowView();
        this.girlID = girlID;
        girlSpriteRender.sprite = Singleton<CardSuffler>.Instance.girls[girlID];
        priceText.text = string.Empty + price;
        nameText.text = string.Empty + name;
    }
}
