/// <summary>
/// Runs the gift picker. Six category tabs each show one sub-view and tint their own button
/// background grey while the others reset to white. Clicking a gift stores its price and a new
/// GiftData, then fills a detail panel with its name, price and sprite. Purchasing charges the
/// local player through GameManager.CheckIsAmountSetToMe and sends the serialized GiftData through
/// appwarp chat, either as a private gift or priced for every joined player. GetGiftSprite gives
/// other code the same type and id to sprite lookup the detail panel uses.
/// </summary>
public class GiftView : BaseView {
    public UnityEngine.SpriteRenderer flagBG;
    public UnityEngine.SpriteRenderer smileyBG;
    public UnityEngine.SpriteRenderer drinkBG;
    public UnityEngine.SpriteRenderer flowerBG;
    public UnityEngine.SpriteRenderer foodBG;
    public UnityEngine.SpriteRenderer clothBG;
    public BaseView clothView;
    public BaseView drinkView;
    public BaseView flagView;
    public BaseView flowersView;
    public BaseView foodView;
    public BaseView smileyView;
    public BaseView giftContentView;
    public UnityEngine.SpriteRenderer giftSprite;
    public tk2dTextMesh giftName;
    public tk2dTextMesh giftPrice;
    public UnityEngine.Sprite[] flagSprites;
    public UnityEngine.Sprite[] drinkSprites;
    public UnityEngine.Sprite[] flowerSprites;
    public UnityEngine.Sprite[] foodSprites;
    public UnityEngine.Sprite[] clothSprites;
    public UnityEngine.Sprite[] smileySprites;
    /// <summary>
    /// Not set in this class. It must be assigned before a purchase, because both purchase handlers
    /// copy it into the outgoing gift.
    /// </summary>
    internal string receiverID;
    internal int selectedGiftPrice;
    /// <summary>
    /// Set by OnGiftClick and read by both purchase handlers, so a purchase relies on a gift having
    /// been clicked first.
    /// </summary>
    private GiftData selectedGiftData;
    public GiftView() {
    }
    private void Awake() {
        SetALlButtonDefaulBGColor();
    }
    private void OnEnable() {
        // Each time the view opens, it starts with the detail panel closed.
        giftContentView.HideView();
    }
    private void Update() {
        // Escape closes the whole gift view, not just the detail panel.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) {
            HideView();
        }
    }
    public void OnBack() {
        HideView();
    }
    public void OnClose() {
        giftContentView.HideView();
    }
    /// <summary>
    /// giftID indexes the category's sprite array directly, so an id at or beyond the array length
    /// throws IndexOutOfRangeException. Unmatched types fall back to flagSprites[0].
    /// </summary>
    public UnityEngine.Sprite GetGiftSprite(GiftType giftType, int giftID) {
        UnityEngine.Sprite sprite = null;
        switch (giftType) {
        case GiftType.FLAG:
            sprite = flagSprites[giftID];
            break;
        case GiftType.CLOTH:
            sprite = clothSprites[giftID];
            break;
        case GiftType.DRINK:
            sprite = drinkSprites[giftID];
            break;
        case GiftType.FLOWER:
            sprite = flowerSprites[giftID];
            break;
        case GiftType.FOOD:
            sprite = foodSprites[giftID];
            break;
        case GiftType.SMILEY:
            sprite = smileySprites[giftID];
            break;
        default:
            sprite = flagSprites[0];
            break;
        }
        return sprite;
    }
    private void SetALlButtonDefaulBGColor() {
        flagBG.color = UnityEngine.Color.white;
        smileyBG.color = UnityEngine.Color.white;
        drinkBG.color = UnityEngine.Color.white;
        flowerBG.color = UnityEngine.Color.white;
        foodBG.color = UnityEngine.Color.white;
        clothBG.color = UnityEngine.Color.white;
    }
    private void DeactiveAllView() {
        clothView.HideView();
        drinkView.HideView();
        flagView.HideView();
        flowersView.HideView();
        foodView.HideView();
        smileyView.HideView();
    }
    /// <summary>
    /// Each tab handler hides all six category views, shows its own and resets every background to
    /// white before tinting its own. OnFlag resets colours first, but the tint is applied last in
    /// every handler, so the result is the same.
    /// </summary>
    public void OnFlag() {
        SetALlButtonDefaulBGColor();
        DeactiveAllView();
        flagView.ShowView();
        flagBG.color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
    }
    public void OnCloth() {
        DeactiveAllView();
        clothView.ShowView();
        SetALlButtonDefaulBGColor();
        clothBG.color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
    }
    public void OnSmiley() {
        DeactiveAllView();
        smileyView.ShowView();
        SetALlButtonDefaulBGColor();
        smileyBG.color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
    }
    public void OnDrink() {
        DeactiveAllView();
        drinkView.ShowView();
        SetALlButtonDefaulBGColor();
        drinkBG.color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
    }
    public void OnFood() {
        DeactiveAllView();
        foodView.ShowView();
        SetALlButtonDefaulBGColor();
        foodBG.color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
    }
    public void OnFlower() {
        DeactiveAllView();
        flowersView.ShowView();
        SetALlButtonDefaulBGColor();
        flowerBG.color = new UnityEngine.Color(0.6f, 0.6f, 0.6f);
    }
    public void OnGiftContentPurchase() {
        UnityEngine.Debug.Log(selectedGiftData.ToString());
        GiftData gift = selectedGiftData;
        // Charges selectedGiftPrice once to the local player before the gift message is sent.
        Singleton<GameManager>.Instance.CheckIsAmountSetToMe(Singleton<GameManager>.Instance.iam.id, selectedGiftPrice, true);
        gift.isPrivateGift = true;
        gift.recieverId = receiverID;
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(gift);
        appwarp.GetInstance().SendChat(json);
        Singleton<UIManager1>.Instance.giftView.HideView();
    }
    public void OnGiftContentPurchaseForAll() {
        // The charge scales with the table: a price of 50 with 4 joined players passes 200.
        Singleton<GameManager>.Instance.CheckIsAmountSetToMe(Singleton<GameManager>.Instance.iam.id, selectedGiftPrice * Singleton<GameManager>.Instance.joinedPlayers.Count, true);
        GiftData gift = selectedGiftData;
        gift.isPrivateGift = false;
        gift.recieverId = receiverID;
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(gift);
        appwarp.GetInstance().SendChat(json);
        Singleton<UIManager1>.Instance.giftView.HideView();
    }
    public void OnEmptyCollider() {
        giftContentView.HideView();
    }
    public void OnGiftClick(GiftType giftType, int giftPrice, string giftName, int giftID) {
        selectedGiftPrice = giftPrice;
        // The new GiftData starts with an empty receiver. Each purchase handler sets the privacy
        // flag and receiverID just before serializing.
        selectedGiftData = new GiftData(false, string.Empty, giftType, giftID);
        this.giftName.text = giftName;
        this.giftPrice.text = string.Empty + giftPrice;
        switch (giftType) {
        case GiftType.FLAG:
            giftSprite.sprite = flagSprites[giftID];
            break;
        case GiftType.CLOTH:
            giftSprite.sprite = clothSprites[giftID];
            break;
        case GiftType.DRINK:
            giftSprite.sprite = drinkSprites[giftID];
            break;
        case GiftType.FLOWER:
            giftSprite.sprite = flowerSprites[giftID];
            break;
        case GiftType.FOOD:
            giftSprite.sprite = foodSprites[giftID];
            break;
        case GiftType.SMILEY:
            giftSprite.sprite = smileySprites[giftID];
            break;
        // An unmatched type leaves the previous sprite showing in the panel.
        default:
            break;
        }
        giftContentView.ShowView();
    }
}
