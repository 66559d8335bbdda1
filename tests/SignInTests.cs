/*
 * Signs a guest in with a typed name and the third character, then checks that the main menu shows
 * the name, 30000 chips and the Person3 sprite, and that going back and reopening guest sign-in
 * still shows the typed name.
 */
using Xunit;

public class SignInTests
{
    private static Game SignInAsGuest(string name, string prefs)
    {
        Game game = Harness.Start("main", prefs);
        // Clicking OnCartoonCharcter3 picks the character that the main menu later lists as sprite
        // Person3.
        game.Do("click initialView OnPlayAsGuest", "type guestRegistrationView/textInput " + name,
            "click guestRegistrationView OnCartoonCharcter3", "click guestRegistrationView OnLogin");
        return game;
    }

    [Fact]
    public void GuestSignsInWithThirtyThousandChipsAndBackReturnsToTheInitialScreen()
    {
        string prefs = Harness.TempFile("prefs.json");
        using (Game game = SignInAsGuest("Gina", prefs))
        {
            string screen = game.ScreenUntil("mainView/userName: Gina");
            Assert.Contains("mainView/userName: Gina", screen);
            Assert.Contains("mainView/userMoney: 30000", screen);
            Assert.Contains("(sprite Person3)", screen);
            game.Do("click mainView OnBack", "wait 1", "click initialView OnPlayAsGuest");
            Assert.Contains("guestRegistrationView/textInput: <Gina>", game.ScreenUntil("textInput"));
        }
    }
}
