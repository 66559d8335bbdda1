/*
 * Drives one or two game clients, started through Harness, by sending text commands with Do and
 * polling each client's screen listing with Until, which fails the test on timeout and returns the
 * listing it matched. Guest signs a player in and ToTable takes them to a table. Every test with
 * two clients seats Alice first, and Bob's ToTable waits until Alice's name shows, so both clients
 * are at one table. Prices are checked as drops from the 30000 starting chips. One test instead
 * drives a Popup component directly, in a scene registered with Engine.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// Gifts, dealer tip and change, table info, the in-game menu, settings, help,
/// the back keys, connection loss and pause, through the start.
/// </summary>
public class TableFeatureTests
{
    /// <summary>
    /// Takes `screen` listings until one holds the text (or, with absent, until none does).
    /// </summary>
    private static string Until(Game game, string text, bool absent = false, int seconds = 20)
    {
        // The deadline is wall-clock time, so a client that never reaches the wanted state fails
        // the test after the given seconds instead of hanging it.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        string screen = game.Screen();
        // The loop runs while the text's presence still equals absent: with absent false it waits
        // for the text to appear, and with true for it to go. A listing is always taken first, so
        // a state that already holds returns at once.
        while (screen.Contains(text) == absent && DateTime.Now < end)
        {
            Thread.Sleep(200);
            screen = game.Screen();
        }
        // This check is repeated because the loop also stops at the deadline, and the failure
        // message carries the last listing to show what was on screen instead.
        Assert.True(screen.Contains(text) != absent, "'" + text + "' " + (absent ? "still shows" : "did not show") + ":\n" + screen);
        return screen;
    }

    /// <summary>
    /// A guest signed in at the main menu. Real time (timescale 1) leaves ten seconds between the
    /// second seat and the round's boot, and keeps short-lived notices up long enough to see.
    /// </summary>
    private static Game Guest(string name, string prefs = null, bool realTime = false)
    {
        // Without realTime no extra arguments are passed, and with it the pair sets
        // TEENPATTI_TIMESCALE to 1. A null prefs takes a file from Harness.TempFile.
        Game game = Harness.Start("main", prefs ?? Harness.TempFile("prefs.json"), realTime ? new[] { "TEENPATTI_TIMESCALE", "1" } : new string[0]);
        game.Do("click initialView OnPlayAsGuest", "type guestRegistrationView/textInput " + name, "click guestRegistrationView OnLogin");
        // The method returns only once the main menu lists the name, so callers can click
        // main-menu buttons straight away.
        Until(game, "mainView/userName: " + name);
        return game;
    }

    /// <summary>
    /// Play Now (until the other player shows, when given), then take the seat (null: only watch).
    /// </summary>
    private static void ToTable(Game game, string name, string seat, string other = null)
    {
        game.Do("click mainView OnPlayNow");
        // With no other player, the dealer area marks arrival at the table. With another player,
        // the wait makes sure that player is at this client's table before a seat is chosen.
        Until(game, other == null ? "gameview/cardSuffler" : "otherPlayerName: " + other);
        if (seat != null)
        {
            game.Do("click gameview " + seat);
            // Whichever seat button is clicked, the own player is listed as seat1, because seats
            // are shown relative to the viewer.
            Until(game, "seat1/userView/playerName: " + name);
        }
    }

    [Fact]
    public void GiftForOnePlayerAndForTheTableIsPaidAndShowsOnEveryClient()
    {
        using (Game alice = Guest("Alice", null, true))
        using (Game bob = Guest("Bob", null, true))
        {
            ToTable(alice, "Alice", "OnOne");
            ToTable(bob, "Bob", "OnTwo", "Alice");
            // Waits until Alice's client lists Bob in seat2, so that his gift button is there to
            // click.
            Until(alice, "seat2/otherUserView/otherPlayerName: Bob");

            alice.Do("click gameview/seat2 OnGift", "click giftView OnDrink");
            // Coffee is the first drink and costs 200, so Alice's amount falls from 30000 to
            // 29800.
            Assert.Contains("giftView/drinkView/1/price: 200", Until(alice, "giftView/drinkView/1/name: Coffee"));
            alice.Do("click giftView/drinkView/1");
            Until(alice, "giftContentView/giftName: Coffee");
            alice.Do("click giftView OnGiftContentPurchase");
            string screen = Until(alice, "seat2/otherUserView/otherUserGiftContainer: (sprite Coffee)");
            Assert.Contains("seat1/userView/playerAmount: $29800", screen);
            // A gift for one player shows only on the receiver's seat, so Alice's own gift
            // container stays unlisted.
            Assert.DoesNotContain("seat1/userView/userGiftContainer", screen);
            // On Bob's own client he is seat1, so the Coffee shows in his user gift container.
            Until(bob, "seat1/userView/userGiftContainer: (sprite Coffee)");

            // The food at index 2 is bought for everyone. It shows on both seats and takes another
            // 600 chips, from 29800 to 29200.
            alice.Do("click gameview/seat2 OnGift", "click giftView OnFood", "click giftView/foodView/2", "click giftView OnGiftContentPurchaseForAll");
            screen = Until(alice, "seat2/otherUserView/otherUserGiftContainer: (sprite Burger)");
            Assert.Contains("seat1/userView/userGiftContainer: (sprite Burger)", screen);
            Assert.Contains("seat1/userView/playerAmount: $29200", screen);
            screen = Until(bob, "seat1/userView/userGiftContainer: (sprite Burger)");
            // Bob took OnTwo and Alice took OnOne, so from Bob's seat1 Alice is one seat back in
            // the ring of five, which is seat5.
            Assert.Contains("seat5/otherUserView/otherUserGiftContainer: (sprite Burger)", screen);
        }
    }

    [Fact]
    public void DealerTipIsPaidAndEveryClientShowsTheThanksAndTheTotal()
    {
        // Real time: the dealer's thanks shows for two seconds.
        using (Game alice = Guest("Alice", null, true))
        using (Game bob = Guest("Bob", null, true))
        {
            ToTable(alice, "Alice", "OnOne");
            // Bob only watches with no seat, yet he still receives the dealer's message and the
            // tip total.
            ToTable(bob, "Bob", null, "Alice");

            alice.Do("click gameview/cardSuffler OnGirl");
            Until(alice, "dealerView/dealerInfo/dealerNameText: Ria");
            // The slider set half-way is expected to give a tip of 12001.
            alice.Do("click dealerView OnFirstTip", "slide tipSlider 0.5");
            Until(alice, "tipsAndSlider/tipText: 12001");
            alice.Do("click dealerView OnSecondTip");
            string screen = Until(alice, "cardSuffler/dealerMessage: Alice Thanks For The Tip");
            // The tip comes off the starting chips: 30000 minus 12001 is 17999. The dealer view
            // has closed by itself once the thanks show.
            Assert.Contains("seat1/userView/playerAmount: $17999", screen);
            Assert.DoesNotContain("dealerView/", screen);

            Until(bob, "cardSuffler/dealerMessage: Alice Thanks For The Tip");
            bob.Do("click gameview/cardSuffler OnGirl");
            // Bob's dealer view reports the tip amount Alice paid.
            Until(bob, "dealerView/dealerInfo/tipAmountText: 12001");
        }
    }

    [Fact]
    public void ChangedDealerIsPaidAndEveryClientShowsHerAndTheNotices()
    {
        using (Game alice = Guest("Alice"))
        using (Game bob = Guest("Bob"))
        {
            ToTable(alice, "Alice", "OnOne");
            ToTable(bob, "Bob", null, "Alice");

            alice.Do("click gameview/cardSuffler OnGirl", "click dealerView OnChangeDealer");
            // The dealer at list index 2 is Sana, priced at 3000.
            Assert.Contains("dealersView/2/textPrice: 3000", Until(alice, "dealersView/2/textName: Sana"));
            alice.Do("click dealersView/2");
            Until(alice, "dealerPurchaseView/nameText: Sana");
            alice.Do("click dealerPurchaseView OnPurchase");
            string screen = Until(alice, "cardSuffler/dealerRenderer: (sprite Sana)");
            // 30000 minus Sana's 3000 leaves 27000, and the dealer view has closed after the
            // purchase.
            Assert.Contains("seat1/userView/playerAmount: $27000", screen);
            Assert.DoesNotContain("dealerView/", screen);

            Until(bob, "cardSuffler/dealerRenderer: (sprite Sana)");
            // Bob, only watching, sees the new dealer sprite and both notices in turn, the request
            // naming Alice and the one naming Sana.
            Until(bob, "Alice Has Requested To Change Dealer");
            Until(bob, "Sana Now Dealing On Table");
            bob.Do("click gameview/cardSuffler OnGirl");
            Until(bob, "dealerView/dealerInfo/dealerNameText: Sana");
        }
    }

    [Fact]
    public void TableInfoShowsBootMaximumChaalAndPotLimit()
    {
        using (Game alice = Guest("Alice"))
        {
            ToTable(alice, "Alice", null);
            alice.Do("click gameview OnTableState");
            // The boot, maximum chaal and pot limit lines are matched as whole literal texts,
            // bracketed numbers included, so any change in wording or figures fails.
            string screen = Until(alice, "tableStateView/bootAmountText: On this table boot amount is 50");
            Assert.Contains("tableStateView/maxChalText: [2] You can play chaal of maximum 6400 chips.", screen);
            Assert.Contains("tableStateView/potLimitText: [3] Pot limit is 102400 chips.", screen);
            alice.Do("click tableStateView OnClose");
            // With absent true, the wait holds until no tableStateView entry is left in the
            // listing.
            Until(alice, "tableStateView/", true);
        }
    }

    [Fact]
    public void InGameMenuClosesStandsUpToWatchAndGoesBackToTheLobby()
    {
        using (Game alice = Guest("Alice"))
        using (Game bob = Guest("Bob"))
        {
            ToTable(alice, "Alice", "OnOne");
            ToTable(bob, "Bob", "OnTwo", "Alice");
            Until(alice, "seat2/otherUserView/otherPlayerName: Bob");

            alice.Do("click gameview OnInGameBack");
            Until(alice, "inGamePauseView: (sprite Menu)");
            alice.Do("click inGamePauseView OnClose");
            // Closing the menu must remove its sprite entry, so the absent form of Until is used.
            Until(alice, "inGamePauseView: (sprite Menu)", true);

            alice.Do("click gameview OnInGameBack", "click inGamePauseView OnStandUp");
            // Standing up removes Alice's own seat entry while she keeps watching Bob, and Bob's
            // client then no longer lists her.
            string screen = Until(alice, "seat1/userView/playerName", true);
            Assert.Contains("otherPlayerName: Bob", screen);
            Until(bob, "otherPlayerName: Alice", true);

            bob.Do("click gameview OnInGameBack", "click inGamePauseView OnBackToLobby");
            screen = Until(bob, "mainView/userName: Bob");
            // Going back to the lobby removes every gameview entry, and Alice's client drops Bob.
            Assert.DoesNotContain("gameview/", screen);
            Until(alice, "otherPlayerName: Bob", true);
            // The combined output of both clients must hold no ERROR after standing up and
            // leaving.
            Assert.DoesNotContain("ERROR", alice.Output + bob.Output);
        }
    }

    [Fact]
    public void SoundSettingIsKeptAcrossARestartAndLogoutShowsTheInitialScreen()
    {
        string prefs = Harness.TempFile("prefs.json");
        // The same prefs file is passed to both runs, so the second client reads what the first
        // one saved.
        using (Game alice = Guest("Alice", prefs))
        {
            alice.Do("click mainView OnSetting");
            Until(alice, "settingView: (sprite Settings)");
            alice.Do("toggle settingView/toggleButton", "click settingView OnLogout");
            string screen = Until(alice, "initialView: (sprite Initial)");
            Assert.DoesNotContain("mainView/", screen);
            Assert.DoesNotContain("settingView", screen);
        }
        // After the first client is disposed, the prefs file stores IsSound as i:0, which is off
        // after one toggle.
        Assert.Contains("\"IsSound\": \"i:0\"", File.ReadAllText(prefs));
        using (Game alice = Guest("Alice", prefs))
        {
            // Read back as off, one toggle turns the sound on again.
            alice.Do("click mainView OnSetting", "toggle settingView/toggleButton");
            Until(alice, "settingView: (sprite Settings)");
        }
        // After the second run, one more toggle has stored IsSound as i:1.
        Assert.Contains("\"IsSound\": \"i:1\"", File.ReadAllText(prefs));
    }

    [Fact]
    public void HelpOpensFromTheInitialScreenAndEscapeReturns()
    {
        using (Game game = Harness.Start("main", Harness.TempFile("prefs.json")))
        {
            Until(game, "initialView: (sprite Initial)");
            game.Do("click initialView OnHowToPlay");
            Assert.DoesNotContain("initialView", Until(game, "helpView: (sprite Help)"));
            // Escape alone closes help and brings back the initial view.
            game.Do("key Escape");
            Assert.DoesNotContain("helpView", Until(game, "initialView: (sprite Initial)"));
        }
    }

    [Fact]
    public void BackAndEscapeCloseViewsOpenTheTableMenuAndLeaveTheMainMenu()
    {
        using (Game alice = Harness.Start("main", Harness.TempFile("prefs.json")))
        {
            alice.Do("click initialView OnPlayAsGuest");
            Until(alice, "guestRegistrationView/textInput");
            // Escape on the registration view closes it without signing in, and guest sign-in is
            // then done again.
            alice.Do("key Escape");
            Until(alice, "guestRegistrationView", true);
            alice.Do("click initialView OnPlayAsGuest", "type guestRegistrationView/textInput Alice", "click guestRegistrationView OnLogin");
            Until(alice, "mainView/userName: Alice");

            alice.Do("click mainView OnSetting");
            Until(alice, "settingView: (sprite Settings)");
            alice.Do("key Escape");
            // From settings, Escape returns to the main menu rather than leaving it.
            Assert.Contains("mainView/userName: Alice", Until(alice, "settingView", true));

            ToTable(alice, "Alice", "OnOne");
            // At the table with no view open, Escape opens the in-game menu, and a second Escape
            // closes it.
            alice.Do("key Escape");
            Until(alice, "inGamePauseView: (sprite Menu)");
            alice.Do("key Escape");
            Until(alice, "inGamePauseView", true);
            alice.Do("click gameview/cardSuffler OnGirl");
            Until(alice, "dealerView/dealerInfo/dealerNameText");
            // With the dealer view open, Escape must close only that view. The half-second wait
            // lets any menu opened by the same key press appear before the listing is checked for
            // inGamePauseView.
            alice.Do("key Escape", "wait 0.5");
            string screen = Until(alice, "dealerView/", true);
            Assert.DoesNotContain("inGamePauseView", screen);
            // The gift view is opened from Alice's own seat and shows its flag list. Escape must
            // close it the same way as the dealer view.
            alice.Do("click gameview/seat1 OnGift", "click giftView OnFlag");
            Until(alice, "giftView/flagView/0/name");
            alice.Do("key Escape", "wait 0.5");
            Assert.DoesNotContain("inGamePauseView", Until(alice, "giftView/", true));

            // Escape reopens the in-game menu, whose OnBackToLobby button leads to the main menu.
            alice.Do("key Escape", "click inGamePauseView OnBackToLobby");
            Until(alice, "mainView/userName: Alice");
            alice.Do("key Escape");
            // Escape on the main menu disconnects, which WaitFor sees as Yes Disconnected in the
            // output, and then shows the initial screen.
            alice.WaitFor("Yes Disconnected");
            Until(alice, "initialView: (sprite Initial)");

            // Back on the initial screen quits the app: the next commands are never taken.
            alice.Do("key Escape", "wait 1", "screen");
            alice.WaitFor("> key Escape");
            Thread.Sleep(3000);
            // Only output after the last echoed key Escape is searched, so an echoed wait 1 there
            // would mean the app kept taking commands. The three-second sleep gives such an echo
            // time to appear.
            Assert.DoesNotContain("> wait 1", alice.Output.Substring(alice.Output.LastIndexOf("> key Escape", StringComparison.Ordinal)));
        }
    }

    [Fact]
    public void LostConnectionShowsWaitingThenReconnectsAndThePopupGoes()
    {
        using (Game alice = Guest("Alice"))
        {
            ToTable(alice, "Alice", "OnOne");
            alice.Do("net off");
            // Turning the network off at the table brings up the progress popup with the waiting
            // message.
            Until(alice, "progressPopup/messageLabel: Waiting for connection..");
            alice.Do("net on");
            alice.WaitFor("Yes Disconnected");
            // Reconnecting is expected to log a disconnect and then a connect, allowing up to 40
            // seconds. Once the popup is gone, Alice is still seated.
            alice.WaitFor("Yes Connected", 40);
            string screen = Until(alice, "Waiting for connection..", true);
            Assert.Contains("seat1/userView/playerName: Alice", screen);
        }
    }

    [Fact]
    public void TheProgressPopupShownAgainWhileItsHideIsPendingStaysUp()
    {
        // The registered scene holds only a progressPopup object whose Popup fields are filled by
        // Autofill, so the popup runs with no game client.
        Engine.RegisterScene("table tests: popup", () => Autofill.Fill(new GameObject("progressPopup").AddComponent<Popup>().gameObject));
        Engine.LoadScene("table tests: popup");
        Popup popup = UnityEngine.Object.FindObjectOfType<Popup>();
        popup.ShowView("Please wait", "Connecting...");
        Engine.Run(1);
        popup.HideView();
        // A single Step after HideView leaves that hide pending when ShowView is called with a new
        // message. After a second of running, the popup must be visible, active and showing the
        // second text.
        Engine.Step();
        popup.ShowView("Please wait", "Waiting for connection..");
        Engine.Run(1);
        Assert.True(popup.isVisible && popup.gameObject.activeSelf);
        Assert.Equal("Waiting for connection..", popup.messageLabel.text);
    }

    [Fact]
    public void PausingAtTheTableLeavesTheRoom()
    {
        using (Game alice = Guest("Alice"))
        using (Game bob = Guest("Bob"))
        {
            ToTable(alice, "Alice", "OnOne");
            ToTable(bob, "Bob", "OnTwo", "Alice");
            Until(alice, "seat2/otherUserView/otherPlayerName: Bob");

            // Pausing the app at the table makes Bob's client drop Alice, and on resume she is at
            // the main menu with no table entries and no ERROR output.
            alice.Do("pause");
            Until(bob, "otherPlayerName: Alice", true);
            alice.Do("resume");
            Assert.DoesNotContain("gameview/", Until(alice, "mainView/userName: Alice"));
            Assert.DoesNotContain("ERROR", alice.Output);
        }
    }
}
