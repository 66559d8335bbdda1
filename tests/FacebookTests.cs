/*
 * Checks Facebook sign-in end to end. It starts game processes of the main and fbtest scenes,
 * drives them with typed commands, and reads their screen listings and the JSON storage file their
 * environment points at. Several tests give one storage path to two processes, or to two runs one
 * after the other, so a record or chips written by one side are read by the other. Each process
 * gets its own fresh preferences file, so storage is the only thing they share.
 */
using System.IO;
using System.Threading;
using Xunit;

/// <summary>
/// Facebook sign-in and what it opens: accounts of the sign-in stand-in, chips in shared storage.
/// </summary>
public class FacebookTests
{
    /// <summary>
    /// The harness applies these environment pairs after its own defaults, so the timescale given
    /// here replaces its "4"; "1" gives real time. The login click is sent but not awaited, so
    /// callers wait on the screen for its result.
    /// </summary>
    private static Game SignIn(string account, string storage, string timescale = "4")
    {
        Game game = Harness.Start("main", Harness.TempFile("prefs.json"), "TEENPATTI_FB_ACCOUNT", account,
            "TEENPATTI_STORAGE", storage, "TEENPATTI_TIMESCALE", timescale);
        game.Do("click initialView OnLoginWithFB");
        return game;
    }

    private static void Invite(Game inviter)
    {
        // Opens the invite view and waits a second before touching it, then selects the
        // recordItem(Clone) row of onlineUserView and sends the invite.
        inviter.Do("click gameview OnInviteFriend", "wait 1", "toggle onlineUserView/content/recordItem(Clone)/toggleButton",
            "click onlineUserView OnInvite");
    }

    private static string Row(string view, string name, string amount, int rank)
    {
        // Builds the screen lines one leaderboard row should print, joined by bare "\n" and with
        // no trailing newline; a null amount drops the amount line. For example, ("leaderView",
        // "X", "5000", 1) gives the userNameText, userAmountText: 5000 and userRank: 1 lines, each
        // under UIManager1/leaderView/content/recordItem(Clone)/.
        string row = "UIManager1/" + view + "/content/recordItem(Clone)/";
        return row + "userNameText: " + name + "\n" + (amount == null ? "" : row + "userAmountText: " + amount + "\n") + row + "userRank: " + rank;
    }

    [Fact]
    public void FacebookSignInCreatesTheChipsRecordThenReadsItBack()
    {
        string storage = Harness.TempFile("storage.json");
        using (Game asha = Harness.Start("main", Harness.TempFile("prefs.json"), "TEENPATTI_FB_ACCOUNT", "Asha", "TEENPATTI_STORAGE", storage))
        {
            asha.Do("wait 1");
            Assert.DoesNotContain("Login To Facebook", asha.Screen());
            asha.Do("click initialView OnLoginWithFB");
            // With an empty storage file, sign-in creates the account's record at 300000 chips.
            // The name, id and picture must match the signed-in account.
            string screen = asha.ScreenUntil("mainView/userMoney: 300000");
            Assert.Contains("mainView/userName: Asha Rao", screen);
            Assert.Contains("mainView/userFbId: 100000000000001", screen);
            Assert.Contains("mainView/userImgSpriteRenderer: (sprite http://pictures.example/100000000000001.jpg)", screen);
        }
        // Rewriting the stored score between runs, then seeing 123456 at the next sign-in, shows
        // that the chips are read from the record and not reset to 300000.
        File.WriteAllText(storage, File.ReadAllText(storage).Replace("300000", "123456"));
        using (Game asha = SignIn("Asha", storage))
        {
            asha.ScreenUntil("mainView/userMoney: 123456");
        }
    }

    [Fact]
    public void SentChipsAreAddedToTheViewedPlayersStoredChips()
    {
        string storage = Harness.TempFile("storage.json");
        // Real time, so the round's boot (after a 10 s countdown) comes after the check.
        using (Game asha = SignIn("Asha", storage, "1"))
        using (Game ben = SignIn("Ben", storage, "1"))
        {
            asha.ScreenUntil("userMoney: 300000");
            ben.ScreenUntil("userMoney: 300000");
            asha.Do("click mainView OnPlayNow", "wait 1", "click gameview OnOne");
            asha.ScreenUntil("seat1/userView/playerName: Asha");
            ben.Do("click mainView OnPlayNow", "wait 1", "click gameview OnTwo");
            asha.ScreenUntil("seat2/otherUserView/otherPlayerName: Ben");
            // Opens the info view of the player at seat2 and sets the amount slider halfway, which
            // must offer 120000 to send.
            asha.Do("click gameview/seat2 OnUserInfo", "slide userInfoView/amountProgressBar 0.5");
            Assert.Contains("userInfoView/chipsAmount: 120000", asha.ScreenUntil("userInfoView/userName: Ben Carter"));
            asha.Do("click userInfoView OnSendChips");
            // Polls the file every 100 ms, at most 50 times, for 420000, which is the receiver's
            // 300000 plus the 120000 sent. A timeout ends the loop silently and leaves the regex
            // below to fail.
            for (int i = 0; i < 50 && !File.ReadAllText(storage).Contains("420000"); i++)
            {
                Thread.Sleep(100);
            }
            // The pattern expects the fields in the order FACEBOOK_ID, EMAIL_ID, USER_SCORE with
            // ": " separators, and the id is the receiving account's.
            Assert.Matches("\"FACEBOOK_ID\": \"100000000000002\",\\s*\"EMAIL_ID\": \"[^\"]*\",\\s*\"USER_SCORE\": 420000", File.ReadAllText(storage));
        }
    }

    [Fact]
    public void PrivateTableIsCreatedWithTheChosenBootAndTheCreatorLandsThere()
    {
        using (Game asha = SignIn("Asha", Harness.TempFile("storage.json")))
        {
            asha.ScreenUntil("userMoney: 300000");
            // Before the slider moves, the view offers the first boot.
            asha.Do("click mainView OnVIP");
            // The trailing "\n" stops a boot of 2 from matching the start of 20 or 2000. A slider
            // at 0.75 then gives a boot of 2000, which the new table reports back.
            string offered = asha.ScreenUntil("privateTableView/bootAmountText: 2\n");
            Assert.Contains("privateTableView/maxBetText: 256", offered);
            asha.Do("slide privateTableView/progressBar 0.75");
            Assert.Contains("privateTableView/bootAmountText: 2000", asha.Screen());
            asha.Do("click privateTableView OnCreateTable", "wait 2", "click gameview OnTableState");
            asha.ScreenUntil("tableStateView/bootAmountText: On this table boot amount is 2000");
        }
    }

    [Fact]
    public void InvitedFriendDeniesThenAcceptsAndLandsAtTheInvitersTableWithItsBoot()
    {
        string storage = Harness.TempFile("storage.json");
        using (Game asha = SignIn("Asha", storage))
        using (Game ben = SignIn("Ben", storage))
        {
            ben.ScreenUntil("userMoney: 300000");
            asha.ScreenUntil("Ben Carter is online");
            asha.Do("click mainView OnVIP", "slide privateTableView/progressBar 0.75", "click privateTableView OnCreateTable",
                "wait 2", "click gameview OnOne");
            asha.ScreenUntil("seat1/userView/playerName: Asha");
            Invite(asha);
            ben.ScreenUntil("requestButton/requestButtonText: 1 Request");
            ben.Do("click friendRequestView/requestButton", "wait 1");
            // The request card carries the table's boot. Denying it clears the count and leaves
            // the invitee on the main view, so the second invite is again a single request.
            Assert.Contains("itemReference(Clone)/bootAmountLabel: 2000", ben.Screen());
            ben.Do("click friendsRequestView/parentContent/itemReference(Clone)/denayItem", "wait 1");
            string screen = ben.Screen();
            Assert.DoesNotContain("1 Request", screen);
            Assert.Contains("mainView/userName: Ben Carter", screen);

            Invite(asha);
            ben.ScreenUntil("requestButtonText: 1 Request");
            ben.Do("click friendRequestView/requestButton", "wait 1", "click friendsRequestView/parentContent/itemReference(Clone)/acceptButton");
            ben.ScreenUntil("seat1/otherUserView/otherPlayerName: Asha");
            ben.Do("click gameview OnTableState");
            ben.ScreenUntil("tableStateView/bootAmountText: On this table boot amount is 2000");
        }
    }

    [Fact]
    public void LeaderboardRanksFriendsByStoredChipsHighestFirst()
    {
        string storage = Harness.TempFile("storage.json");
        // The seeded records hold only ids and scores, so the names on the rows come from
        // elsewhere, matched by FACEBOOK_ID. The seed lists 1000 first, so putting 5000 at rank 1
        // takes a sort by score, highest first.
        File.WriteAllText(storage, "{\"TeenPati\":{\"FacebookUsers\":{"
            + "\"b\":{\"FACEBOOK_ID\":\"100000000000002\",\"EMAIL_ID\":\"\",\"USER_SCORE\":1000},"
            + "\"c\":{\"FACEBOOK_ID\":\"100000000000003\",\"EMAIL_ID\":\"\",\"USER_SCORE\":5000}}}}");
        using (Game asha = SignIn("Asha", storage))
        {
            asha.ScreenUntil("userMoney: 300000");
            asha.Do("click mainView OnLeaderBord");
            string screen = asha.ScreenUntil("leaderView").Replace("\r", "");
            Assert.Contains(Row("leaderView", "Chen Li", "5000", 1), screen);
            Assert.Contains(Row("leaderView", "Ben Carter", "1000", 2), screen);
        }
    }

    [Fact]
    public void GuestIsToldToSignInWithFacebookForPrivateTableAndLeaderboard()
    {
        using (Game guest = Harness.Start("main", Harness.TempFile("prefs.json")))
        {
            guest.Do("click initialView OnPlayAsGuest", "type guestRegistrationView/textInput Gus", "click guestRegistrationView OnLogin");
            guest.ScreenUntil("mainView/userName: Gus");
            guest.Do("click mainView OnVIP");
            guest.ScreenUntil("messageLabel: To create private table please login with your facebook account.");
            // Closed, then another message at once: the first one's pending close leaves it up.
            guest.Do("click messageView/messagePopup OnClose", "click mainView OnLeaderBord", "wait 1");
            string screen = guest.ScreenUntil("messageLabel: For leaderbord you have to login with facebook.");
            Assert.DoesNotContain("privateTableView", screen);
            Assert.DoesNotContain("leaderView", screen);
        }
    }

    [Fact]
    public void FriendsComingOnlineAndGoingOfflineAreAnnounced()
    {
        string storage = Harness.TempFile("storage.json");
        using (Game asha = SignIn("Asha", storage))
        {
            asha.ScreenUntil("userMoney: 300000");
            // Leaving this block makes Dispose send quit to the second process, and that departure
            // is what must be announced as offline.
            using (Game ben = SignIn("Ben", storage))
            {
                asha.ScreenUntil("popupMessageText: Ben Carter is online");
            }
            asha.ScreenUntil("Carter is offline");
        }
    }

    [Fact]
    public void FacebookTestScreenListsTheFriendsNames()
    {
        using (Game test = Harness.Start("fbtest", Harness.TempFile("prefs.json"), "TEENPATTI_FB_ACCOUNT", "Asha",
            "TEENPATTI_STORAGE", Harness.TempFile("storage.json")))
        {
            test.Do("click loginButton");
            string screen = test.ScreenUntil("friendsListPanel").Replace("\r", "");
            string item = "FacebookTest/friendsListPanel/friendsScrollableArea/content/item(Clone)/Name: ";
            Assert.Contains(item + "Ben Carter\n" + item + "Chen Li\n", screen);
            // Output also holds standard error lines (prefixed "STDERR"), so this check covers
            // both streams.
            Assert.DoesNotContain("ERROR", test.Output);
        }
    }
}
