/*
 * Runs the scene list of the interaction section. Scenes logs in and opens the list, Names reads
 * item names from the dump, and Download taps an item once and waits. A further tap on an item
 * already downloaded opens it. The tests cover the room and house tabs, search, space, style and
 * download filters, sorting, update detection through the version files under DataFolder/scene,
 * opening rooms and floor plan hotspots, deleting by long press, leaving a room, and back to top.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class SceneTests
{
    static App Scenes()
    {
        var app = new App();
        app.LogIn();
        app.Do("click Buttons/Interaction", "wait 1");
        return app;
    }

    // The names of the listed scenes, in list order.
    static string Names(App app)
    {
        // Unlike the panorama list, other 10-space children may come before Name, so they are
        // skipped lazily. Only Item lines at exactly 8 spaces start a match.
        return string.Join(" ", Regex.Matches(app.Show(), @"\n {8}Item\d[^\n]*\n(?: {10}[^\n]*\n)*? {10}Name ""([^""]*)""")
            .Select(m => m.Groups[1].Value));
    }

    static void Download(App app, string item)
    {
        // One tap and a one-second wait; a later tap on the same item opens it instead.
        app.Do("click " + item, "wait 1");
    }

    [Fact]
    public void RoomScenesAreListedNewestFirstWithTheirTags()
    {
        using var app = Scenes();
        // StartsWith leaves room for the items beyond these.
        Assert.StartsWith("简约卧室 欧式卧室 现代客厅 样板间 42", Names(app));
        // The third item carries a 720 tag one level deeper, at 12 spaces.
        Assert.Matches(@"Item2[^\n]*\n(?: {10}[^\n]*\n)*? {12}720Tag \[sprite Icon_720\]\n", app.Show());
        Assert.Contains("StateBtn [sprite Icon_Download]", app.Show());
    }

    [Fact]
    public void HouseTabListsTheFloorPlans()
    {
        using var app = Scenes();
        app.Do("click House", "wait 1");
        Assert.Equal("滨江花园", Names(app));
    }

    [Fact]
    public void SearchKeepsTheMatchingScenesAndClearShowsAllAgain()
    {
        using var app = Scenes();
        app.Do("type Search 欧式", "wait 0.5");
        Assert.Equal("欧式卧室", Names(app));
        app.Do("click Search/Clear", "wait 0.5");
        Assert.StartsWith("简约卧室 欧式卧室 现代客厅 样板间 42", Names(app));
    }

    [Fact]
    public void SpaceAndStyleFiltersCombine()
    {
        using var app = Scenes();
        app.Do("click OpenMenu", "wait 0.5", "click StyleTable/SceneType(Clone)#2", "wait 0.5");
        Assert.Equal("简约卧室 现代客厅", Names(app));
        // The style filter and the space filter narrow the list together.
        app.Do("click SpaceTable/SceneType(Clone)#2", "wait 0.5");
        Assert.Equal("现代客厅", Names(app));
    }

    [Fact]
    public void TheLastSpaceAndStyleCanBePicked()
    {
        using var app = Scenes();
        // #3 is the last entry of each table.
        app.Do("click OpenMenu", "wait 0.5", "click SpaceTable/SceneType(Clone)#3", "wait 0.5");
        Assert.StartsWith("简约卧室 欧式卧室 样板间 42", Names(app));
        app.Do("click StyleTable/SceneType(Clone)#3", "wait 0.5");
        Assert.StartsWith("欧式卧室 样板间 42", Names(app));
    }

    [Fact]
    public void TheLastHouseSpaceCanBePicked()
    {
        using var app = Scenes();
        app.Do("click House", "wait 1", "click OpenMenu", "wait 0.5", "click SpaceTable/SceneType(Clone)#3", "wait 0.5");
        // In the house tab, the last space has no floor plans, while the second has one.
        Assert.Equal("", Names(app));
        app.Do("click SpaceTable/SceneType(Clone)#2", "wait 0.5");
        Assert.Equal("滨江花园", Names(app));
    }

    [Fact]
    public void TheFirstSceneTappedIsMarkedWhicheverItIs()
    {
        using var app = Scenes();
        app.Do("click Item8", "wait 0.5");
        // The Border sprite marks Item8 even though it is not the first item.
        Assert.Matches(@"Item8[^\n]*\n(?: {10}[^\n]*\n)*? {10}Border \[sprite Border\]\n", app.Show());
    }

    [Fact]
    public void DownloadFilterSplitsDownloadedFromTheRest()
    {
        using var app = Scenes();
        Download(app, "Item1");
        app.Do("click OpenMenu", "wait 0.5", "click HadDownload", "wait 0.5");
        // After Item1 is downloaded, HadDownload lists only it and NoDownload lists the rest in
        // their usual order.
        Assert.Equal("欧式卧室", Names(app));
        app.Do("click NoDownload", "wait 0.5");
        Assert.StartsWith("简约卧室 现代客厅 样板间 42", Names(app));
    }

    [Fact]
    public void SortByPopularityAndByArea()
    {
        using var app = Scenes();
        app.Do("click OpenMenu", "wait 0.5", "click Popularity", "wait 0.5");
        // Popularity and AreaSize each reorder the first four scenes differently.
        Assert.StartsWith("简约卧室 现代客厅 欧式卧室 样板间", Names(app));
        app.Do("click AreaSize", "wait 0.5");
        Assert.StartsWith("现代客厅 欧式卧室 简约卧室 样板间", Names(app));
    }

    [Fact]
    public void ANewerVersionOnTheServerAsksForAnUpdate()
    {
        using var app = Scenes();
        Download(app, "Item2");
        Assert.Contains("StateBtn [sprite Icon_Open]", app.Show());
        // Rewrites the local version file of the downloaded scene. Refreshing with Newest then
        // turns its button to Update.
        File.WriteAllText(Path.Combine(app.DataFolder, "scene", "RoomSceneItemModel_1.version"), "2");
        app.Do("click OpenMenu", "wait 0.5", "click Newest", "wait 0.5");
        Assert.Contains("StateBtn [sprite Icon_Update]", app.Show());
        Download(app, "Item2");
        // Downloading again clears the Update sprite. After a second rewrite, Newest shows an
        // UpdateTag.
        Assert.DoesNotContain("Icon_Update", app.Show());
        File.WriteAllText(Path.Combine(app.DataFolder, "scene", "RoomSceneItemModel_1.version"), "2");
        app.Do("click Newest", "wait 0.5");
        Assert.Contains("UpdateTag", app.Show());
    }

    [Fact]
    public void OpeningADownloadedRoomShowsTheRoomView()
    {
        using var app = Scenes();
        Download(app, "Item0");
        app.Do("click Item0", "wait 1");
        string screen = app.Show();
        Assert.Contains("InteractionView(Clone)", screen);
        // The room view replaces the scene list.
        Assert.DoesNotContain("SceneView", screen);
    }

    [Fact]
    public void FloorPlanHotspotOpensItsRoom()
    {
        using var app = Scenes();
        app.Do("click House", "wait 1");
        Download(app, "Item0");
        app.Do("click Item0", "wait 1.5");
        Assert.Contains("HouseName \"滨江花园\"", app.Show());
        // The floor plan shows its map with two hotspots at fixed positions.
        Assert.Matches(@"HouseMap\(Clone\) \[texture 1024x768\]\n *HotSpots\n *R1 \[at -250,100\]\n *R2 \[at 250,-100\]", app.Show());
        app.Do("click HotSpots/R1", "wait 1");
        Assert.Contains("InteractionView(Clone)", app.Show());
        // Opening the room through a hotspot also saves that room's scene file.
        Assert.True(File.Exists(Path.Combine(app.DataFolder, "scene", "RoomSceneItemModel_1")));
    }

    [Fact]
    public void LongPressInTheDownloadedListDeletesAScene()
    {
        using var app = Scenes();
        Download(app, "Item1");
        app.Do("click OpenMenu", "wait 0.5", "click HadDownload", "wait 0.5", "click CloseMenu1", "wait 0.5");
        // Holding an item in the downloaded list reveals its Delete button. Deleting it empties
        // the list and removes the scene file.
        app.Do("hold Item0", "click Item0/Delete", "wait 0.5");
        Assert.Equal("", Names(app));
        Assert.False(File.Exists(Path.Combine(app.DataFolder, "scene", "RoomSceneItemModel_2")));
    }

    [Fact]
    public void LongPressInTheDownloadedListDeletesAHouse()
    {
        using var app = Scenes();
        app.Do("click House", "wait 1");
        Download(app, "Item0");
        app.Do("click OpenMenu", "wait 0.5", "click HadDownload", "wait 0.5", "click CloseMenu1", "wait 0.5");
        // The same steps for a floor plan remove its house file.
        app.Do("hold Item0", "click Item0/Delete", "wait 0.5");
        Assert.Equal("", Names(app));
        Assert.False(File.Exists(Path.Combine(app.DataFolder, "scene", "HouseSceneItemModel_1")));
    }

    [Fact]
    public void LeavingARoomReturnsToTheListOrTheFloorPlan()
    {
        using var app = Scenes();
        Download(app, "Item0");
        app.Do("click Item0", "wait 1", "click InteractionView(Clone)/Buttons/Back", "wait 1");
        // Back from a room returns to the list, with UseTime shown and the room view faded to
        // alpha 0.
        Assert.Contains("UseTime \"31\"", app.Show());
        Assert.Contains("InteractionView(Clone) [alpha 0.00]", app.Show());
        app.Do("click House", "wait 1");
        Download(app, "Item0");
        app.Do("click Item0", "wait 1.5", "click HotSpots/R1", "wait 1.5", "click InteractionView(Clone)/Buttons/Back", "wait 1");
        // A room opened through a hotspot returns to its floor plan, and the house file stays.
        Assert.Contains("HouseName \"滨江花园\"", app.Show());
        Assert.True(File.Exists(Path.Combine(app.DataFolder, "scene", "HouseSceneItemModel_1")));
    }

    [Fact]
    public void FarDownTheListBackToTopReturnsToTheFirstScenes()
    {
        using var app = Scenes();
        // A long downward drag scrolls far enough to show BackTop and hide the first scene.
        app.Do("drag Item0 0 5000");
        Assert.Contains("BackTop", app.Show());
        Assert.DoesNotContain("简约卧室", app.Show());
        app.Do("click BackTop/Button", "wait 1");
        Assert.DoesNotContain("BackTop", app.Show());
        // BackTop returns to the start of the list and hides itself.
        Assert.StartsWith("简约卧室 欧式卧室 现代客厅", Names(app));
    }
}
