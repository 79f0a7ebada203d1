/*
 * Runs the product centre and the product details panel. Centre logs in, by default with the demo
 * account, and opens the product centre. Details goes through RoomTests.Room and opens a product's
 * details from the room's product list, so its tests start and end in the room view. The checks
 * cover listing, categories, case-insensitive search, favourites, the large image view and its
 * cancellation, the shop link, image size limits, effect pictures and leaving.
 */
using Xunit;

public class ProductTests
{
    static App Centre(string account = "demo", string password = "demo123")
    {
        var app = new App();
        app.LogIn(account, password);
        app.Do("click Buttons/Product", "wait 1");
        return app;
    }

    /// <summary>Opens the details of product N of a room's product list.</summary>
    static App Details(int n)
    {
        // Room returns an App already inside the room. Back from the details should return there,
        // which is why InteractionView is expected after it.
        var app = RoomTests.Room();
        // n is the zero-based child index in the room's List path.
        app.Do("click List/" + n + "/Details", "wait 1");
        return app;
    }

    [Fact]
    public void AllProductsAreListed()
    {
        using var app = Centre();
        string screen = app.Show();
        Assert.Contains("Title \"全部\"", screen);
        foreach (var name in new[] { "象牙白", "银灰", "深咖", "亮黑 Black" }) Assert.Contains("Name \"" + name + "\"", screen);
    }

    [Fact]
    public void ACategoryShowsItsProducts()
    {
        using var app = Centre();
        // Scroll/List/1 is the second category entry, with 全部 as the first.
        string screen = app.Do("click Scroll/List/1", "wait 0.5", "show");
        Assert.Contains("深咖", screen);
        Assert.DoesNotContain("象牙白", screen);
    }

    [Fact]
    public void SearchMatchesNamesIgnoringCase()
    {
        using var app = Centre();
        // The mixed-case query bLACK must still match "Black".
        string screen = app.Do("type Search bLACK", "show");
        Assert.Contains("亮黑 Black", screen);
        Assert.DoesNotContain("深咖", screen);
        // A query that matches nothing leaves no Bg_Seam sprite anywhere in the dump.
        Assert.DoesNotContain("[sprite Bg_Seam]", app.Do("type Search 无此产品", "show"));
    }

    [Fact]
    public void FavouritesShowTheAccountsFavouriteProducts()
    {
        using var app = Centre();
        string screen = app.Do("click Favorite", "show");
        Assert.Contains("Star [sprite Icon_FullStart]", screen);
        Assert.Contains("Name \"雪山白 800\"", screen);
        Assert.Contains("Name \"月光米黄 300\"", screen);
        Assert.DoesNotContain("象牙白", screen);
    }

    [Fact]
    public void NoFavouritesShowsTheNoDataToast()
    {
        // This trial account has no favourites, so the Favorite tab shows the no-data toast.
        using var app = Centre("T100001", "123456");
        Assert.Contains("没有数据！请到后台查看数据。", app.Do("click Favorite", "show"));
    }

    [Fact]
    public void AProductOpensLargeWithItsDescriptionAndCloses()
    {
        using var app = Centre();
        // The 0.4 s wait lets the large image finish loading before the success prompt is checked.
        string screen = app.Do("click Products/List/2", "wait 0.4", "show");
        Assert.Contains("Prompt \"高清图加载成功！\"", screen);
        Assert.Contains("Label \"防水填缝剂，适合仿古砖。\"", screen);
        Assert.DoesNotContain("FullScreenBigImageView", app.Do("click FullScreenBigImageView(Clone)/Back", "wait 1", "show"));
    }

    [Fact]
    public void AProductClosedWhileFlyingInLoadsNothingForTheNextOne()
    {
        using var app = Centre();
        // Back is tapped while the view is still flying in, and the next product is opened 0.2 s
        // later.
        app.Do("click Products/List/2", "click FullScreenBigImageView(Clone)/Back", "wait 0.2");
        string screen = app.Do("click Products/List/1", "show");
        // Right after the tap no Loading appears, and 0.25 s later the new description is not
        // shown yet. It must still arrive afterwards, so the cancelled open must neither block nor
        // replace the next one.
        Assert.DoesNotContain("Loading", screen);
        Assert.DoesNotContain("耐污美缝剂", app.Do("wait 0.25", "show"));
        screen = app.Do("wait 0.5", "show");
        Assert.Contains("Prompt \"高清图加载成功！\"", screen);
        Assert.Contains("Label \"耐污美缝剂，适合灰色系瓷砖。\"", screen);
    }

    [Fact]
    public void BackLeavesTheProductCentreForHome()
    {
        using var app = Centre();
        string screen = app.Do("click ProductContainerView(Clone)/Back", "wait 1", "show");
        Assert.Contains("HomeView(Clone)", screen);
        Assert.DoesNotContain("ProductContainerView", screen);
    }

    [Fact]
    public void DetailsShowTheProductAndGoBack()
    {
        using var app = Details(0);
        string screen = app.Show();
        // Each text is checked in quotes, so it must be a whole field value. 已收藏 shows product 0
        // already favourited.
        foreach (var text in new[] { "雪山白 800", "白色大理石", "800×800mm", "地砖", "¥199/㎡", "已收藏", "象牙白", "银灰" }) Assert.Contains("\"" + text + "\"", screen);
        Assert.Contains("Image [texture 512x512]", screen);
        Assert.Contains("Image [texture 1024x768]", screen);
        // The room view is absent while the details are open and returns after Back.
        Assert.DoesNotContain("InteractionView", screen);
        screen = app.Do("click ProductDetails(Clone)/Back", "wait 0.5", "show");
        Assert.DoesNotContain("ProductDetails", screen);
        Assert.Contains("InteractionView(Clone)", screen);
    }

    [Fact]
    public void FavouritingAddsToTheFavourites()
    {
        // Product 1 starts unfavourited. Favouriting switches the star to the full sprite and adds
        // the product to the centre's Favorite tab.
        using var app = Details(1);
        Assert.Contains("Favorite [sprite Icon_FullStart]", app.Do("click Favorite", "wait 0.5", "show"));
        app.Do("click ProductDetails(Clone)/Back", "wait 0.5");
        Assert.Contains("古堡灰 600", app.Do("click Products/Favorite", "show"));
    }

    [Fact]
    public void UnfavouritingRemovesFromTheFavourites()
    {
        using var app = Details(0);
        // Product 0 starts favourited, so the tap switches its label back to 收藏 and takes it off
        // the Favorite tab.
        Assert.Contains("Label \"收藏\"", app.Do("click ProductDetails(Clone)/Favorite", "wait 0.5", "show"));
        app.Do("click ProductDetails(Clone)/Back", "wait 0.5");
        Assert.DoesNotContain("雪山白 800", app.Do("click Products/Favorite", "show"));
    }

    [Fact]
    public void TheShopLinkOpensTheProductsAddress()
    {
        using var app = Details(0);
        Assert.Contains("OpenURL " + App.ServerAddress + "files/shop.html?id=101", app.Do("click IntoShop"));
        // Also fetches the same address directly, so the page the link points to must exist on the
        // test server.
        Assert.True(new System.Net.Http.HttpClient().GetAsync(App.ServerAddress + "files/shop.html?id=101").Result.IsSuccessStatusCode);
    }

    [Fact]
    public void ThePictureOpensFullScreen()
    {
        using var app = Details(0);
        Assert.Contains("Prompt \"高清图加载成功！\"", app.Do("click ImagePanel/Image", "wait 0.4", "show"));
    }

    [Fact]
    public void APictureTooLargeKeepsTheShownOne()
    {
        // Product 5's original image is too large to load.
        using var app = Details(5);
        string screen = app.Do("click ImagePanel/Image", "wait 0.4", "show");
        Assert.Contains("Prompt \"原图太大，无法加载！\"", screen);
        // The 512x512 picture stays directly under Scroll. Removing \r lets the \n in the pattern
        // match dumps with either line ending.
        Assert.Contains("Scroll\n      Image [texture 512x512]", screen.Replace("\r", ""));
    }

    [Fact]
    public void EffectPicturesOpenLargeAndClose()
    {
        using var app = Details(0);
        string screen = app.Do("click Effects/1", "wait 0.5", "show");
        Assert.Contains("Gallery", screen);
        // The gallery shows a child named 2 with a 1024x768 texture. A tap on the gallery panel
        // closes it again.
        Assert.Contains("  2 [texture 1024x768]", screen);
        Assert.DoesNotContain("Gallery", app.Do("click Gallery/Panel/1", "show"));
    }

    [Fact]
    public void GoToPavingLeavesTheDetails()
    {
        using var app = Details(0);
        // GotoPave closes the details panel.
        Assert.DoesNotContain("ProductDetails(Clone)", app.Do("click GotoPave", "show"));
    }
}
