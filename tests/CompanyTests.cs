using System.IO;
using System.Linq;
using Xunit;

public class CompanyTests
{
    /// <summary>Logs in, opens the company section, then types the commands.</summary>
    static App Company(params string[] commands)
    {
        var app = new App();
        app.LogIn();
        app.Do("click Buttons/Company", "wait 1");
        app.Do(commands);
        return app;
    }

    /// <summary>Logs in keeping the password, changes the synced data and starts again into Company.</summary>
    static App CompanyWithData(string from, string to)
    {
        var app = new App();
        // Remember is clicked before LoginBtn so that the restart below comes back logged in,
        // which is why the next start types no account.
        app.Do("wait 1.5", "type Account demo", "type Password demo123", "click Remember", "click LoginBtn", "wait 1");
        string file = Path.Combine(app.DataFolder, "sync.json");
        // Replace changes every match. If from is absent, the file is left as it was and the test
        // runs on the seed data.
        File.WriteAllText(file, File.ReadAllText(file).Replace(from, to));
        // Restart reuses DataFolder, so the edited sync.json is what the new start reads.
        app.Restart();
        app.Do("wait 1.5", "click Buttons/Company", "wait 1");
        return app;
    }

    [Fact]
    public void TabsSlideTheNewPageInAndTheOldOutAndBackReturnsHome()
    {
        // Only 0.1 s passes, so the tab change is still underway and both the old and the new page
        // appear in the dump.
        using var app = Company("click Tabs/Certificate", "wait 0.1");
        string sliding = app.Show();
        Assert.Contains("CompanyProfileView(Clone)", sliding);
        Assert.Contains("CertificateView(Clone)", sliding);
        app.Do("wait 1");
        string screen = app.Show();
        Assert.DoesNotContain("CompanyProfileView(Clone)", screen);
        // The Certificate line must carry the Btn_Tab sprite, and the very next line must be an
        // indented Bg child.
        Assert.Matches(@"Certificate \[sprite Btn_Tab\][^\n]*\n\s+Bg", screen);
        app.Do("click Back", "wait 1");
        screen = app.Show();
        Assert.Contains("HomeView(Clone)", screen);
        Assert.DoesNotContain("ChildMenuView(Clone)", screen);
    }

    /// <summary>Opens the tab and checks that the page shows every text.</summary>
    static void TabShows(string tab, params string[] texts)
    {
        // Each text is checked with Contains on its own, so their order on the screen does not
        // matter.
        using var app = Company("click Tabs/" + tab, "wait 1");
        string screen = app.Show();
        foreach (string text in texts) Assert.Contains(text, screen);
    }

    [Fact]
    public void ProfileShowsTheIntroAndThePicture()
    {
        TabShows("Company", "Content \"我们专注于瓷砖的研发", "Picture [texture 1024x768]");
    }

    [Fact]
    public void CertificatesAreListedWithThumbnailAndName()
    {
        TabShows("Certificate", "Item0 [texture 256x256]", "Name \"绿色建材认证\"", "Item1 [texture 256x256]", "Name \"质量体系认证\"");
    }

    [Fact]
    public void ProjectCasesAreListed()
    {
        TabShows("ProjectCases", "Name \"城市酒店大堂\"", "Name \"商业广场地面\"");
    }

    [Fact]
    public void ACertificateOpensLargeSwipesToTheNextAndATapZoomsBack()
    {
        using var app = Company("click Tabs/Certificate", "wait 1", "click Item0", "wait 1");
        string screen = app.Show();
        Assert.Contains("Title \"绿色建材认证\"", screen);
        // The opened picture is 1024x768, not the 256x256 thumbnail from the list.
        Assert.Contains("Item0 [texture 1024x768]", screen);
        Assert.DoesNotContain("PictureZoomView(Clone)", screen);
        app.Do("drag Pictures/List/Item0 -1200 0", "wait 1");
        Assert.Contains("Title \"质量体系认证\"", app.Show());
        // Tapping the large picture must close both BigImageView and PictureZoomView and leave the
        // certificate list showing.
        app.Do("click Pictures/List/Item1", "wait 1");
        screen = app.Show();
        Assert.DoesNotContain("BigImageView(Clone)", screen);
        Assert.DoesNotContain("PictureZoomView(Clone)", screen);
        Assert.Contains("CertificateView(Clone)", screen);
    }

    [Fact]
    public void ChoosingADealerAreaListsItsDealers()
    {
        using var app = Company("click Tabs/Dealers", "wait 1");
        // In C# source "\\n" is a backslash followed by n, so this matches a newline written
        // inside a quoted text, not a real line break in the dump.
        Assert.Contains("东城建材经销部\\n东城市建材市场 A 区 12 号\\n13700000011", app.Show());
        app.Do("click AreaBtn", "wait 0.5", "click Table/AreaName(Clone)#2", "wait 0.5");
        string screen = app.Show();
        // The AreaBtn line must be followed by a Name child holding the chosen area.
        Assert.Matches("AreaBtn.*\n\\s+Name \"华南\"", screen);
        Assert.Contains("西江陶瓷展厅\\n西江市陶瓷城 8 栋\\n13700000021", screen);
        Assert.DoesNotContain("东城建材经销部", screen);
    }

    [Fact]
    public void TappingAVideoPlaysIt()
    {
        using var app = Company("click Tabs/Video", "wait 1");
        Assert.Contains("Name \"铺贴工艺\"", app.Show());
        Assert.Contains("OpenURL " + App.ServerAddress + "files/video/8.mp4", app.Do("click Item1"));
    }

    [Fact]
    public void AVideoTappedBeforeItsThumbnailArrivesPlays()
    {
        using var app = Company("click Tabs/Video");
        // With no wait after opening the tab, the click lands before the thumbnails can load.
        Assert.Contains("OpenURL " + App.ServerAddress + "files/video/8.mp4", app.Do("click Item1"));
    }

    [Fact]
    public void AVideoScrolledIntoAReusedItemPlaysItself()
    {
        string video = "{\"id\":\"8\",\"name\":\"铺贴工艺\",\"category_id\":\"4\",\"thumb\":\"/files/resource/8_thumb.png\",\"image\":\"/files/resource/8.png\",\"video_url\":\"/files/video/8.mp4\"}";
        // Enumerable.Range(8, 8) gives ids 8 to 15. For each one, the first Replace rewrites every
        // 8" (only the id field ends that way) and the second renames the video. For example, i =
        // 11 gives "id":"11" and 11.mp4. This turns one video into eight, all sharing the same
        // thumb.
        using var app = CompanyWithData(video, string.Join(",", Enumerable.Range(8, 8).Select(i => video.Replace("8\"", i + "\"").Replace("8.mp4", i + ".mp4"))));
        app.Do("click Tabs/Video", "wait 1", "drag Item0 0 1400", "wait 1");
        // After the drag, the row named Item0 sits at 0,-1332 and should now hold id 11, so
        // tapping it must open 11.mp4 rather than 8.mp4.
        Assert.Contains("Item0 [texture 256x256] [at 0,-1332]", app.Show());
        Assert.Contains("OpenURL " + App.ServerAddress + "files/video/11.mp4", app.Do("click Item0"));
    }

    [Fact]
    public void APictureTappedBeforeItsThumbnailArrivesOpensItself()
    {
        // Each using block disposes its App, stopping its server, before the next App starts on
        // the same ServerAddress.
        using (var app = Company("click Tabs/Certificate", "click Item1", "wait 1"))
            Assert.Contains("Title \"质量体系认证\"", app.Show());
        using (var app = Company("click Tabs/ProjectCases", "click Item1", "wait 1"))
            Assert.Contains("Title \"商业广场地面\"", app.Show());
    }

    [Fact]
    public void ContactsShowAddressPhoneQRCodeAndLogo()
    {
        TabShows("Contact", "Address \"地址： 示例市示例区陶瓷产业园 1 号\\n电话： 0000-12345678\"", "QrCode [texture 300x300]",
            "QrCodeName \"扫码关注公众号\"", "Logo [texture 256x256]");
    }

    [Fact]
    public void ACategoryWithoutDataShowsItsToast()
    {
        // Every item with category_id 2 is moved to "none", so the ProjectCases list is expected
        // to be empty.
        using var app = CompanyWithData("\"category_id\":\"2\"", "\"category_id\":\"none\"");
        app.Do("click Tabs/ProjectCases", "wait 0.5");
        string screen = app.Show();
        // The real newline and four spaces require Label to be an indented child of Toast in the
        // dump.
        Assert.Contains("Toast\n    Label \"工程案例没有数据！\"", screen);
        Assert.DoesNotContain("Item0", screen);
    }

    [Fact]
    public void AMissingQRCodeShowsTheDefaultImage()
    {
        using var app = CompanyWithData("\"qrcode\":\"/files/company/qrcode.png\"", "\"qrcode\":\"\"");
        app.Do("click Tabs/Contact", "wait 1");
        // An empty qrcode gives the 256x256 default instead of the 300x300 code shown in the
        // contacts test.
        Assert.Contains("QrCode [texture 256x256]", app.Show());
    }
}
