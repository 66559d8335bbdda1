/*
 * Tests a card round two ways. First, game processes of the main scene are run, where guests sit,
 * bet, ask for a show or time out. Second, the main scene is loaded into the test's own engine,
 * and GameManager, TableInfo and the views are called directly. The static constructor points the
 * in-process preferences at a temporary file and registers the scenes once. Dispose runs after
 * each test and loads an empty scene, so the next test starts with no objects. In-process tests
 * build their tables with Table and their hands with Hand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// A round and a time out through the start, and the rules a round rests on, in-process.
/// </summary>
public class RoundTests : IDisposable
{
    static RoundTests()
    {
        Environment.SetEnvironmentVariable("TEENPATTI_PREFS", Harness.TempFile("prefs.json"));
        MainScene.Register();
        Engine.RegisterScene("round tests: empty", () => { });
    }

    public void Dispose()
    {
        Engine.LoadScene("round tests: empty");
    }

    // ---- through the start ----

    private static string WaitScreen(Game game, string text, int seconds = 20)
    {
        // Works like the harness's ScreenUntil but takes listings back to back, with no pause
        // between them and a 20 s default.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        string screen = game.Screen();
        while (!screen.Contains(text) && DateTime.Now < end)
        {
            screen = game.Screen();
        }
        Assert.Contains(text, screen);
        return screen;
    }

    private static Game Guest(string name, string prefs)
    {
        Game game = Harness.Start("main", prefs);
        game.Do("click initialView OnPlayAsGuest", "type guestRegistrationView/textInput " + name, "click guestRegistrationView OnLogin");
        WaitScreen(game, "mainView/userMoney");
        return game;
    }

    /// <summary>Ann sits at seat 3 and holds the marker; Bob sits at seat 1 and has the first turn.</summary>
    private static void SitDown(Game ann, Game bob)
    {
        // OnThree and OnOne pick seats 3 and 1; each player's own screen still lists that player
        // at seat1.
        ann.Do("click mainView OnPlayNow", "wait 2", "click gameview OnThree");
        WaitScreen(ann, "seat1/userView/playerName: Ann");
        bob.Do("click mainView OnPlayNow", "wait 2", "click gameview OnOne");
        WaitScreen(ann, "Round Starts In");
        WaitScreen(bob, "Round Starts In");
    }

    /// <summary>The hand the screen shows for a player, rebuilt from its card names (Spade_14 is 14S).</summary>
    private static BiteValue Shown(string screen, string player)
    {
        // A card line such as "\nP/Spade_14(Clone)" gives the suit's first letter in group 1 and
        // the value in group 2, so it becomes "14S". Exactly three cards must be listed for the
        // player.
        MatchCollection cards = Regex.Matches(screen, "\\n" + player + "/(.)[a-z]+_(\\d+)\\(Clone\\)");
        Assert.Equal(3, cards.Count);
        return Hand(string.Join(" ", cards.Select(m => m.Groups[2].Value + m.Groups[1].Value)));
    }

    private const string MyTurn = "seat1/userView/mainUserTurnAnimationView: (sprite Turn)";

    [Fact]
    public void TwoGuestsPlayARoundAndTheBetterHandTakesThePot()
    {
        string annPrefs = Harness.TempFile("prefs.json");
        string annHas;
        using (Game ann = Guest("Ann", annPrefs))
        using (Game bob = Guest("Bob", Harness.TempFile("prefs.json")))
        {
            SitDown(ann, bob);
            // After the boot of 50, each player holds 29950 of 30000 and the pot is 100. Bob has
            // the first turn with his cards face down, so chaal is disabled but blind is not. On
            // Ann's screen, Bob sits at seat4.
            string bobSees = WaitScreen(bob, MyTurn);
            Assert.Contains("seat1/userView/playerAmount: $29950", bobSees);
            Assert.Contains("seat1/userView/registerUserCards/card3: (sprite Back)", bobSees);
            Assert.Contains("seat3/otherUserView/otherUserCards/card3: (sprite Back)", bobSees);
            Assert.Contains("controlView/chalButton/Deactive", bobSees);
            Assert.DoesNotContain("controlView/blindButton/Deactive", bobSees);
            string annSees = WaitScreen(ann, "gameAmountText: $ 100");
            Assert.Contains("seat1/userView/playerAmount: $29950", annSees);
            Assert.Contains("seat4/otherUserView/userTurnAnimationView: (sprite Turn)", annSees);

            // Bob plays blind at the boot; Ann sees (the stake doubles), tries plus and minus, and chaals.
            bob.Do("click controlView/blindButton");
            annSees = WaitScreen(ann, MyTurn);
            Assert.Contains("seat4/otherUserView/otherPlayerName: Blind", annSees);
            // Against a blind bet of 50, a still-blind player is asked for 50. Seeing doubles that
            // to 100, plus doubles it again to 200, and minus halves it back.
            Assert.Contains("controlView/challAmountText: $50", annSees);
            ann.Do("click seat1/userView/seeButton");
            annSees = WaitScreen(ann, "controlView/challAmountText: $100");
            Assert.Contains("controlView/blindButton/Deactive", annSees);
            Assert.DoesNotContain("controlView/chalButton/Deactive", annSees);
            Assert.Contains("Ann/", annSees);
            ann.Do("click controlView/plusChalButton");
            WaitScreen(ann, "controlView/challAmountText: $200");
            ann.Do("click controlView/minusChalButton");
            WaitScreen(ann, "controlView/challAmountText: $100");
            ann.Do("click controlView/chalButton");

            // Blind after a seen chaal pays half; Bob asks for the show.
            bobSees = WaitScreen(bob, MyTurn);
            // Ann's seen chaal of 100 costs the blind Bob half, 50, so the pot is 100 + 50 + 100 =
            // 250.
            Assert.Contains("seat3/otherUserView/otherPlayerName: Chaal", bobSees);
            Assert.Contains("controlView/challAmountText: $50", bobSees);
            WaitScreen(bob, "gameAmountText: $ 250");
            bob.Do("click controlView/showButton");
            bobSees = WaitScreen(bob, "WinAnimation: (sprite Win)");
            Assert.Contains("Ann/", bobSees);
            Assert.Contains("Bob/", bobSees);

            // The better of the shown hands (Ann's on a tie: Bob asked) takes the pot of 300: each paid 150.
            bool bobWon = bobSees.Contains("seat1/userView/mainUserWinAnimation: (sprite Win)");
            // Bob paid 50 for the boot, 50 blind and 50 for the show; Ann paid 50 and 100. The pot
            // of 300 leaves the winner at 29850 + 300 = 30150 and the loser at 29850. Because the
            // comparison is strict, equal biteValues count as Bob losing.
            Assert.Equal(Shown(bobSees, "Bob").biteValue > Shown(bobSees, "Ann").biteValue, bobWon);
            annHas = bobWon ? "29850" : "30150";
            WaitScreen(bob, "seat1/userView/playerAmount: $" + (bobWon ? "30150" : "29850"));
            WaitScreen(ann, "seat1/userView/playerAmount: $" + annHas);

            // The marker passes to Bob, who starts the next round; Ann leaves before its boot.
            bobSees = WaitScreen(bob, "Round Starts In");
            Assert.Contains("seat1/userView/dabooView: (sprite Dabbo)", bobSees);
            WaitScreen(ann, "seat4/otherUserView/otherDabooView: (sprite Dabbo)");
            // Ann's process quits here. The later Dispose from the using block fails on it, and
            // that failure is swallowed by Dispose's catch. Her chips were saved in annPrefs, so a
            // new run with that file must show the round's result.
            ann.Dispose();
        }
        using (Game again = Guest("Ann", annPrefs))
        {
            Assert.Contains("mainView/userMoney: " + annHas, again.Screen());
        }
    }

    [Fact]
    public void APlayerWhoLetsTheTimerRunOutLosesTheRoundToTheOther()
    {
        using (Game ann = Guest("Ann", Harness.TempFile("prefs.json")))
        using (Game bob = Guest("Bob", Harness.TempFile("prefs.json")))
        {
            SitDown(ann, bob);
            WaitScreen(bob, MyTurn);
            WaitScreen(ann, "seat4/otherUserView/userTurnAnimationView: (sprite Turn)");
            // Nobody acts on Bob's turn, so once the timer runs out (waited up to 30 s) he is
            // marked "Time Exp". The pot of two 50 boots goes to Ann: 29950 + 100 = 30050.
            WaitScreen(ann, "seat4/otherUserView/otherPlayerName: Time Exp", 30);
            string annSees = WaitScreen(ann, "seat1/userView/playerAmount: $30050");
            Assert.Contains("seat1/userView/mainUserWinAnimation: (sprite Win)", annSees);
            WaitScreen(bob, "seat1/userView/playerAmount: $29950");
        }
    }

    [Fact]
    public void AWatcherNeitherDealsNorWinsWhenAPlayerLeavesMidRound()
    {
        using (Game ann = Guest("Ann", Harness.TempFile("prefs.json")))
        using (Game bob = Guest("Bob", Harness.TempFile("prefs.json")))
        using (Game cat = Guest("Cat", Harness.TempFile("prefs.json")))
        {
            ann.Do("click mainView OnPlayNow", "wait 2", "click gameview OnThree");
            WaitScreen(ann, "seat1/userView/playerName: Ann");
            // Cat opens the table without choosing a seat and only watches. She sees Ann at seat3,
            // and Bob's face-down cards at seat1 once the round starts.
            cat.Do("click mainView OnPlayNow");
            WaitScreen(cat, "seat3/otherUserView/otherPlayerName: Ann");
            bob.Do("click mainView OnPlayNow", "wait 2", "click gameview OnOne");
            WaitScreen(bob, MyTurn, 30);
            WaitScreen(cat, "seat1/otherUserView/otherUserCards/card3: (sprite Back)");

            // Bob's process quits mid-round. The remaining player takes the pot of 100, and both
            // screens fall back to waiting for the next round. Bob's Output stays readable after
            // he exits, so it is checked too.
            bob.Do("quit");
            WaitScreen(ann, "seat1/userView/playerAmount: $30050");
            WaitScreen(cat, "Wait Until Next Round Start");
            WaitScreen(ann, "Wait Until Next Round Start");
            foreach (Game game in new[] { ann, bob, cat })
            {
                Assert.DoesNotContain("ERROR", game.Output);
            }
        }
    }

    // ---- the rules, on the game's objects in-process ----

    [Fact]
    public void TheFirstToSitWhereNobodyIsJoinedHoldsTheMarkerBeforeJoining()
    {
        Table();
        Engine.Step();
        // With only me at the table and nobody joined, pressing sit must give me the marker
        // (hasDabbo).
        UIManager1.Instance.JoinOnSitButtonClick();
        Assert.True(GameManager.Instance.iam.hasDabbo);
    }

    /// <summary>"14S 2H 3D": values 2-14 with suit S, H, D or C, as CardGenerator's cards.</summary>
    private static BiteValue Hand(string cards)
    {
        // Each card becomes a child CardConfig of the hand's object. Its value is every character
        // but the last, and its suit is that last character's index in "SHDC": "14S" gives 14 and
        // 0, and "2H" gives 2 and 1. The rank and score are then read from biteName and biteValue.
        BiteValue hand = new GameObject("hand").AddComponent<BiteValue>();
        foreach (string card in cards.Split(' '))
        {
            CardConfig config = new GameObject(card).AddComponent<CardConfig>();
            config.cardVal = int.Parse(card.Substring(0, card.Length - 1));
            config.cardColor = (CardColor)"SHDC".IndexOf(card[card.Length - 1]);
            config.transform.SetParent(hand.transform);
        }
        hand.CalculateBiteValue();
        return hand;
    }

    /// <summary>
    /// Rows run from a trail down to high card, then cover ties within a rank. A-2-3 beats 2-3-4,
    /// and A-K-Q beats K-Q-J. Pairs compare by the pair, then by the odd card. High cards compare
    /// card by card, so 14 12 3 beats 14 12 2. Card order within the string does not matter.
    /// </summary>
    [Theory]
    [InlineData("2S 2H 2D", "Triple", "12H 14H 13H", "Pure Sequence")]
    [InlineData("3C 3S 3H", "Triple", "2S 2H 2D", "Triple")]
    [InlineData("3H 2H 4H", "Pure Sequence", "12S 13H 14D", "Sequence")]
    [InlineData("2S 4H 3D", "Sequence", "14C 13C 11C", "Color")]
    [InlineData("14S 2H 3D", "Sequence", "2C 3S 4H", "Sequence")]
    [InlineData("13S 12H 14D", "Sequence", "11S 12H 13D", "Sequence")]
    [InlineData("2D 5D 3D", "Color", "14S 14H 13D", "Pair")]
    [InlineData("14H 12H 3H", "Color", "14D 11D 10D", "Color")]
    [InlineData("2S 3D 2H", "Pair", "14S 13H 11D", "HighCard")]
    [InlineData("5S 5H 2D", "Pair", "4S 14D 4H", "Pair")]
    [InlineData("9C 8H 9H", "Pair", "9S 5H 9D", "Pair")]
    [InlineData("14S 4H 2D", "HighCard", "13S 12H 10D", "HighCard")]
    [InlineData("14S 12H 3D", "HighCard", "14H 11S 10D", "HighCard")]
    [InlineData("14S 12H 3D", "HighCard", "14H 2S 12D", "HighCard")]
    public void HandRankingTrailPureSequenceSequenceColourPairHighCard(string better, string betterName, string worse, string worseName)
    {
        BiteValue high = Hand(better);
        BiteValue low = Hand(worse);
        Assert.Equal(betterName, high.biteName);
        Assert.Equal(worseName, low.biteName);
        Assert.True(high.biteValue > low.biteValue, better + " " + high.biteValue + " <= " + worse + " " + low.biteValue);
    }

    /// <summary>The main scene in-process, with me at seat 1 and the others at the given seats.</summary>
    private static void Table(params (string id, int seat, bool playing)[] others)
    {
        // Seats me at seat 1 with 30000 chips, and each other player at its own seat with the same
        // local position, all keyed by id in joinedPlayers. SetTableProperties runs only after the
        // players are in place.
        Engine.LoadScene("main");
        GameManager manager = GameManager.Instance;
        manager.iam = new PlayerStructure("me", "Me", 1, 1, 30000, true, "1") { isPlaying = true };
        manager.joinedPlayers["me"] = manager.iam;
        foreach (var other in others)
        {
            manager.joinedPlayers[other.id] = new PlayerStructure(other.id, other.id, other.seat, other.seat, 30000, true, "1") { isPlaying = other.playing };
        }
        TableInfo.Instance.SetTableProperties();
    }

    [Fact]
    public void TheWinnerIsTheBestHandAmongThosePlaying()
    {
        // bob holds the best hand but is not playing, so ann's pair beats my high card and cat's.
        // Once cat holds an equal pair, both are returned, ann first.
        Table(("ann", 2, true), ("bob", 3, false), ("cat", 4, true));
        Dictionary<string, BiteValue> hands = TableInfo.Instance.generatedHands;
        hands["me"] = Hand("14S 13H 11D");
        hands["ann"] = Hand("5S 5H 2D");
        hands["bob"] = Hand("9S 9H 9D");
        hands["cat"] = Hand("2C 3S 7H");
        Assert.Equal(new[] { "ann" }, TableInfo.Instance.GetWinner().Keys);

        hands["cat"] = Hand("5C 5D 2S");
        Assert.Equal(new[] { "ann", "cat" }, TableInfo.Instance.GetWinner().Keys);
    }

    [Theory]
    [InlineData(1, 4)]
    [InlineData(4, 5)]
    [InlineData(5, 1)]
    public void TheNextTurnGoesToTheNextSeatStillPlaying(int current, int next)
    {
        Table(("ann", 2, false), ("bob", 4, true), ("cat", 5, true));
        // Seat 2 is not playing, so from 1 the turn skips to 4, from 4 it goes to 5, and from 5 it
        // wraps round to 1.
        Assert.Equal(next, GameManager.Instance.GetNextTurnUserPos(current));
    }

    [Theory]
    [InlineData(true, 100f, 29950f)]
    [InlineData(false, 50f, 30000f)]
    public void TheBootIsTakenOnlyFromThoseDealtIntoTheRound(bool iPlay, float pot, float myChips)
    {
        Table(("bob", 3, true), ("cat", 5, false));
        GameManager manager = GameManager.Instance;
        PlayerStructure me = manager.iam;
        me.isPlaying = iPlay;
        manager.iam = me;
        manager.joinedPlayers["me"] = me;
        // The changed player is written back to both iam and joinedPlayers so that the two agree.
        // Each dealt player pays 50: with me playing, me and bob make a pot of 100 and leave me
        // 29950; without me, only bob pays 50 and my 30000 stays. Engine.Run gives the collection
        // 1.2 s of engine time.
        manager.isIamJoinedInRoom = true;
        UIManager1.Instance.gameview.ShowView();
        UIManager1.Instance.gameview.SetJoinedPlayersSit(manager.joinedPlayers);
        GameDelegate.RaiseOnCollectBootAmount();
        Engine.Run(1.2f);
        Assert.Equal(pot, TableInfo.Instance.GameAmount);
        Assert.Equal(myChips, manager.iam.totalAmountHave);
    }

    /// <summary>
    /// cat bets (blind or seen) and passes the turn to me; with packedBetween, bob bets and cat packs.
    /// A blind player pays half a seen chaal, a seen player twice a blind one.
    /// </summary>
    [Theory]
    [InlineData(true, false, false, 50f, 50f)]
    [InlineData(true, true, false, 50f, 100f)]
    [InlineData(false, false, false, 100f, 50f)]
    [InlineData(true, false, true, 50f, 50f)]
    public void TheChaalHalvesForABlindPlayerAndDoublesForASeenOne(bool betBlind, bool iHaveSeen, bool packedBetween, float bet, float myStake)
    {
        // cat's blind 50 leaves a blind me at 50 and a seen me at 100, and cat's seen 100 leaves a
        // blind me at 50. When bob bets blind 50 and cat then packs with amount 0, my stake still
        // follows bob's 50.
        Table(("bob", 3, true), ("cat", 5, true));
        UIManager1.Instance.gameview.ShowView();
        if (iHaveSeen)
        {
            UIManager1.Instance.controlView.OnSee();
        }
        GameManager manager = GameManager.Instance;
        if (packedBetween)
        {
            manager.OnGameMoveDataReceived(new MoveData("bob", "cat", bet, betBlind, false, false, false));
            manager.OnGameMoveDataReceived(new MoveData("cat", "me", 0, false, true, false, false));
        }
        else
        {
            manager.OnGameMoveDataReceived(new MoveData("cat", "me", bet, betBlind, false, false, false));
        }
        Assert.Equal(myStake, manager.currentChaalAmount);
        Assert.Equal("$" + myStake, UIManager1.Instance.controlView.challAmountText.text);
    }

    [Fact]
    public void PlusRaisesTheChaalNoHigherThanThePlayersChips()
    {
        Table(("bob", 3, true));
        UIManager1.Instance.gameview.ShowView();
        GameManager.Instance.SetMyAmount(150);
        UIManager1.Instance.controlView.OnSee();
        UIManager1.Instance.controlView.OnPlusChal();
        Assert.Equal(150f, GameManager.Instance.currentChaalAmount);
        Assert.Equal("$150", UIManager1.Instance.controlView.challAmountText.text);
    }

    [Theory]
    [InlineData(1, 3, 3)]
    [InlineData(3, 1, 4)]
    [InlineData(3, 5, 3)]
    public void SeatsArePlacedRelativeToThePlayerAtTheBottom(int mySeat, int otherSeat, int shownAt)
    {
        Table();
        // Every row fits (other − mine) mod 5 + 1; for (3, 1), −2 mod 5 is 3, plus 1 gives 4.
        // UpdatePlayerCustomData must store that same position, even though the player arrives
        // with local position 0.
        Assert.Equal(shownAt, Utility.GetOtherPlayerPositionRelativeToMyPosition(mySeat, otherSeat));

        GameManager manager = GameManager.Instance;
        PlayerStructure me = manager.iam;
        me.playerPosition = mySeat;
        manager.iam = me;
        manager.joinedPlayers["me"] = me;
        manager.UpdatePlayerCustomData("other", new PlayerStructure("other", "Other", otherSeat, 0, 30000, true, "1"));
        Assert.Equal(shownAt, manager.joinedPlayers["other"].playerLocalPosition);
    }
}
