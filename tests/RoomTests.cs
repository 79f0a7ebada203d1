/*
 * Runs the room editing view. Room logs in at a given screen size and opens the first room of the
 * first scene. Lay points at the floor and drags a list product onto it, returning printed output
 * whose "铺贴 Floor：" line names the pattern and then four channels, with "-" marking an empty one.
 * The tests cover the product panel, laying and patterns, the order channels fill in, seam width
 * and colour per area, moves and rotations with undo, area visibility, light, camera gestures and
 * VR. ProductTests also starts from Room.
 */
using System.Text.RegularExpressions;
using Xunit;

public class RoomTests
{
    /// <summary>Opens the first room of the list (简约卧室: Floor, Wall, BackWall).</summary>
    public static App Room(string screen = "1920x1080")
    {
        // The iPad test passes 2048x1536 to get the other drag direction.
        var app = new App(screen);
        app.LogIn();
        // As in SceneTests, the first tap on Item0 downloads the scene and the second opens it.
        app.Do("click Buttons/Interaction", "wait 1", "click Item0", "wait 1", "click Item0", "wait 1.5");
        return app;
    }

    /// <summary>Drags product N of the list onto the floor; returns what was printed.</summary>
    static string Lay(App app, int n, string drag = "300 0")
    {
        // Sets Floor as the pointed target, then drags product n by the given offset, which is 300
        // to the right unless stated.
        return app.Do("point Floor", "drag List/" + n + " " + drag, "wait 0.5");
    }

    [Fact]
    public void FullScreenButtonSlidesTheProductListInAndOut()
    {
        using var app = Room();
        Assert.Contains("Left [sprite Bg_Left] [at -600,0]", app.Show());
        // Each FullScreen tap slides the left product panel between x -600 and x 0.
        Assert.Contains("Left [sprite Bg_Left] [at 0,0]", app.Do("click Buttons/FullScreen", "wait 0.5", "show"));
        Assert.Contains("Left [sprite Bg_Left] [at -600,0]", app.Do("click Buttons/FullScreen", "wait 0.5", "show"));
    }

    [Fact]
    public void DraggingAProductOntoTheFloorLaysItWithItsFirstPattern()
    {
        using var app = Room();
        // A first lay uses the product's first pattern and fills only the first channel. The right
        // panel slides in at x 0.
        Assert.Contains("铺贴 Floor：直铺 雪山白 800 | - | - | -", Lay(app, 0));
        Assert.Contains("Name \"直铺\"", app.Show());
        Assert.Contains("Right [sprite Bg_Right] [at 0,0]", app.Show());
    }

    [Fact]
    public void OnAnIPadTheProductIsPulledDownOutOfTheList()
    {
        using var app = Room("2048x1536");
        // At 2048x1536 a sideways drag lays nothing, but a drag of -300 on y does.
        Assert.DoesNotContain("铺贴", Lay(app, 0));
        Assert.Contains("铺贴 Floor：直铺 雪山白 800", Lay(app, 0, "0 -300"));
    }

    [Fact]
    public void AnotherPatternIsChosenFromTheProductsCategories()
    {
        using var app = Room();
        Lay(app, 0);
        string screen = app.Do("click More", "wait 0.5", "show");
        Assert.Matches("Name \"地面铺贴\"[^@]*Name \"直铺\"[^@]*Name \"双色拼\"[^@]*Name \"四色拼\"", screen);
        // Paving(Clone)#2 picks 双色拼. It shows a second channel button and no third one.
        screen = app.Do("click Paving(Clone)#2", "click Panel/Close", "wait 0.5", "show");
        Assert.Contains("Name \"双色拼\"", screen);
        Assert.Contains("SecondPass", screen);
        Assert.DoesNotContain("ThirdPass", screen);
        // The newly laid product takes the first channel, and the one already laid moves to the
        // second.
        Assert.Contains("铺贴 Floor：双色拼 古堡灰 600 | 雪山白 800 | - | -", Lay(app, 1));
    }

    [Fact]
    public void ATappedChannelTakesTheNextProduct()
    {
        using var app = Room();
        // Product 2's pattern uses three channels and fills all three with that product.
        Assert.Contains("三色拼 月光米黄 300 | 月光米黄 300 | 月光米黄 300 | -", Lay(app, 2));
        // Tapping ThirdPass aims the next lay at the third channel only.
        app.Do("click ThirdPass");
        Assert.Contains("三色拼 月光米黄 300 | 月光米黄 300 | 浅灰细纹 400 | -", Lay(app, 5));
    }

    [Fact]
    public void ChannelsTakeProductsInTurn()
    {
        using var app = Room();
        Lay(app, 2);
        // Repeated lays of product 5 go to channels 2, then 3, then 1, taking the channels in
        // turn.
        Assert.Contains("月光米黄 300 | 浅灰细纹 400 | 月光米黄 300", Lay(app, 5));
        Assert.Contains("月光米黄 300 | 浅灰细纹 400 | 浅灰细纹 400", Lay(app, 5));
        Assert.Contains("浅灰细纹 400 | 浅灰细纹 400 | 浅灰细纹 400", Lay(app, 5));
    }

    [Fact]
    public void CornerBoardTakesTheThirdChannelBesideItsWholeBoard()
    {
        using var app = Room();
        // Product 3 fills the first two channels. Corner board product 4 then takes only the
        // third.
        Assert.Contains("拿头直铺 金边拿头整板 | 金边拿头整板 | - | -", Lay(app, 3));
        Assert.Contains("拿头直铺 金边拿头整板 | 金边拿头整板 | 金边拿头转角 | -", Lay(app, 4));
    }

    [Fact]
    public void AProductLaidAfterACornerBoardAloneFillsItsChannels()
    {
        using var app = Room();
        // Laid alone, the corner board fills only the third channel. Product 2 then replaces it in
        // all three channels.
        Assert.Contains("拿头直铺 - | - | 金边拿头转角 | -", Lay(app, 4));
        Assert.Contains("三色拼 月光米黄 300 | 月光米黄 300 | 月光米黄 300 | -", Lay(app, 2));
    }

    [Fact]
    public void SeamWidthIsSetOnTheTappedAreaAndKeptPerArea()
    {
        using var app = Room();
        Lay(app, 0);
        // In seam mode, tapping an area selects it. A 200 drag on the slider gives 50 for the
        // floor.
        app.Do("click Buttons/BrickGap", "wait 0.5", "click Floor", "wait 0.5", "drag GapSize/Slider 200 0");
        Assert.Contains("Value \"50\"", app.Show());
        // The wall keeps its own 0, and the floor still shows 50 when picked again.
        Assert.Contains("Value \"0\"", app.Do("click Wall", "wait 0.5", "show"));
        Assert.Contains("Value \"50\"", app.Do("click Floor", "wait 0.5", "show"));
    }

    [Fact]
    public void LeavingARoomWithTheSeamPanelOpenEndsSeamMode()
    {
        using var app = Room();
        // Leaves the room with the seam panel open and reopens it; a single tap is enough since
        // the scene is already downloaded. The seam panel must stay at alpha 0 when the floor is
        // tapped.
        app.Do("click Buttons/BrickGap", "wait 0.5", "click InteractionView(Clone)/Buttons/Back", "wait 1", "click Item0", "wait 1.5");
        Assert.Contains("GapSize [alpha 0.00]", app.Do("click Floor", "wait 0.5", "show"));
    }

    [Fact]
    public void SeamColourIsSetOnTheTappedArea()
    {
        using var app = Room();
        app.Do("click Buttons/BrickGap", "wait 0.5", "click Floor", "wait 0.5", "click GapColors/3");
        string wall = app.Do("click Wall", "wait 0.5", "show");
        // The selected swatch is the one whose line is directly followed by a Border line with
        // Bg_Select. The wall keeps swatch 9 while the floor has 3.
        Assert.Matches(" 9 \\[[^\n]*\n *Border \\[sprite Bg_Select\\]\n", wall);
        Assert.Matches(" 3 \\[[^\n]*\n *Border \\[sprite Bg_Select\\]\n", app.Do("click Floor", "wait 0.5", "show"));
    }

    [Fact]
    public void SeamColourShowsItsSwatchInARoomOpenedAgainAfterALogout()
    {
        using var app = Room();
        // Goes back twice, logs out through More/Quit, logs in again and reopens the same room.
        app.Do("click InteractionView(Clone)/Buttons/Back", "wait 1", "click SceneView(Clone)/Top/Back", "wait 1",
            "click Buttons/More", "wait 0.5", "click Quit", "wait 1.5", "type Password demo123", "click LoginBtn", "wait 1",
            "click Buttons/Interaction", "wait 1", "click Item0", "wait 1.5");
        app.Do("click Buttons/BrickGap", "wait 0.5", "click Floor", "wait 0.5", "click GapColors/3");
        Assert.Matches(" 9 \\[[^\n]*\n *Border \\[sprite Bg_Select\\]\n", app.Do("click Wall", "wait 0.5", "show"));
        Assert.Matches(" 3 \\[[^\n]*\n *Border \\[sprite Bg_Select\\]\n", app.Do("click Floor", "wait 0.5", "show"));
    }

    [Fact]
    public void TilesMoveRotateAndUndoStepByStep()
    {
        using var app = Room();
        Lay(app, 0);
        // Move mode plus a 100 drag on the floor gives an offset of 0.1 on x.
        app.Do("click Buttons/Function", "wait 0.5", "click Move", "drag Floor 100 0");
        Assert.Contains("偏移(0.1, 0.0) 旋转90", app.Do("click Rotate", "click Floor"));
        // Each Undo takes back one step, in reverse order: rotation, offset, then the lay itself.
        Assert.Contains("偏移(0.1, 0.0) 旋转0", app.Do("click Undo"));
        Assert.Contains("偏移(0.0, 0.0) 旋转0", app.Do("click Undo"));
        Assert.Contains("铺贴 Floor： - | - | - | -", app.Do("click Undo"));
        // A fourth Undo reports nothing to touch at Undo, so no further step is offered.
        Assert.Contains("nothing to touch at Undo", app.Do("click Undo"));
    }

    [Fact]
    public void UndoBringsBackThePreviousProduct()
    {
        using var app = Room();
        Lay(app, 0);
        Assert.Contains("直铺 古堡灰 600", Lay(app, 1));
        // Undo restores the product laid before, rather than clearing the floor.
        Assert.Contains("直铺 雪山白 800", app.Do("click Buttons/Function", "wait 0.5", "click Undo"));
    }

    [Fact]
    public void AnAreaIsHiddenAndShownAgain()
    {
        using var app = Room();
        string screen = app.Do("click Buttons/Setting", "wait 0.5", "show");
        Assert.Matches("Name \"地面\"[^@]*Name \"墙面\"[^@]*Name \"背景墙\"", screen);
        // AreaSwitch(Clone)#2 is the second area, 墙面. Switching it off dims its switch to alpha
        // 0.30 and leaves nothing active to point at on Wall.
        Assert.Contains("[alpha 0.30]", app.Do("click AreaSwitch(Clone)#2", "show"));
        Assert.Contains("no active object at Wall", app.Do("point Wall"));
        app.Do("click AreaSwitch(Clone)#2");
        // Switching it on again makes the wall pointable again.
        Assert.Contains("pointing at RoomRoot/Room3(Clone)/Wall", app.Do("point Wall"));
    }

    [Fact]
    public void LightIsSetWithTheSliderAndKept()
    {
        using var app = Room();
        // The light slider starts at 50, and a 200 drag takes it to 100.
        Assert.Contains("Value \"50\"", app.Do("click Buttons/Setting", "wait 0.5", "show"));
        Assert.Contains("Value \"100\"", app.Do("drag Light/Slider 200 0", "show"));
        app.Do("click Areas/Close", "wait 0.5");
        // Closing the panel and opening it again keeps 100.
        Assert.Contains("Value \"100\"", app.Do("click Buttons/Setting", "wait 0.5", "show"));
    }

    [Fact]
    public void OneFingerOrbitsAndAPinchZoomsTheCamera()
    {
        using var app = Room();
        Assert.Contains("3-D camera at 0,0,0, turned 0,0,0", app.Show());
        // A 100 drag turns the camera by 40 about the vertical axis.
        Assert.Contains("turned 0,40,0", app.Do("drag Floor 100 0", "wait 1", "show"));
        // The pattern expects y 0 and captures x and z. The pinch must move the camera past -10 on
        // z.
        var far = Regex.Match(app.Do("pinch Floor 0.5", "wait 1", "show"), "camera at (-?\\d+),0,(-?\\d+)");
        Assert.True(int.Parse(far.Groups[2].Value) < -10);
    }

    [Fact]
    public void VrShowsItsHintAndClosesBackToTheRoom()
    {
        using var app = Room();
        string screen = app.Do("click Buttons/VR", "wait 0.5", "show");
        Assert.Contains("IKnow \"我知道了\"", screen);
        // While VR runs, the room view is faded to alpha 0.
        Assert.Contains("InteractionView(Clone) [alpha 0.00]", screen);
        screen = app.Do("wait 3.5", "click TriggleClose", "click CloseVR", "wait 0.5", "show");
        Assert.DoesNotContain("VRView", screen);
        // After closing VR, the room view's line ends right after its name, with no alpha tag.
        Assert.Contains("InteractionView(Clone)\n", screen.Replace("\r", ""));
    }
}
