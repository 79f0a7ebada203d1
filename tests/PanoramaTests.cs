/*
 * Runs the panorama gallery and its viewer. Gallery logs in on a chosen platform and opens the
 * gallery. Viewer builds on it by opening the second list item, and Names reads item names from
 * the Show dump by their indentation. The tests check listing, filters, search, downloads,
 * deletion and slot buying, then the viewer's texture, menu icon, details, QR code, sharing and VR
 * exit. One test drives two App instances at once, one of them made with server: false, so that a
 * download fails.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class PanoramaTests
{
    /// <summary>
    /// Defaults to Android. The Windows test passes "WindowsPlayer" to check which viewer buttons
    /// are left out.
    /// </summary>
    static App Gallery(string platform = "Android")
    {
        var app = new App(platform: platform);
        app.LogIn();
        app.Do("click Buttons/FullShot", "wait 1");
        return app;
    }

    // Opens 现代客厅效果 (VR, two tiles, one seam) in the viewer.
    static App Viewer(string platform = "Android")
    {
        var app = Gallery(platform);
        // The list is newest first, so Item1 is the older panorama, 现代客厅效果.
        app.Do("click Item1", "wait 1");
        return app;
    }

    // The names of the listed panoramas, in list order.
    static string Names(App app)
    {
        // Only an Item line at exactly 8 spaces followed directly by a Name line at 10 spaces
        // counts. An empty list yields "".
        return string.Join(" ", Regex.Matches(app.Show(), @"\n {8}Item\d[^\n]*\n {10}Name ""([^""]*)""").Select(m => m.Groups[1].Value));
    }

    [Fact]
    public void GalleryListsThePanoramasNewestFirstWithTheirCountAndTheSlots()
    {
        using var app = Gallery();
        Assert.Equal("欧式卧室效果 现代客厅效果", Names(app));
        // AllFullShot holds the panorama count and AllSpace the number of slots.
        Assert.Contains("AllFullShot \"2\"", app.Show());
        Assert.Contains("AllSpace \"5\"", app.Show());
    }

    [Fact]
    public void RoomFilterKeepsThatRoomsPanoramas()
    {
        using var app = Gallery();
        app.Do("click OpenMenu", "wait 0.5", "click SpaceGrid/FullShotType(Clone)#2", "wait 0.5");
        Assert.Equal("现代客厅效果", Names(app));
    }

    [Fact]
    public void StyleFilterKeepsTheRoomFilter()
    {
        using var app = Gallery();
        app.Do("click OpenMenu", "wait 0.5", "click StyleGrid/FullShotType(Clone)#3", "wait 0.5");
        Assert.Equal("欧式卧室效果", Names(app));
        // Adding a room filter on top of the style filter leaves nothing. That shows the two
        // filters combine rather than the second replacing the first.
        app.Do("click SpaceGrid/FullShotType(Clone)#2", "wait 0.5");
        Assert.Equal("", Names(app));
    }

    [Fact]
    public void SearchKeepsTheMatchingPanoramasAndClearShowsAllAgain()
    {
        using var app = Gallery();
        app.Do("type Search 客厅", "wait 0.5");
        Assert.Equal("现代客厅效果", Names(app));
        app.Do("click Search/Clear", "wait 0.5");
        Assert.Equal("欧式卧室效果 现代客厅效果", Names(app));
    }

    [Fact]
    public void DownloadShowsItsProgressThenHidesIt()
    {
        using var app = Gallery();
        app.Do("click Item0/NoDownload/DownloadBtn");
        // Progress is checked with no wait, while the download is still running.
        Assert.Contains("Progress", app.Show());
        app.Do("wait 1");
        // Split("Item1")[0] keeps only the text before the second cell, so the check covers the
        // first cell alone. The file is named after the panorama's id.
        Assert.DoesNotContain("NoDownload", app.Show().Split("Item1")[0]);
        Assert.True(File.Exists(Path.Combine(app.DataFolder, "panorama", "2.png")));
    }

    [Fact]
    public void DeletingReloadsTheListAndTheCount()
    {
        using var app = Gallery();
        // Top/Delete is tapped before the cell's own Delete. Removing the newest panorama reloads
        // both the list and the count.
        app.Do("click Top/Delete", "click Item0/Delete", "wait 1");
        Assert.Equal("现代客厅效果", Names(app));
        Assert.Contains("AllFullShot \"1\"", app.Show());
    }

    [Fact]
    public void APanoramaTakingADownloadedOnesCellCanStillBeDownloaded()
    {
        using var app = Gallery();
        // After the downloaded panorama is deleted, the other one moves into its cell and must
        // still offer a download button.
        app.Do("click Item0/NoDownload/DownloadBtn", "wait 1", "click Top/Delete", "click Item0/Delete", "wait 1");
        Assert.Contains("DownloadBtn", app.Show());
    }

    [Fact]
    public void APanoramaTakingTheCellOfAFailedDownloadShowsItsDownloadButtonAndNoProgress()
    {
        using var other = new App();
        other.LogIn();
        // The second App shares a plan from a room as a 720 panorama, which then lists first in
        // the gallery.
        other.Do("click Buttons/Interaction", "wait 1", "click Item0", "wait 1", "click Item0", "wait 1.5", "click Buttons/Share", "wait 0.5",
            "click Type/720", "wait 1", "type Creat/Input 我的方案", "click Creat/Sure", "wait 2");
        using var app = new App(server: false);
        app.LogIn();
        app.Do("click Buttons/FullShot", "wait 1");
        // The second App deletes that newest panorama after the first App has already listed it.
        // The first App's download of Item0 therefore fails.
        other.Do("click ShareTo/GotoSee", "wait 1", "click Top/Delete", "click Item0/Delete", "wait 1");
        app.Do("click Item0/NoDownload/DownloadBtn", "wait 1");
        Assert.Contains("全景下载失败", app.Show());
        app.Do("type Search 客厅", "wait 0.5");
        // Takes the text between the first "Item0" and the next "Item1", which is the first cell
        // once the search has left one panorama.
        string cell = app.Show().Split("Item0")[1].Split("Item1")[0];
        Assert.Contains("Name \"现代客厅效果\"", cell);
        Assert.Contains("DownloadBtn", cell);
        Assert.DoesNotContain("Progress", cell);
    }

    [Fact]
    public void BuyingSlotsCallsTheService()
    {
        using var app = Gallery();
        Assert.Contains("联系客服购买仓位", app.Do("click AddSpace", "wait 0.5", "show"));
        // Confirming the slot-buying alert requests a tel: URL.
        Assert.Contains("OpenURL tel:0000-12345678", app.Do("click Alert/Confirm", "wait 1"));
    }

    [Fact]
    public void OpeningShowsThePanoramaInTheViewerAndBackTakesItAway()
    {
        using var app = Viewer();
        Assert.Contains("VR [sprite Icon_VR]", app.Show());
        // Opening caches the image under DataFolder/panorama, named by the panorama's id.
        Assert.True(File.Exists(Path.Combine(app.DataFolder, "panorama", "1.png")));
        Assert.Contains("3-D Panorama [texture 2048x1024]", app.Show());
        Assert.Contains("3-D camera at", app.Show());
        app.Do("click FullShotView(Clone)/Back", "wait 0.5");
        Assert.DoesNotContain("FullShotView", app.Show());
        // After Back no element carrying an alpha tag remains, and the 3-D panorama is removed
        // too.
        Assert.DoesNotContain("[alpha", app.Show());
        Assert.DoesNotContain("3-D Panorama", app.Show());
        // The other panorama opens at 1024x512. That shows the viewer loads the newly chosen image
        // rather than keeping the last texture.
        Assert.Contains("3-D Panorama [texture 1024x512]", app.Do("click Item0", "wait 1", "show"));
    }

    [Fact]
    public void MenuButtonTogglesItsIcon()
    {
        using var app = Viewer();
        app.Do("click FullShotView(Clone)/OpenMenu", "wait 0.5");
        // Each tap swaps the menu button's sprite, between Icon_X_45 when open and Icon_OpenMenu
        // when closed.
        Assert.Contains("OpenMenu [sprite Icon_X_45]", app.Show());
        app.Do("click FullShotView(Clone)/OpenMenu", "wait 0.5");
        Assert.Contains("OpenMenu [sprite Icon_OpenMenu]", app.Show());
    }

    [Fact]
    public void DetailsListTheSeamsAndTilesUsed()
    {
        using var app = Viewer();
        app.Do("click Details", "wait 1");
        var show = app.Show();
        Assert.Contains("Name \"象牙白\"", show);
        Assert.Contains("Name \"雪山白 800\"", show);
        Assert.Contains("Name \"月光米黄 300\"", show);
    }

    [Fact]
    public void QRCodeIsShownAndSavedToTheAlbum()
    {
        using var app = Viewer();
        app.Do("click BtnGroup/Grid/QRCode", "wait 1");
        // Accepts an Image of any size on the line directly under QRCode.
        Assert.Matches(@"QRCode\n +Image \[texture \d+x\d+\]", app.Show());
        app.Do("click QRCode/Sure", "wait 0.5");
        // The QR image is saved under DataFolder/Album, named after the panorama.
        Assert.True(File.Exists(Path.Combine(app.DataFolder, "Album", "现代客厅效果.png")));
    }

    [Fact]
    public void ASecondPanoramasQRCodeIsSavedUnderItsOwnName()
    {
        using var app = Gallery();
        app.Do("click Item0", "wait 1", "click BtnGroup/Grid/QRCode", "wait 1", "click QRCode/Sure", "wait 0.5", "click FullShotView(Clone)/Back", "wait 0.5");
        app.Do("click Item1", "wait 1", "click BtnGroup/Grid/QRCode", "wait 1", "click QRCode/Sure", "wait 0.5");
        string album = Path.Combine(app.DataFolder, "Album");
        // Different bytes show the second save used its own QR code and did not rewrite the first
        // file's content.
        Assert.NotEqual(File.ReadAllBytes(Path.Combine(album, "欧式卧室效果.png")), File.ReadAllBytes(Path.Combine(album, "现代客厅效果.png")));
    }

    [Fact]
    public void SharesTheAddressToWeChatAndQQ()
    {
        using var app = Viewer();
        // The shared text carries the panorama name twice, followed by an address ending in the
        // panorama id.
        Assert.Contains("WeChat: 现代客厅效果 现代客厅效果 http://127.0.0.1:5080/p/1", app.Do("click WeChat"));
        Assert.Contains("QQ: 现代客厅效果 现代客厅效果 http://127.0.0.1:5080/p/1", app.Do("click QQ"));
    }

    [Fact]
    public void WindowsHasNoMessagingButtonsAndNoVRWithoutSupport()
    {
        using var app = Gallery("WindowsPlayer");
        app.Do("click Item0", "wait 1");
        var show = app.Show();
        Assert.Contains("QRCode [sprite", show);
        Assert.DoesNotContain("WeChat", show);
        // On WindowsPlayer the QR button stays, but the messaging buttons and the VR button are
        // absent.
        Assert.DoesNotContain("VR [sprite", show);
    }

    [Fact]
    public void VRFromTheViewerClosesBackToIt()
    {
        using var app = Viewer();
        app.Do("click BtnGroup/Grid/VR", "wait 0.5", "click IKnow", "wait 0.5", "click TriggleClose", "click CloseVR", "wait 0.5");
        Assert.DoesNotContain("VRView", app.Show());
        // The trailing newline means nothing follows the view's name, so no alpha tag marks it as
        // faded out.
        Assert.Contains("FullShotView(Clone)\n", app.Show());
    }
}
