/*
 * Plays the older table scene with two game processes. Each one connects by name, joins a random
 * room and takes a seat; the turn then passes between them, shown by a seat glow and a running
 * timer bar. Each player is listed at seat1 on its own screen, and the other seats are shifted
 * from there.
 */
using Xunit;

public class OldTableTests
{
    private static Game Connect(string name)
    {
        Game game = Harness.Start("old", Harness.TempFile("prefs.json"));
        game.Do("type mainView/nameTextBox " + name, "click UIManager OnConnect");
        game.ScreenUntil("roomView/title: Join a table");
        game.Do("click UIManager JoinRandonRoom");
        return game;
    }

    [Fact]
    public void TwoPlayersSitAtOneTableAndPassTheTurnWithTheGlowAndTimer()
    {
        using (Game ann = Connect("Ann"))
        {
            ann.ScreenUntil("gameview/seat1/Name");
            ann.Do("click seat2/BasicButton");
            ann.ScreenUntil("seat1/Name: Ann");
            using (Game bob = Connect("Bob"))
            {
                bob.ScreenUntil("seat2/Name: Ann");
                bob.Do("click seat4/BasicButton");
                bob.ScreenUntil("seat1/Name: Bob");
                bob.ScreenUntil("seat4/Name: Ann");
                // Seats taken as 2 and 4 show as 4 on the second player's screen and as 3 on the
                // first player's.
                ann.ScreenUntil("seat3/Name: Bob");

                ann.Do("click controlView MakeMyMove");
                string annSees = ann.ScreenUntil("seat3/glowTransform");
                // A bar between 1% and 99% means the turn timer has started and not run out.
                Assert.Matches("timerProgressBar: \\[bar [1-9][0-9]?%\\]", annSees);
                bob.ScreenUntil("seat1/glowTransform");

                bob.Do("click controlView MakeMyMove");
                bob.ScreenUntil("seat4/glowTransform");
                ann.ScreenUntil("seat1/glowTransform");
            }
        }
    }
}
