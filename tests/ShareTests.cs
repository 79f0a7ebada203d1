/*
 * Tests that share a furnished room. Share logs in, opens the first room, drags the first material
 * onto its floor and opens the share chooser. Generate then names and builds a 720° panorama from
 * there. The tests cover the 2D picture and its written screenshot, the big detailed picture, the
 * panorama's QR code, address and gallery entry, a staff account with no free slot, and a trial
 * account that overwrites its panorama. Each test disposes the App it gets from Share.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class ShareTests
{
    /// <summary>Opens the first room (简约卧室), lays 雪山白 800 on its floor and opens the share chooser.</summary>
    static App Share(string account = "demo", string password = "demo123")
    {
        var app = new App();
        app.LogIn(account, password);
        // "point Floor" aims at the floor before the first list entry is dragged 300 across onto
        // it.
        app.Do("click Buttons/Interaction", "wait 1", "click Item0", "wait 1", "click Item0", "wait 1.5",
            "point Floor", "drag List/0 300 0", "wait 0.5", "click Buttons/Share", "wait 0.5");
        return app;
    }

    /// <summary>Chooses 720°, names the panorama and generates it.</summary>
    static string Generate(App app, string name)
    {
        // Waits two seconds for generation before taking the dump that the caller checks.
        return app.Do("click Type/720", "wait 1", "type Creat/Input " + name, "click Creat/Sure", "wait 2", "show");
    }

    [Fact]
    public void TwoDPictureShowsTheRoomWithItsMaterialsAndBackReturns()
    {
        using var app = Share();
        string screen = app.Do("click Type/2D", "wait 1", "show");
        Assert.Contains("Image [texture 1920x1080]", screen);
        // Because [^@]* also crosses line breaks, both names must appear somewhere after
        // MaterialInfo(Clone), in this order.
        Assert.Matches("MaterialInfo\\(Clone\\)[^@]*Name \"象牙白\"[^@]*Name \"雪山白 800\"", screen);
        screen = app.Do("click TopGroup/Back", "wait 0.5", "show");
        Assert.DoesNotContain("ShareView", screen);
        // Carriage returns are removed so "\n" matches on any line ending; the newline straight
        // after the name means nothing else is on that line.
        Assert.Contains("InteractionView(Clone)\n", screen.Replace("\r", ""));
    }

    [Fact]
    public void TwoDShareWritesItsFileAndHandsItsPathOn()
    {
        using var app = Share();
        string shared = app.Do("click Type/2D", "wait 1", "click TopGroup/Share", "wait 0.5", "click Grid/WeChat");
        // Do returns the ShareSDK output, and the png path is read from it; the file must lie
        // under the data folder's Screenshot folder and exist.
        string path = Regex.Match(shared, @"ShareSDK WeChat: +(\S+\.png)").Groups[1].Value;
        Assert.StartsWith(Path.Combine(app.DataFolder, "Screenshot"), path);
        Assert.True(File.Exists(path));
    }

    [Fact]
    public void BigPictureWithDetailsIsSharedBigAndWhole()
    {
        using var app = Share();
        string shared = app.Do("click Type/2D", "wait 1", "click TopGroup/Share", "wait 0.5", "click Way/DetailedInfo", "click Way/BigImage", "click Grid/WeChat");
        var png = File.ReadAllBytes(Regex.Match(shared, @"ShareSDK WeChat: +(\S+\.png)").Groups[1].Value);
        // PNG stores width and height big-endian in bytes 16–23, and the low two bytes of each
        // suffice for these sizes. A width of 3840 is twice the 1920 of the 2D texture.
        Assert.Equal(3840, png[18] << 8 | png[19]);
        Assert.True((png[22] << 8 | png[23]) > 1440);
    }

    [Fact]
    public void APanoramaIsNamedGeneratedAndGivesItsQRCode()
    {
        using var app = Share();
        // The name input starts with the room name followed by a space, so the expected text is
        // left open.
        Assert.Contains("Input [input \"简约卧室 ", app.Do("click Type/720", "wait 1", "show"));
        string screen = Generate(app, "我的方案");
        Assert.Matches(@"ShareTo \[[^\n]*\n *Title ""分享至""\n *QRCode \[texture \d+x\d+\]", screen);
    }

    [Fact]
    public void TheGeneratedPanoramaIsSharedWithItsAddress()
    {
        using var app = Share();
        Generate(app, "我的方案");
        Assert.Matches("WeChat: 我的方案 我的方案 http://127.0.0.1:5080/p/\\d+", app.Do("click ShareTo/WeChat"));
    }

    [Fact]
    public void GoingToSeeListsThePanoramaByItsNameWithTheLaidMaterials()
    {
        using var app = Share();
        Generate(app, "我的方案");
        string screen = app.Do("click ShareTo/GotoSee", "wait 1", "show");
        // The gallery count is 3, and the first item carries the name given to Generate.
        Assert.Matches("AllFullShot \"3\"[^@]*Item0[^\n]*\n *Name \"我的方案\"", screen);
        Assert.Contains("Name \"雪山白 800\"", app.Do("click Item0", "wait 1", "click Details", "wait 1", "show"));
    }

    [Fact]
    public void AFullStaffAccountIsSentToTheGalleryAndBackToTheRoom()
    {
        using var app = Share("sales2", "sales123");
        // This staff account has no free slot. Confirming the alert opens the gallery, showing a
        // count of 2, in place of the naming dialog.
        Assert.Contains("全景仓位已满", app.Do("click Type/720", "wait 1", "show"));
        string screen = app.Do("click Alert/Confirm", "wait 1", "show");
        Assert.DoesNotContain("Creat", screen);
        Assert.Contains("AllFullShot \"2\"", screen);
        screen = app.Do("click Top/Back", "wait 1", "show");
        Assert.DoesNotContain("FullShotListView", screen);
        Assert.Contains("InteractionView(Clone)\n", screen.Replace("\r", ""));
        // After going back, pointing at the floor still hits the room, so the room is usable
        // again.
        Assert.Contains("pointing at RoomRoot/", app.Do("point Floor"));
    }

    [Fact]
    public void ATrialAccountOverwritesItsPanorama()
    {
        using var app = Share("T100001", "123456");
        // The trial account is asked to confirm an overwrite; afterwards its gallery still holds
        // one panorama, now with the new name.
        Assert.Contains("是否确认覆盖之前分享的全景", app.Do("click Type/720", "wait 1", "show"));
        app.Do("click Alert/Confirm", "wait 1", "type Creat/Input 试用全景", "click Creat/Sure", "wait 2",
            "click ShareTo/Close", "wait 0.5", "click Buttons/Back", "wait 1", "click Top/Back", "wait 1", "click Buttons/FullShot", "wait 1");
        Assert.Matches("AllFullShot \"1\"[^@]*Item0[^\n]*\n *Name \"试用全景\"", app.Show());
    }
}
