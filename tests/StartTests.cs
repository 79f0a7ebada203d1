/*
 * Checks that a start without a server shows the login view with empty inputs and the button after
 * a two-second wait.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsLoginWithItsInputsOnceTheLogoHasMovedUp()
    {
        using var app = new App(server: false);
        app.Do("wait 2");
        string screen = app.Show();
        Assert.Contains("LoginView(Clone)", screen);
        Assert.Matches(@"Account \[input """"\]", screen);
        Assert.Matches(@"Password \[input """"\]", screen);
        Assert.Contains("LoginBtn", screen);
        // No Group line may still carry an alpha annotation once the wait is over.
        Assert.DoesNotMatch(@"Group[^\n]*\[alpha", screen);
    }
}
