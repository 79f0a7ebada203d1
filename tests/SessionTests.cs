/*
 * Tests that drive an App through its session life: logging in and out, keeping a password, an
 * ended trial, sync, the More menu and its About, full-screen and calculator views, and the layout
 * on a 4:3 screen. Each test builds its own disposable App and either calls LogIn or runs scripted
 * Do steps ("wait", "type", "click", "point", "show"). It then asserts on the text dump that Show
 * or a "show" step returns. Restart keeps what the app stored, which the kept-password and trial
 * tests rely on.
 */
using System.IO;
using Xunit;

public class SessionTests
{
    [Fact]
    public void LogInOpensHome()
    {
        using var app = new App();
        app.LogIn();
        string screen = app.Show();
        Assert.Contains("HomeView(Clone)", screen);
        // Home must replace the login view, not open on top of it.
        Assert.DoesNotContain("LoginView", screen);
    }

    [Fact]
    public void WrongPasswordShowsTheServersMessageAndLoginStaysOpen()
    {
        using var app = new App();
        app.LogIn("demo", "wrong");
        string screen = app.Show();
        Assert.Contains("Text \"账号或密码不正确，请重新输入！\"", screen);
        Assert.DoesNotContain("HomeView", screen);
        // The account stays filled after the failed try, so only the password is typed again; this
        // proves the form still works after a rejection.
        app.Do("type Password demo123", "click LoginBtn", "wait 1");
        Assert.Contains("HomeView(Clone)", app.Show());
    }

    [Fact]
    public void KeptPasswordIsFilledInAndTheNextStartOpensHome()
    {
        using var app = new App();
        // Remember is clicked before LoginBtn so the choice is stored with this login.
        app.Do("wait 1.5", "type Account demo", "type Password demo123", "click Remember", "click LoginBtn", "wait 1");
        app.Restart();
        // Nothing is typed after Restart, so Home can only appear through the stored account and
        // password.
        app.Do("wait 1");
        Assert.Contains("HomeView(Clone)", app.Show());
        // Quitting returns to login, where the kept values and the Remember switch must be shown
        // again.
        app.Do("click Buttons/More", "wait 0.5", "click Quit", "wait 1.5");
        string screen = app.Show();
        Assert.Contains("Account [input \"demo\"]", screen);
        Assert.Contains("Password [input \"demo123\"]", screen);
        Assert.Contains("Remember [on]", screen);
    }

    [Fact]
    public void AnEndedTrialReturnsToLoginOnTheFirstServerCall()
    {
        using var app = new App();
        // The trial account logs in with Remember on, so the restart below logs it in without
        // typing.
        app.Do("wait 1.5", "type Account T100001", "type Password 123456", "click Remember", "click LoginBtn", "wait 1");
        // A second App, created with server set to false, runs while the first stays open. Its
        // customer search, Invike and Confirm steps are what this test relies on to end the trial
        // before the restart.
        using (var staff = new App(server: false))
        {
            staff.LogIn();
            staff.Do("click Buttons/Customer", "wait 1", "type Search 张", "wait 0.5", "click Invike", "click Confirm", "wait 0.5");
        }
        app.Restart();
        // The restart alone does not leave Home; the return to login comes on the first server
        // call, made by opening Customer.
        string screen = app.Do("wait 1", "click Buttons/Customer", "wait 1.5", "show");
        Assert.Contains("LoginView(Clone)", screen);
        Assert.Contains("Account [input \"T100001\"]", screen);
        Assert.Contains("试用已结束", app.Do("click LoginBtn", "wait 1", "show"));
    }

    [Fact]
    public void PasswordNotKeptMeansLoginAgainWithTheAccountFilledIn()
    {
        using var app = new App();
        app.LogIn();
        app.Restart();
        // Without Remember, only the account is filled in again and the password stays empty.
        app.Do("wait 1.5");
        string screen = app.Show();
        Assert.Contains("Account [input \"demo\"]", screen);
        Assert.Contains("Password [input \"\"]", screen);
        Assert.DoesNotContain("HomeView", screen);
    }

    [Fact]
    public void LogOutReturnsToLoginAndDeletesTheOtherViews()
    {
        using var app = new App();
        app.LogIn();
        app.Do("click Buttons/More", "wait 0.5", "click Quit", "wait 1.5");
        string screen = app.Show();
        Assert.Contains("LoginView(Clone)", screen);
        Assert.DoesNotContain("MoreView", screen);
        // Opening More again after logout must build a fresh MoreView clone.
        app.Do("type Password demo123", "click LoginBtn", "wait 1", "click Buttons/More", "wait 0.5");
        Assert.Contains("MoreView(Clone)", app.Show());
    }

    [Fact]
    public void SyncDownloadsTheCatalogueAgain()
    {
        using var app = new App();
        app.LogIn();
        string cache = Path.Combine(app.DataFolder, "sync.json");
        // The cache is deleted first, so the assertion can only pass if Sync writes it again.
        File.Delete(cache);
        app.Do("click Buttons/More", "wait 0.5", "click Sync", "wait 0.5");
        Assert.Contains("\"goods_name\"", File.ReadAllText(cache));
    }

    [Fact]
    public void MoreShowsTheAccountAndHidesTheFullScreenSwitchOffWindows()
    {
        using var app = new App();
        app.LogIn();
        app.Do("click Buttons/More", "wait 0.5");
        string screen = app.Show();
        Assert.Contains("Name \"demo\"", screen);
        Assert.DoesNotContain("FullScreen", screen);
    }

    [Fact]
    public void FullScreenSwitchOnWindows()
    {
        // The platform argument selects the Windows player, where FullScreen is offered; the first
        // click enters 1920x1080 full screen and the second leaves it.
        using var app = new App(platform: "WindowsPlayer");
        app.LogIn();
        app.Do("click Buttons/More", "wait 0.5", "click FullScreen");
        Assert.Contains("screen 1920x1080, full screen", app.Show());
        app.Do("click FullScreen");
        Assert.DoesNotContain("full screen", app.Show());
    }

    [Fact]
    public void AboutShowsTheVersionAndGoesBackToMore()
    {
        using var app = new App();
        app.LogIn();
        app.Do("click Buttons/More", "wait 0.5", "click About", "wait 0.5");
        Assert.Contains("Version \"1.0.0\"", app.Show());
        // Back is qualified with the view name because MoreView has its own Back.
        app.Do("click AboutView(Clone)/Back");
        string screen = app.Show();
        Assert.Contains("MoreView(Clone)", screen);
        Assert.DoesNotContain("AboutView", screen);
    }

    /// <summary>
    /// Sets the house to 4 by 3, types the loss rate one key per character ("60" gives Keys/6 then
    /// Keys/0), sets the price to 20, and returns the screen dump.
    /// </summary>
    static string Calculate(App app, string rate)
    {
        app.LogIn();
        app.Do("click Buttons/More", "wait 0.5", "click Calculator", "wait 0.5",
            "click HouseLength", "click Keys/4", "click HouseWidth", "click Keys/3",
            "click AttritionRate");
        foreach (char c in rate) app.Do("click Keys/" + c);
        app.Do("click ProductPrice", "click Keys/2", "click Keys/0");
        return app.Show();
    }

    [Fact]
    public void CalculatorGivesTilesWithLossAndTheirPrice()
    {
        using var app = new App();
        string screen = Calculate(app, "5");
        // 4 × 3 = 12 units; adding 5 % gives 12.6 tiles, and 12.6 × 20 gives a price of 252.0.
        Assert.Contains("Tile \"12.6\"", screen);
        Assert.Contains("Price \"252.0\"", screen);
    }

    [Fact]
    public void CalculatorClampsTheLossRateAtFifty()
    {
        using var app = new App();
        string screen = Calculate(app, "60");
        // The typed 60 is clamped to 50, so 12 × 1.5 = 18 tiles and 18 × 20 gives 360.0.
        Assert.Contains("AttritionRate [input \"50\"]", screen);
        Assert.Contains("Tile \"18\"", screen);
        Assert.Contains("Price \"360.0\"", screen);
    }

    [Fact]
    public void HomeMenuOpensMoreAndBackReturnsHome()
    {
        using var app = new App();
        app.LogIn();
        app.Do("click Buttons/More", "wait 0.5");
        Assert.DoesNotContain("HomeView", app.Show());
        app.Do("click MoreView(Clone)/Back", "wait 0.5");
        string screen = app.Show();
        Assert.Contains("HomeView(Clone)", screen);
        Assert.DoesNotContain("MoreView", screen);
    }

    [Fact]
    public void OnFourThreeAboutAndCalculatorOpenBesideMore()
    {
        // On a 2048x1536 screen, About opens beside More. Choosing Calculator replaces About in
        // that place, and More stays open.
        using var app = new App("2048x1536");
        app.LogIn();
        app.Do("click Buttons/More", "wait 0.5");
        string screen = app.Show();
        Assert.Contains("MoreView(Clone)", screen);
        Assert.Contains("AboutView(Clone)", screen);
        app.Do("click Calculator", "wait 0.5");
        screen = app.Show();
        Assert.Contains("MoreView(Clone)", screen);
        Assert.Contains("CalculatorView(Clone)", screen);
        Assert.DoesNotContain("AboutView", screen);
    }
}
