/*
 * Checks how Play Now places guests at tables, using a local Guest that signs a player in and
 * waits for the main menu. Seat labels are relative: each client lists itself as seat1 and the
 * others at offsets around a ring of five seats. A sixth player, with all five taken, lands where
 * no other player is listed.
 */
using System.Collections.Generic;
using Xunit;

public class TableJoinTests
{
    private static Game Guest(string name)
    {
        Game game = Harness.Start("main", Harness.TempFile("prefs.json"));
        game.Do("click initialView OnPlayAsGuest", "type guestRegistrationView/textInput " + name,
            "click guestRegistrationView OnLogin");
        game.ScreenUntil("mainView/userName: " + name);
        return game;
    }

    [Fact]
    public void TwoGuestsPressingPlayNowMeetAtOneTableAndSitRelativeToThemselves()
    {
        using (Game ann = Guest("Ann"))
        using (Game bob = Guest("Bob"))
        {
            ann.Do("click mainView OnPlayNow", "wait 2", "click gameview OnThree");
            ann.ScreenUntil("seat1/userView/playerName: Ann");

            bob.Do("click mainView OnPlayNow");
            // Ann took the third seat, so Bob, who is not yet seated, sees her as seat3.
            bob.ScreenUntil("seat3/otherUserView/otherPlayerName: Ann");

            bob.Do("click gameview OnOne");
            string bobSees = bob.ScreenUntil("seat1/userView/playerName: Bob");
            Assert.Contains("seat3/otherUserView/otherPlayerName: Ann", bobSees);
            // Bob took the first seat, two before Ann's third. Counted from Ann's seat1, that
            // wraps around the ring of five to seat4.
            ann.ScreenUntil("seat4/otherUserView/otherPlayerName: Bob");
        }
    }

    [Fact]
    public void WithAllFiveSeatsTakenASixthPlayNowGetsANewTable()
    {
        string[] seats = { "OnOne", "OnTwo", "OnThree", "OnFour", "OnFive" };
        List<Game> seated = new List<Game>();
        try
        {
            for (int i = 0; i < seats.Length; i++)
            {
                seated.Add(Guest("P" + (i + 1)));
                seated[i].Do("click mainView OnPlayNow", "wait 2", "click gameview " + seats[i]);
                // Each player waits up to 60 seconds to be seated before the next one starts.
                seated[i].ScreenUntil("seat1/userView/playerName: P" + (i + 1), 60);
            }
            using (Game sixth = Guest("P6"))
            {
                sixth.Do("click mainView OnPlayNow", "wait 2", "click gameview OnOne");
                // The sixth guest's listing holds no other player, so it was placed at a table
                // apart from the five.
                Assert.DoesNotContain("otherPlayerName", sixth.ScreenUntil("seat1/userView/playerName: P6", 60));
            }
        }
        finally
        {
            // Every client started so far is disposed, even when a sign-in or wait fails partway
            // through the loop.
            seated.ForEach(game => game.Dispose());
        }
    }
}
