/*
 * Runs the customer list screen end to end: each test makes its own App, logs in and opens the
 * list through Open or FirstGuestOfATrial, drives it with scripted commands through Do, and checks
 * the text dump that Show returns. Column turns that dump into a top-to-bottom "name@y" string, so
 * one equality checks both the order of the rows and their spacing. In every expected column, rows
 * step down by 110 from y 0.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CustomerTests
{
    /// <summary>
    /// Logs in with LogIn's default arguments and taps the customer button, then waits one second
    /// before handing the App to the test.
    /// </summary>
    static App Open()
    {
        var app = new App();
        app.LogIn();
        app.Do("click Buttons/Customer", "wait 1");
        return app;
    }

    // The rows top to bottom, "name@y", from where `show` says each row stands.
    static string Column(App app)
    {
        // The wait comes before every read, so a caller's last action has had 1.5 seconds to play
        // out before the rows are collected.
        app.Do("wait 1.5");
        // Each match starts at a "Guest(Clone)" line and captures the y of its "[at x,y]". It then
        // lazily skips lines indented two or more spaces until the first Name line, so the
        // captured name is the one listed under that same row.
        var rows = Regex.Matches(app.Show(), @"Guest\(Clone\)[^\n]*\[at -?\d+,(-?\d+)\]\n(?:  +[^\n]*\n)*?  +Name ""([^""]*)""")
            .Select(m => (y: int.Parse(m.Groups[1].Value), name: m.Groups[2].Value));
        // Sorting by y, largest first, gives the on-screen top-to-bottom order. For example, rows
        // at 0, -110 and -220 become "A@0 B@-110 C@-220".
        return string.Join(" ", rows.OrderByDescending(r => r.y).Select(r => r.name + "@" + r.y));
    }

    [Fact]
    public void ListShowsTheAccountsGuestsNewestFirst()
    {
        using var app = Open();
        // Each [^@]* gap spans any text without an "@", so the four fields may sit on separate
        // lines. The [67] accepts either of two dates.
        Assert.Matches("Name \"王先生\"[^@]*Phone \"13800000003\"[^@]*Tryout \"T100002\"[^@]*Date \"2023-11-1[67]\"", app.Show());
        Assert.Equal("王先生@0 李女士@-110 张先生@-220", Column(app));
    }

    [Fact]
    public void SearchFindsByNameAndByPhone()
    {
        using var app = Open();
        app.Do("type Search 李", "wait 0.5");
        // The second query expects a single row, so typing must replace the earlier search text
        // rather than append to it. The digits match part of a phone, not a name.
        Assert.Equal("李女士@0", Column(app));
        app.Do("type Search 0001", "wait 0.5");
        Assert.Equal("张先生@0", Column(app));
    }

    [Fact]
    public void AddedGuestIsListedFirstAndTheOthersMoveDown()
    {
        using var app = Open();
        // Fills the add form, picks the Girl option and submits, then waits one second for the
        // list to refresh.
        app.Do("click Add", "wait 0.5", "type NameInput 陈女士", "type PhoneInput 13800000009", "click Girl", "click Submit", "wait 1");
        Assert.DoesNotContain("AddGuestView", app.Show());
        // The new guest takes y 0 and each existing row moves down one step of 110.
        Assert.Equal("陈女士@0 王先生@-110 李女士@-220 张先生@-330", Column(app));
        Assert.Contains("Phone \"13800000009\"", app.Show());
    }

    [Fact]
    public void GuestAddedDuringASearchLeavesTheNextSearchInOrder()
    {
        using var app = Open();
        // The guest is added while the 李 filter is active. The expected column shows the new row
        // on top of the filtered list even though its name does not match the query.
        app.Do("type Search 李", "wait 0.5", "click Add", "wait 0.5", "type NameInput 陈女士", "type PhoneInput 13800000009", "click Submit", "wait 1");
        Assert.Equal("陈女士@0 李女士@-110", Column(app));
        app.Do("type Search 1380", "wait 0.5");
        // A broader query must bring back all four guests, newest first, with the one added during
        // the search in its proper place.
        Assert.Equal("陈女士@0 王先生@-110 李女士@-220 张先生@-330", Column(app));
    }

    [Fact]
    public void RefusedAddShowsTheServersMessageAndStaysOpen()
    {
        using var app = Open();
        // Submits with the name left empty. The form must show the refusal text in its Waring
        // field and leave the list unchanged.
        app.Do("click Add", "wait 0.5", "type PhoneInput 13800000009", "click Submit", "wait 0.5");
        Assert.Contains("Waring \"请输入客户姓名\"", app.Show());
        Assert.Equal("王先生@0 李女士@-110 张先生@-220", Column(app));
    }

    [Fact]
    public void CloseFadesTheAddViewOut()
    {
        using var app = Open();
        // Close starts a fade: the view is still in the dump right after the tap and is gone after
        // half a second.
        app.Do("click Add", "wait 0.5", "click Close");
        Assert.Contains("AddGuestView", app.Show());
        app.Do("wait 0.5");
        Assert.DoesNotContain("AddGuestView", app.Show());
    }

    [Fact]
    public void TappingThePhoneCallsIt()
    {
        using var app = Open();
        // Do's returned output is checked for the tel: URL request built from the top row's phone.
        Assert.Contains("OpenURL tel:13800000003", app.Do("click Phone"));
    }

    [Fact]
    public void TrialTurnsOnAndOffAfterTheConfirm()
    {
        using var app = Open();
        // The first Invike tap turns the trial on without asking, and Tryout gets a code of T1
        // followed by five digits.
        app.Do("type Search 李", "wait 0.5", "click Invike", "wait 0.5");
        Assert.Matches("Tryout \"T1\\d{5}\"", app.Show());
        app.Do("click Invike");
        Assert.Contains("Message \"取消客户 李女士 的体验\"", app.Show());
        // Turning the trial off asks first, naming the guest. After Confirm, turning it on again
        // must raise no Alert.
        app.Do("click Confirm", "wait 0.5", "click Invike", "wait 0.5");
        Assert.DoesNotContain("Alert", app.Show());
    }

    /// <summary>As the trial T100001, which has no guests, adds 赵六.</summary>
    static App FirstGuestOfATrial()
    {
        // Uses a trial account that starts with an empty list, so the added guest is its only row.
        var app = new App();
        app.LogIn("T100001", "123456");
        app.Do("click Buttons/Customer", "wait 1", "click Add", "wait 0.5", "type NameInput 赵六", "type PhoneInput 13912345678", "click Submit", "wait 1");
        return app;
    }

    [Fact]
    public void AFirstGuestIsListedAtOnce()
    {
        using var app = FirstGuestOfATrial();
        Assert.Equal("赵六@0", Column(app));
    }

    [Fact]
    public void ATrialAccountCannotGrantTrials()
    {
        using var app = FirstGuestOfATrial();
        // The trailing "show" makes Do's return value include the screen dump.
        string screen = app.Do("click Invike", "wait 0.5", "show");
        Assert.Contains("Label \"试用账号不能开通试用\"", screen);
        // The Tryout field keeps its placeholder text after the refused attempt.
        Assert.Contains("Tryout \" - - \"", screen);
    }

    [Fact]
    public void SwipedLeftRowDeletesAndTheRowsBelowMoveUp()
    {
        using var app = Open();
        // A leftward drag of 150 exposes the row's Delete button. After deletion the former second
        // row rises to y 0.
        app.Do("drag Guest(Clone) -150 0", "click Delete", "wait 0.5");
        Assert.Equal("李女士@0 张先生@-110", Column(app));
        // Leaving and reopening the screen reloads the list, so the deleted name must not come
        // back.
        app.Do("click Back", "wait 1", "click Buttons/Customer", "wait 1");
        Assert.DoesNotContain("王先生", app.Show());
    }

    [Fact]
    public void BackLeavesForHome()
    {
        using var app = Open();
        app.Do("click Back", "wait 1");
        string screen = app.Show();
        Assert.Contains("HomeView", screen);
        Assert.DoesNotContain("CustomerView", screen);
    }
}
