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
            bob.ScreenUntil("seat3/otherUserView/otherPlayerName: Ann");

            bob.Do("click gameview OnOne");
            string bobSees = bob.ScreenUntil("seat1/userView/playerName: Bob");
            Assert.Contains("seat3/otherUserView/otherPlayerName: Ann", bobSees);
            ann.ScreenUntil("seat4/otherUserView/otherPlayerName: Bob");
        }
    }
}
