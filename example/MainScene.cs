// The start's scene "main": the objects of the main screens, wired as the editor scene would hold them (art is blank).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the main scene in code. It creates the manager objects, the UIManager1 screen tree with
/// most views hidden, the table with five seats and a dealer, and prefab templates for cards, chat
/// rows, bubbles and list items. The explicit assignments come first. Autofill.Fill then runs over
/// the manager roots and the UI tree to fill any reference still empty, and the last steps wire
/// objects that only exist after that fill. Go, Add and Art are internal so the other scene
/// builders can use them.
/// </summary>
public static class MainScene
{
    public static void Register()
    {
        // FacebookTestScene.Build also calls Build directly, to stack its own objects over this
        // scene.
        Engine.RegisterScene("main", Build);
    }

    // ---- helpers shared with OldScene ----

    internal static GameObject Go(string name, Component parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        // An inactive object here also hides every object later added under it, since
        // activeInHierarchy depends on all ancestors; Host's Usable check reports such objects.
        go.SetActive(active);
        return go;
    }

    internal static T Add<T>(string name, Component parent = null, bool active = true) where T : Component
    {
        // The component is added after Go has set the active state, so on an object created
        // inactive it is attached to an already inactive object.
        return Go(name, parent, active).AddComponent<T>();
    }

    internal static Sprite[] Art(string prefix, int count)
    {
        // Sprites are numbered from 1: Art("Person", 3) gives Person1, Person2 and Person3.
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite();
            sprites[i].name = prefix + (i + 1);
        }
        return sprites;
    }

    internal static void Off(params Component[] components)
    {
        // Each component's whole object is deactivated, not only the component, so its children
        // are hidden too.
        foreach (Component c in components)
        {
            c.gameObject.SetActive(false);
        }
    }

    // ---- the scene ----

    internal static void Build()
    {
        // Ten person pictures go to GameManager; the four named sprites are shared by the dealer
        // view's items and the table's CardSuffler.
        Sprite[] pictures = Art("Person", 10);
        Sprite[] girls = new Sprite[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        string[] girlNames = { "Ria", "Maya", "Sana", "Tara" };
        for (int i = 0; i < girls.Length; i++)
        {
            girls[i].name = girlNames[i];
        }

        GameManager gameManager = Add<GameManager>("GameManager");
        // This is set true for the UIManager1 tree built below, while OldScene, which builds a
        // UIManager tree, sets it false.
        gameManager.isNewUIManager = true;
        gameManager.pictureSprites = pictures;
        Add<appwarp>("appwarp");
        Add<NetworkMessageManager>("NetworkMessageManager");
        TableInfo tableInfo = Add<TableInfo>("TableInfo");
        Add<DataManager>("DataManager");
        // The lists are given empty instances here because Autofill fills only object and
        // component references and never lists.
        Add<StorageApi>("StorageApi").friendRequestResult = new List<UserRecord>();
        Add<FacebookManager>("FacebookManager");
        Add<GameSettings>("GameSettings");
        PopupManager popups = Add<PopupManager>("PopupManager");
        popups.messageList = new List<string>();
        popups.longMessageList = new List<string>();
        Cards(Add<CardGenerator>("CardGenerator"));

        UIManager1 ui = Add<UIManager1>("UIManager1");
        // The table's Escape (the in-game menu unless a panel is open) runs before the panels close on that key.
        GamePlayView game = ui.gameview = Add<GamePlayView>("gameview", ui, false);
        // initialView is the only screen view in this group created active; the others start
        // hidden until the UI shows them.
        ui.initialView = Mark(Add<InitialView>("initialView", ui), "Initial");
        ui.guestRegistrationView = Add<GuestRegistrationView>("guestRegistrationView", ui, false);
        ui.helpView = Mark(Add<HelpView>("helpView", ui, false), "Help");
        ui.mainView = Add<MainView>("mainView", ui, false);
        ui.settingView = Mark(Add<SettingView>("settingView", ui, false), "Settings");
        ui.privateTableView = Add<PrivateTableView>("privateTableView", ui, false);
        ui.inGamePauseView = Mark(Add<InGamePauseView>("inGamePauseView", ui, false), "Menu");
        ui.tableStateView = Add<TableStateView>("tableStateView", ui, false);
        ui.alphaView = Add<AlphaView>("alphaView", ui, false);
        ui.popupInfoView = Add<PopupInfoView>("popupInfoView", ui, false);

        // Popups: an always-on holder (FacebookManager shows its progress popup on wake).
        ui.popupsView = Add<PopupsView>("popupsView", ui);
        ui.popupsView.progressPopup = Add<Popup>("progressPopup", ui.popupsView, false);
        ui.popupsView.messagePopup = Add<MessagePopup>("messagePopup", ui.popupsView, false);
        ui.messageView = Add<MessageView>("messageView", ui, false);
        ui.messageView.messagePopup = Add<Message>("messagePopup", ui.messageView, false);

        // The leaderboard row is built at the root and filled by Autofill so its own reference
        // fields get children. It is then made a prefab, and both list views share it.
        GameObject recordItem = Go("recordItem");
        recordItem.AddComponent<LeaderBordItem>();
        Autofill.Fill(recordItem);
        Engine.MakePrefab(recordItem);
        ui.leaderView = Add<LeaderBordView>("leaderView", ui, false);
        ui.leaderView.recordItem = recordItem;
        ui.onlineUserView = Add<LeaderBordView>("onlineUserView", ui, false);
        // onlineUserView is the same LeaderBordView type with an InviteUser component added beside
        // it, and it uses the same row template.
        ui.onlineUserView.gameObject.AddComponent<InviteUser>();
        ui.onlineUserView.recordItem = recordItem;

        // The invitations counter and its list: always on, the counter button shows with a request.
        FriendRequestView requests = ui.friendRequestView = Add<FriendRequestView>("friendRequestView", ui);
        requests.requestButton = Add<tk2dUIItem>("requestButton", requests, false);
        requests.requestButtonText = Add<tk2dTextMesh>("requestButtonText", requests.requestButton);
        requests.friendsRequestView = Add<BaseView>("friendsRequestView", requests, false);
        requests.parentContent = Go("parentContent", requests.friendsRequestView).transform;
        // itemReference is created hidden under parentContent and serves as the template for
        // request rows.
        requests.itemReference = Add<RequestItem>("itemReference", requests.parentContent, false).gameObject;

        ui.giftView = Gifts(ui);
        ui.chatView = Chat(ui);
        ui.dealerView = Dealer(ui, girls);

        UserInfoView info = ui.userInfoView = Add<UserInfoView>("userInfoView", ui, false);
        info.viewUserID = string.Empty;
        info.chatView = Add<BaseView>("chatView", info, false);
        info.chatText = Add<tk2dUITextInput>("chatText", info.chatView);

        // The table: seats, timer, pot, dealer and the control panel (which only slides away when hidden).
        game.timer = Add<TimerView>("timer", game, false);
        game.timer.timerSprites = Art("Timer", 10);
        ui.controlView = Controls(game);
        tableInfo.gameAmountView = Add<BaseView>("gameAmountView", game, false);
        tableInfo.gameAmountText = Add<tk2dTextMesh>("gameAmountText", tableInfo.gameAmountView);
        // Seat 1 is at the bottom centre, and the others go round the left, across the top and
        // down the right; playersList index i holds seat i+1.
        Vector3[] seatPositions = { new Vector3(0, -3, 0), new Vector3(-6, -1, 0), new Vector3(-4, 3, 0), new Vector3(4, 3, 0), new Vector3(6, -1, 0) };
        List<PlayerSit> seats = new List<PlayerSit>();
        game.playersList = new Transform[seatPositions.Length];
        for (int i = 0; i < seatPositions.Length; i++)
        {
            seats.Add(Seat(game, i + 1, seatPositions[i]));
            game.playersList[i] = seats[i].transform;
        }

        // CardSuffler is built active inside the hidden gameview, so it only becomes active in the
        // hierarchy when that view is shown.
        CardSuffler dealer = Add<CardSuffler>("cardSuffler", game);
        dealer.transform.localPosition = new Vector3(0, 4, 0);
        dealer.playersSit = seats;
        dealer.girls = girls;
        dealer.roundTextView = Add<BaseView>("roundTextView", dealer, false);
        dealer.roundTextMessage = Add<tk2dTextMesh>("roundTextMessage", dealer.roundTextView);
        dealer.card = Go("card", dealer, false).transform;
        dealer.card.gameObject.AddComponent<SpriteRenderer>();
        // tipBox is created at the scene root, not under the dealer, and turned into a prefab.
        dealer.tipBox = Add<tk2dTextMesh>("tipBox").gameObject;
        Engine.MakePrefab(dealer.tipBox);
        dealer.dealerMessage = Add<tk2dTextMesh>("dealerMessage", dealer, false).gameObject;

        // Autofill runs after all explicit wiring, so it only touches references that are still
        // null, and game script types already present under a root are reused instead of
        // duplicated. The CardGenerator, FacebookManager, StorageApi and other manager roots are
        // not passed here.
        foreach (GameObject root in new GameObject[] { gameManager.gameObject, tableInfo.gameObject, popups.gameObject, ui.gameObject })
        {
            Autofill.Fill(root);
        }
        // inputText is never set in Chat, so it exists only after the fill above; that is why it
        // is switched off here.
        Off(ui.chatView.inputText);
        // progressBar, amountProgressBar and toggleButton are likewise left to Autofill, so their
        // message targets can only be set after the fill.
        ui.privateTableView.progressBar.sendMessageTarget = ui.privateTableView.gameObject;
        ui.privateTableView.progressBar.SendMessageOnProgressChangeMethodName = "OnSlide";
        info.amountProgressBar.sendMessageTarget = info.gameObject;
        info.amountProgressBar.SendMessageOnProgressChangeMethodName = "OnScrollAmountSlider";
        ui.settingView.toggleButton.sendMessageTarget = ui.settingView.gameObject;
        ui.settingView.toggleButton.SendMessageOnToggleMethodName = "OnSoundToggle";
    }

    static void Cards(CardGenerator generator)
    {
        generator.cards = new List<GameObject>();
        generator.generatedBites = new List<Transform>();
        generator.usedCards = new List<int>();
        generator.chairPositions = new List<Transform>();
        // This builds 52 cards, four suits times values 2 to 14. Each card object and its sprite
        // are named after the CardColor value, an underscore and the number, and generator.cards
        // holds them suit by suit in ascending value.
        for (int suit = 0; suit < 4; suit++)
        {
            for (int value = 2; value <= 14; value++)
            {
                CardConfig card = Add<CardConfig>((CardColor)suit + "_" + value);
                card.cardColor = (CardColor)suit;
                card.cardVal = value;
                card.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = card.name };
                Engine.MakePrefab(card.gameObject);
                generator.cards.Add(card.gameObject);
            }
        }
        generator.bite = Add<BiteValue>("bite").gameObject;
        Engine.MakePrefab(generator.bite);
    }

    static ControlView Controls(GamePlayView game)
    {
        // The control panel starts hidden, while its buttons are created active under it.
        ControlView controls = Add<ControlView>("controlView", game, false);
        controls.blindButton = Button("blindButton", controls);
        controls.chalButton = Button("chalButton", controls);
        controls.plusChalButton = Button("plusChalButton", controls);
        controls.minusChalButton = Button("minusChalButton", controls);
        controls.packButton = Button("packButton", controls);
        controls.slideShowButton = Button("slideShowButton", controls);
        controls.showButton = Button("showButton", controls);
        return controls;
    }

    static GameObject Button(string name, Component parent)
    {
        GameObject button = Add<tk2dUIItem>(name, parent).gameObject;
        // Each button gets a hidden child named Deactive carrying a Deactive placeholder sprite.
        Mark(Go("Deactive", button.transform, false), "Deactive");
        return button;
    }

    static PlayerSit Seat(GamePlayView game, int number, Vector3 position)
    {
        PlayerSit seat = Add<PlayerSit>("seat" + number, game);
        seat.transform.localPosition = position;
        seat.userID = string.Empty;
        // emptySitView is the only part of the seat created active; every other view starts
        // hidden.
        seat.emptySitView = Add<BaseView>("emptySitView", seat);
        seat.noUserView = Add<BaseView>("noUserView", seat, false);
        seat.chatView = Add<BaseView>("chatView", seat, false);
        seat.chatMessage = Add<tk2dTextMesh>("chatMessage", seat.chatView);
        seat.moneyBoxView = Add<BaseView>("moneyBoxView", seat, false);
        seat.moneyText = Add<tk2dTextMesh>("moneyText", seat.moneyBoxView);
        seat.inviteFriendView = Add<BaseView>("inviteFriendView", seat, false);

        // Each seat carries two parallel hidden layouts, userView and otherUserView, with matching
        // kinds of children; only otherUserView adds a crown marker.
        BaseView me = seat.userView = Add<BaseView>("userView", seat, false);
        seat.playerName = Add<tk2dTextMesh>("playerName", me);
        seat.playerAmount = Add<tk2dTextMesh>("playerAmount", me);
        seat.playerImage = Add<SpriteRenderer>("playerImage", me);
        seat.dabooView = Mark(Add<DabboView>("dabooView", me, false), "Dabbo");
        seat.mainUserTurnAnimationView = Mark(Add<BaseView>("mainUserTurnAnimationView", me, false), "Turn");
        seat.mainUserWinAnimation = Mark(Add<BaseView>("mainUserWinAnimation", me, false), "Win");
        seat.mainUserHiddenView = Add<BaseView>("mainUserHiddenView", me, false);
        seat.userGiftContainer = Add<SpriteRenderer>("userGiftContainer", me, false).transform;
        tk2dUIItem see = Mark(Add<tk2dUIItem>("seeButton", me, false), "See");
        // The see button sends OnSee to the seat object, not to the view it sits in.
        see.sendMessageTarget = seat.gameObject;
        see.SendMessageOnClickMethodName = "OnSee";
        seat.seeButton = see.gameObject;
        // The card slots sit 2 below the userView centre, while otherUserView's slots sit 1 above
        // its centre.
        seat.registerUserCards = CardSlots("registerUserCards", me, -2);

        BaseView other = seat.otherUserView = Add<BaseView>("otherUserView", seat, false);
        seat.otherPlayerName = Add<tk2dTextMesh>("otherPlayerName", other);
        seat.otherPlayerAmount = Add<tk2dTextMesh>("otherPlayerAmount", other);
        seat.otherPlayerImage = Add<SpriteRenderer>("otherPlayerImage", other);
        seat.otherDabooView = Mark(Add<DabboView>("otherDabooView", other, false), "Dabbo");
        seat.userTurnAnimationView = Mark(Add<BaseView>("userTurnAnimationView", other, false), "Turn");
        seat.otherUserWinAnimation = Mark(Add<BaseView>("otherUserWinAnimation", other, false), "Win");
        seat.otherUserHiddenView = Add<BaseView>("otherUserHiddenView", other, false);
        seat.otherCrounView = Mark(Add<CrounView>("otherCrounView", other, false), "Crown");
        seat.otherUserGiftContainer = Add<SpriteRenderer>("otherUserGiftContainer", other, false).transform;
        seat.otherUserCards = CardSlots("otherUserCards", other, 1);
        return seat;
    }

    /// <summary>A placeholder sprite named after what it marks, so the screen listing shows it.</summary>
    static T Mark<T>(T marked, string name) where T : Component
    {
        // The sprite's name is the only thing that identifies the marker; no art is attached.
        marked.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
        return marked;
    }

    static GameObject Mark(GameObject marked, string name)
    {
        // Goes through the Transform so the generic Mark can be reused; the sprite lands on the
        // same object either way.
        return Mark(marked.transform, name).gameObject;
    }

    /// <summary>Three face-down card slots, hidden until dealt.</summary>
    static Transform[] CardSlots(string name, Component parent, float y)
    {
        // The holder is placed vertically by y; the three slots are centred on it 0.3 apart, at x
        // = -0.3, 0 and 0.3, with sortingOrder 1 to 3 so each later card draws over the earlier
        // one.
        Transform holder = Go(name, parent).transform;
        holder.localPosition = new Vector3(0, y, 0);
        Transform[] slots = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            SpriteRenderer slot = Add<SpriteRenderer>("card" + (i + 1), holder, false);
            slot.sprite = new Sprite { name = "Back" };
            slot.sortingOrder = i + 1;
            slot.transform.localPosition = new Vector3(0.3f * (i - 1), 0, 0);
            slots[i] = slot.transform;
        }
        return slots;
    }

    /// <summary>Six tabs; each holds gifts named 0, 1, 2 (child 1 the name, child 2 the price).</summary>
    static GiftView Gifts(UIManager1 ui)
    {
        GiftView gifts = Add<GiftView>("giftView", ui, false);
        gifts.giftContentView = Add<BaseView>("giftContentView", gifts, false);
        gifts.giftSprite = Add<SpriteRenderer>("giftSprite", gifts.giftContentView);
        gifts.giftName = Add<tk2dTextMesh>("giftName", gifts.giftContentView);
        gifts.giftPrice = Add<tk2dTextMesh>("giftPrice", gifts.giftContentView);
        // The out argument writes each tab's sprite array straight into the matching GiftView
        // field while the tab is built.
        gifts.flagView = GiftTab(gifts, "flagView", GiftType.FLAG, out gifts.flagSprites, new[] { "India", "Brazil", "Japan" });
        gifts.clothView = GiftTab(gifts, "clothView", GiftType.CLOTH, out gifts.clothSprites, new[] { "Cap", "Scarf", "Jacket" });
        gifts.drinkView = GiftTab(gifts, "drinkView", GiftType.DRINK, out gifts.drinkSprites, new[] { "Tea", "Coffee", "Juice" });
        gifts.flowersView = GiftTab(gifts, "flowersView", GiftType.FLOWER, out gifts.flowerSprites, new[] { "Rose", "Lily", "Tulip" });
        gifts.foodView = GiftTab(gifts, "foodView", GiftType.FOOD, out gifts.foodSprites, new[] { "Cake", "Pizza", "Burger" });
        gifts.smileyView = GiftTab(gifts, "smileyView", GiftType.SMILEY, out gifts.smileySprites, new[] { "Smile", "Wink", "Laugh" });
        // Only the flag tab stays visible; the other five tabs start hidden.
        Off(gifts.clothView, gifts.drinkView, gifts.flowersView, gifts.foodView, gifts.smileyView);
        return gifts;
    }

    static BaseView GiftTab(GiftView gifts, string name, GiftType type, out Sprite[] sprites, string[] names)
    {
        // Gift i costs 100 * (i + 1), so 100, 200 and 300. Its children are added as icon, name,
        // price, and that order fixes which child index holds what.
        BaseView tab = Add<BaseView>(name, gifts);
        sprites = new Sprite[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            sprites[i] = new Sprite();
            sprites[i].name = names[i];
            GiftConfig gift = Add<GiftConfig>(i.ToString(), tab);
            gift.uiItem = gift.gameObject.AddComponent<tk2dUIItem>();
            gift.giftType = type;
            gift.giftPrice = 100 * (i + 1);
            Add<SpriteRenderer>("icon", gift).sprite = sprites[i];
            Add<tk2dTextMesh>("name", gift).text = names[i];
            Add<tk2dTextMesh>("price", gift);
        }
        return tab;
    }

    static ChatViewControler Chat(UIManager1 ui)
    {
        ChatViewControler chat = Add<ChatViewControler>("chatView", ui, false);
        // The row is filled before its buttons are set up, because deleteButton only exists once
        // Autofill has created it.
        GameObject row = Add<ChatItem>("item").gameObject;
        Autofill.Fill(row);
        // A tap on the row picks its template; a tap on its delete button removes it.
        foreach (GameObject button in new[] { row, row.GetComponent<ChatItem>().deleteButton })
        {
            tk2dUIItem press = button.AddComponent<tk2dUIItem>();
            press.sendMessageTarget = row;
            press.SendMessageOnClickMethodName = button == row ? "OnTemplate" : "OnDelete";
        }
        // The row becomes a prefab only after both click handlers are attached, so the template
        // carries them.
        Engine.MakePrefab(row);
        chat.item = row;
        chat.myHistory = Bubble("myHistory");
        chat.otherHistory = Bubble("otherHistory");
        chat.templateView = Add<AddNewTemplateView>("templateView", chat, false);
        // Six anchor points sit at x 3, from y 2.5 down to -2.5 in steps of 1.
        chat.chatPositions = new Transform[6];
        for (int i = 0; i < 6; i++)
        {
            chat.chatPositions[i] = Go("chatPosition" + (i + 1), chat).transform;
            chat.chatPositions[i].localPosition = new Vector3(3, 2.5f - i, 0);
        }
        return chat;
    }

    static GameObject Bubble(string name)
    {
        // The bubble template is built at the root with a single Message text child and made a
        // prefab.
        GameObject bubble = Go(name);
        Add<tk2dTextMesh>("Message", bubble.transform);
        Engine.MakePrefab(bubble);
        return bubble;
    }

    static DealerView Dealer(UIManager1 ui, Sprite[] girls)
    {
        DealerView view = Add<DealerView>("dealerView", ui, false);
        // dealerInfo is active inside the hidden dealerView; tipsAndSlider under it starts hidden.
        view.dealerInfo = Go("dealerInfo", view.transform);
        view.dealerSpriteRenderer = Add<SpriteRenderer>("dealerSpriteRenderer", view.dealerInfo.transform);
        view.dealerNameText = Add<tk2dTextMesh>("dealerNameText", view.dealerInfo.transform);
        view.tipAmountText = Add<tk2dTextMesh>("tipAmountText", view.dealerInfo.transform);
        view.dealerTime = Add<tk2dTextMesh>("dealerTime", view.dealerInfo.transform);
        view.tipsAndChangeDealer = Go("tipsAndChangeDealer", view.dealerInfo.transform);
        view.tipsAndSlider = Go("tipsAndSlider", view.dealerInfo.transform, false);
        // One tip slider: its scrollbar (reset on open) and its value bar; a slide sets the tip.
        view.tipScroll = Add<tk2dUIScrollbar>("tipSlider", view.tipsAndSlider.transform);
        // The progress bar sits on the same object as the scrollbar, rather than on a child of it.
        view.sliderValue = view.tipScroll.gameObject.AddComponent<tk2dUIProgressBar>();
        view.tipScroll.sendMessageTarget = view.gameObject;
        view.tipScroll.SendMessageOnScrollMethodName = "OnTipSlider";
        view.tipText = Add<tk2dTextMesh>("tipText", view.tipsAndSlider.transform);
        view.dealerPurchaseView = Add<DealerPurchaseView>("dealerPurchaseView", view, false);
        view.dealersView = Add<BaseView>("dealersView", view, false);
        for (int i = 0; i < girls.Length; i++)
        {
            DealerConfig item = Add<DealerConfig>(i.ToString(), view.dealersView);
            item.gameObject.AddComponent<SpriteRenderer>().sprite = girls[i];
            item.uiItem = item.gameObject.AddComponent<tk2dUIItem>();
            // Dealer i costs 1000 * (i + 1), so 1000 to 4000 for the four dealers, and shows the
            // matching named sprite.
            item.price = 1000 * (i + 1);
        }
        return view;
    }
}
