/*
 * Drives several Harness game instances side by side, each registered as a named guest with its
 * own prefs file, through scripted clicks and typing. It waits on their screen text with
 * ScreenUntil to check public chat, templates, private messages and player info across clients.
 * Guest must run before Sit, and clients are seated in order so the first one opens the table the
 * others join. The last two tests skip the harness and call DataManager and ChatViewControler
 * directly to pin down the template numbering and history limit the chat screens depend on.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Public chat with templates, private messages and player info, through the
/// start with guests seated at one table; then the template and history rules they rest on.
/// </summary>
public class ChatTests
{
    /// <summary>
    /// Registers a fresh guest with the given name and avatar number and returns only once the main
    /// view shows that name, so later steps never race the login; passing a prefs path used before
    /// brings back what was saved there, such as chat templates.
    /// </summary>
    private static Game Guest(string name, string prefs, int avatar)
    {
        Game game = Harness.Start("main", prefs);
        game.Do("click initialView OnPlayAsGuest", "type guestRegistrationView/textInput " + name,
            "click guestRegistrationView OnCartoonCharcter" + avatar, "click guestRegistrationView OnLogin");
        game.ScreenUntil("mainView/userName: " + name);
        return game;
    }

    /// <summary>
    /// Each guest presses Play Now and takes the given seat; the first sits at 1, so the table is
    /// shared.
    /// </summary>
    private static void Sit(Game game, string name, string seatMethod)
    {
        game.Do("click mainView OnPlayNow", "wait 2", "click gameview " + seatMethod);
        // Every client draws its own player on seat1, whichever seat method was clicked, so this
        // waits for the local player to be seated; others appear on seats relative to it (Ann sees
        // Bob at seat2, Bob sees Ann at seat5).
        game.ScreenUntil("seat1/userView/playerName: " + name);
    }

    [Fact]
    public void TemplatesFillThePublicChatThatShowsOnBothSeatsAndHistories()
    {
        string annPrefs = Harness.TempFile("prefs.json");
        using (Game ann = Guest("Ann", annPrefs, 3))
        using (Game bob = Guest("Bob", Harness.TempFile("prefs.json"), 5))
        {
            Sit(ann, "Ann", "OnOne");
            Sit(bob, "Bob", "OnTwo");

            ann.Do("click gameview OnChatWindow");
            string rows = ann.ScreenUntil("templateText: The Fun Is Here");
            // Splitting on the row label gives one more piece than there are matches, so 7 rows
            // means 8 pieces: the seven built-in templates before any edit.
            Assert.Equal(7, rows.Split("chatView/content/item(Clone)/templateText: ").Length - 1);
            // Clicking the first row copies its text into the input (checked as Hi All below);
            // then Good Luck and Bye Now are added and a row's delete button is pressed, after
            // which Good Luck is gone but Bye Now remains.
            ann.Do("click chatView/content/item(Clone)",
                "click chatView OnNewTemplate", "type chatView/templateView/textInput Good Luck", "click chatView/templateView OnAddTemplate",
                "click chatView OnNewTemplate", "type chatView/templateView/textInput Bye Now", "click chatView/templateView OnAddTemplate",
                "click chatView/content/item(Clone)/deleteButton");
            string chat = ann.ScreenUntil("templateText: Bye Now");
            Assert.Contains("chatView/inputText: Hi All", chat);
            Assert.DoesNotContain("Good Luck", chat);

            // Sending puts the line over the speaker's own seat1 and over Ann's seat as Bob sees
            // it, seat5.
            ann.Do("click chatView OnPublicChat");
            ann.ScreenUntil("seat1/chatView/chatMessage: Hi All");
            bob.ScreenUntil("seat5/chatView/chatMessage: Hi All");

            bob.Do("type gameview/publicChatText Hello Ann", "click gameview OnChat");
            ann.ScreenUntil("seat2/chatView/chatMessage: Hello Ann");
            bob.ScreenUntil("seat1/chatView/chatMessage: Hello Ann");

            ann.Do("click gameview OnChatWindow");
            // Each history tags lines by sender: Ann's own line under myHistory and Bob's under
            // otherHistory, and the other way round on Bob's client.
            string history = ann.ScreenUntil("otherHistory(Clone)/Message: Hello Ann");
            Assert.Contains("myHistory(Clone)/Message: Hi All", history);
            bob.Do("click gameview OnChatWindow");
            history = bob.ScreenUntil("myHistory(Clone)/Message: Hello Ann");
            Assert.Contains("otherHistory(Clone)/Message: Hi All", history);
        }

        // A new client on Ann's old prefs file sees the edited template list, showing the add and
        // delete were saved and not just held in memory; no Sit is needed since only the chat
        // window is read.
        using (Game ann = Guest("Ann", annPrefs, 3))
        {
            ann.Do("click mainView OnPlayNow", "wait 2", "click gameview OnChatWindow");
            string rows = ann.ScreenUntil("templateText: Bye Now");
            Assert.Contains("templateText: The Fun Is Here", rows);
            Assert.DoesNotContain("Good Luck", rows);
        }
    }

    [Fact]
    public void PrivateMessageFromPlayerInfoShowsOnlyOnTheReceiver()
    {
        using (Game ann = Guest("Ann", Harness.TempFile("prefs.json"), 3))
        using (Game bob = Guest("Bob", Harness.TempFile("prefs.json"), 5))
        using (Game cat = Guest("Cat", Harness.TempFile("prefs.json"), 7))
        {
            Sit(ann, "Ann", "OnOne");
            Sit(bob, "Bob", "OnTwo");
            Sit(cat, "Cat", "OnThree");

            ann.Do("click gameview/seat2 OnUserInfo", "click userInfoView OnMessage",
                "type userInfoView/chatView/chatText Psst Bob", "click userInfoView OnSendChat");
            bob.ScreenUntil("seat5/chatView/chatMessage: Psst Bob");
            bob.Do("click gameview OnChatWindow");
            bob.ScreenUntil("otherHistory(Clone)/Message: Psst Bob");

            // A public line after it: once it shows, the private one has passed every client.
            bob.Do("type gameview/publicChatText All here", "click gameview OnChat");
            // Ann must see neither the private line nor a player info panel.
            string annSees = ann.ScreenUntil("seat2/chatView/chatMessage: All here");
            Assert.DoesNotContain("chatMessage: Psst Bob", annSees);
            Assert.DoesNotContain("userInfoView/userName", annSees);
            cat.ScreenUntil("chatView/chatMessage: All here");
            cat.Do("click gameview OnChatWindow");
            string catSees = cat.ScreenUntil("otherHistory(Clone)/Message: All here");
            Assert.DoesNotContain("Psst Bob", catSees);
        }
    }

    [Fact]
    public void PlayerInfoShowsTheOtherPlayerAsBroadcastAfterARound()
    {
        using (Game ann = Guest("Ann", Harness.TempFile("prefs.json"), 3))
        using (Game bob = Guest("Bob", Harness.TempFile("prefs.json"), 5))
        {
            Sit(ann, "Ann", "OnOne");
            Sit(bob, "Bob", "OnTwo");

            ann.Do("click gameview/seat2 OnUserInfo");
            string info = ann.ScreenUntil("userInfoView/userName: Bob");
            // Bob's starting state as Ann sees it: avatar 5 from his registration shows as sprite
            // Person5, and no hands have been played yet.
            Assert.Contains("userInfoView/levelText: 0", info);
            Assert.Contains("userInfoView/chipsUserHaveText: 30000", info);
            Assert.Contains("userInfoView/handsWonText: 0/0", info);
            Assert.Contains("userInfoView/userImageSprite: (sprite Person5)", info);

            // Nobody acts: the round ends on a time out, and each player broadcasts its state.
            DateTime end = DateTime.Now.AddSeconds(60);
            Match hands;
            do
            {
                // The panel is reopened each pass to refresh it, until hands read 0/1 or 1/1 or 60
                // seconds pass.
                info = ann.Do("click gameview/seat2 OnUserInfo").Screen();
                hands = Regex.Match(info, @"userInfoView/handsWonText: ([01])/1");
            }
            while (!hands.Success && DateTime.Now < end);
            Assert.True(hands.Success, info);
            bool bobWon = hands.Groups[1].Value == "1";
            // The pot moves 50 chips: a win makes 30000 + 50 = 30050, a loss 30000 - 50 = 29950,
            // and chipsWonText shows 50 either way with only the label changing.
            Assert.Contains("userInfoView/chipsUserHaveText: " + (bobWon ? "30050" : "29950"), info);
            Assert.Contains("userInfoView/chipsText: " + (bobWon ? "Chips Won :" : "Chips Loss :"), info);
            Assert.Contains("userInfoView/chipsWonText: 50", info);
        }
    }

    [Fact]
    public void DeletingATemplateLeavesTheOthersAndTheCountSoNewOnesGoPastIt()
    {
        // PlayerPrefs keeps its loaded dictionary in a static field across path changes, so
        // DeleteAll is what empties that cache and writes the empty set to the new file.
        Environment.SetEnvironmentVariable("TEENPATTI_PREFS", Harness.TempFile("prefs.json"));
        PlayerPrefs.DeleteAll();
        DataManager data = new GameObject("DataManager").AddComponent<DataManager>();
        data.AddNewTemplate("Good Luck");
        data.AddNewTemplate("Bye Now");
        // The seven built-ins take ids 1 to 7, Good Luck gets 8 and Bye Now 9; deleting 8 leaves a
        // gap, and TemplateLength stays 9 so the next add gets 10 rather than reusing 8.
        data.DeleteTemplate(8);

        List<int> ids = new List<int>();
        List<string> texts = data.GetAllTemplates(ref ids);
        Assert.Equal(8, texts.Count);
        Assert.Equal("Bye Now", texts[7]);
        Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 6, 7, 9 }, ids);
        Assert.Equal(9, PlayerPrefs.GetInt("TemplateLength"));

        data.AddNewTemplate("See You");
        ids.Clear();
        texts = data.GetAllTemplates(ref ids);
        Assert.Equal(10, ids[ids.Count - 1]);
        Assert.Equal("See You", texts[texts.Count - 1]);
    }

    [Fact]
    public void HistoryKeepsTheLastSixLinesDroppingTheOldest()
    {
        GameObject holder = new GameObject("chatView");
        holder.SetActive(false);
        ChatViewControler chat = holder.AddComponent<ChatViewControler>();
        for (int i = 1; i <= 7; i++)
        {
            chat.AddChat(i % 2 == 0 ? "me" : "other", "line " + i);
        }
        Assert.Equal(6, chat.chatHistory.Count);
        Assert.Equal("line 2", chat.chatHistory[0].message);
        Assert.Equal("me", chat.chatHistory[0].state);
        Assert.Equal("line 7", chat.chatHistory[5].message);
    }
}
