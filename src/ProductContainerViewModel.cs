/*
 * Shows a grid of products and swaps its data source on each user action. It loads all seams half
 * a second after start, then reloads when a category is clicked, when the search text changes, or
 * when the favorite star is pressed. _InstProduct hands the list's count and callbacks to the
 * WrapContent: tiles are registered through _AddProductComponent and filled by index through
 * ProductInfo. Tapping a tile stores its model and opens the full-screen viewer, which pulls the
 * large picture through LoadOriginalImage1 and shows or hides the description as it opens and
 * closes. A static Instance points at the live view model from Awake until OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class ProductContainerViewModel : MonoBehaviour
{ 
    [SerializeField]
    private UILabel _LastSeriesName;
    [SerializeField]
    private UILabel _currentSeriesName;
    [SerializeField]
    private WrapContent _ProductList;
    [SerializeField]
    private BrickGapCategoryPanel _categoryPanel;
    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private GameObject _waiting;
    [SerializeField]
    private UIInput _search;
    [SerializeField]
    private UILabel _favorite;

    private ProductSeries _lastFirstSeries;
    private ProductSeries _lastSecendSeries;
    private ProductSeries _lastThirdSeries;

    public static ProductContainerViewModel Instance;

    /// <summary>
    /// Indexed by tile position in ProductInfo; every load replaces it with a whole new list rather
    /// than adding to it.
    /// </summary>
    private List<SeamItemModel> _productDataList = new List<SeamItemModel>();
    /// <summary>
    /// Filled as the grid creates tiles, so taps and refills can find a tile's BrickGap without
    /// calling GetComponent again; Dictionary.Add throws if the same GameObject is registered
    /// twice.
    /// </summary>
    private Dictionary<GameObject, BrickGap> _productItemList = new Dictionary<GameObject, BrickGap>();

    /// <summary>
    /// Model of the last tapped tile; LoadOriginalImage1 and _OpenInfo both read it, so a tile must
    /// be tapped before the viewer calls them.
    /// </summary>
    private SeamItemModel _brickGapModel;
    /// <summary>
    /// Texture the tile showed when the viewer opened, kept as the fallback for a missing full
    /// image.
    /// </summary>
    private Texture _texture;

    private FullScreenBigImageView _fullScreenImage;
    [SerializeField]
    private ProductDescription _info;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    private void Start()
    {
        _currentSeriesName.text = "全部";
        EventDelegate.Add(_search.onChange, _OnSeach);

        UIEventListener.Get(_favorite.gameObject).onClick += _OnFavorite;
        // Tapping the search box resets the star, because a search result replaces the favorite
        // list.
        UIEventListener.Get(_search.gameObject).onClick += g => { _RestFavorite(); };

        UIEventListener.Get(_back).onClick += _OnBack;

        _categoryPanel.clickDel = _InitSeam;

        // Invoked by method name after 0.5 s, so renaming _InstAllSeams would silently stop the
        // first load.
        Invoke("_InstAllSeams", 0.5f);
    }
    private void _InstAllSeams()
    {
        ModelManager.GetAllSeams(
            list =>
            {
                // The toast only warns; no list is passed on as an empty one, so the grid empties and
                // the waiting indicator hides.
                if (list == null || list.Count < 1) PopupsManager.ShowToast("没有加载到产品，请查看后台是否有数据，然后点“同步”试一试", 2);
                _InstProduct(list ?? new List<SeamItemModel>());
            });
    }

    private void _InitSeam(SeamCategoryItemModel seriesModel)
    {
        // The search is cleared first under the _isClearSearch guard, so emptying the box does not
        // start an all-seams search that could overwrite this category's result.
        _ClearSearch();
        _RestFavorite();
        ModelManager.GetSeamsFromCategory(seriesModel, _InstProduct);
    }

    private void _InstProduct(List<SeamItemModel> productList)
    {
        _productDataList = productList;
        // The count sets how many tiles the grid fills; ProductInfo fills a tile by index,
        // _ClickProduct handles taps and _AddProductComponent registers each new tile.
        _ProductList.SetItemInfo(_productDataList.Count, ProductInfo, _ClickProduct, _AddProductComponent, false);
        _ProductList.RestListTrans();
        _waiting.SetActive(false);
    }

    public void ProductInfo(Transform t, int i)
    {
        // The indexer throws for a tile that was never registered; the null check only catches
        // tiles registered without a BrickGap component.
        BrickGap itemInfo = _productItemList[t.gameObject];
        if (itemInfo == null)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        itemInfo.InfoSet1(_productDataList[i]);
        
    }

    private void _AddProductComponent(GameObject g)
    {
        _productItemList.Add(g, g.GetComponent<BrickGap>());
    }

    private void _ClickProduct(GameObject g)
    {
        BrickGap brickGap = _productItemList[g];
        
        _brickGapModel = brickGap.model;
        brickGap.Select1();

        // The texture is kept as the fallback and the UITexture is what the viewer shows at once.
        _OpenBigImage(brickGap.GetImage.mainTexture, brickGap.GetImage );
    }

    private void _OpenBigImage(Texture tex2D, UITexture uiTex)
    {
        // The viewer component is looked up from the first view shown and reused after that.
        Transform view = ViewManager.ShowView(ViewName.FullScreenBigImageView, Vector3.zero);
        _texture = tex2D;
        if (_fullScreenImage == null)
        {
            _fullScreenImage = view.GetComponent<FullScreenBigImageView>();
        }
        _fullScreenImage.SetMainTexture(uiTex, LoadOriginalImage1);
        _fullScreenImage.backgroud.color = Color.white;
        // Set on every opening, so opening the viewer shows this product's description and closing
        // it hides the panel.
        _fullScreenImage.bigImageZoom._openFinishDel = _OpenInfo;
        _fullScreenImage.bigImageZoom._closeStartDel = _CloseInfo;
    }

    /// <summary>
    /// Hands the full-size image to the viewer; no image or an 8-pixel-wide result is treated as a
    /// placeholder and the grid texture is shown instead.
    /// </summary>
    public void LoadOriginalImage1(System.Action<Texture2D> callback)
    {
        _brickGapModel.GetProductImage(image =>
        {
            if (image == null || image.width == 8)
            {
                callback((Texture2D)_texture);
            }
            else if (image != null)
                callback(image);}
        );
    }

    private void _OpenInfo()
    {
        _info.Show();
        _info.InfoSet(_brickGapModel.description);
    }

    private void _CloseInfo()
    {
        _info.Hide();
    }

    private bool _isClearSearch;
    private void _OnSeach()
    {
        // Skips the change event raised while _ClearSearch empties the box.
        if (_isClearSearch) return;

        ModelManager.GetAllSeams(list =>
        {
            if (list == null || list.Count < 1) PopupsManager.ShowToast("没有加载到产品，请查看后台是否有数据，然后点“同步”试一试", 2);

            // Case-insensitive substring match on the name; an empty search text matches every
            // item, because Contains of an empty string is true.
            List<SeamItemModel> productData = (list ?? new List<SeamItemModel>()).FindAll(item => item.name.ToLower().Contains(_search.value.ToLower()));
            _InstProduct(productData);
        });
    }

    private void _ClearSearch()
    {
        // When the box is already empty, nothing is set, so no change event is raised.
        if (string.IsNullOrEmpty(_search.value)) return;

        _isClearSearch = true;
        // The flag is up only around this assignment, so _OnSeach ignores just the event it
        // causes.
        _search.value = string.Empty;
        _isClearSearch = false;
    }


    private void _OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.HomeView, Vector3.zero);
        ViewManager.DeleView(ViewName.ProductContainerView);
    }

    // ================================================================
    // Favorite
    // ================================================================
    private void _OnFavorite(GameObject g)
    {
        // A filled star marks the favorite list as shown; _RestFavorite turns it back to the empty
        // star.
        _favorite.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Icon_FullStart";

        _ClearSearch();
        Debug.Log("实例化收藏的产品");
        ModelManager.GetFavoriteProducts(delegate(List<GoodsCommonItemModel> productList)
        {
            if (productList == null || productList.Count < 1)
            {
                // With no favorites, the grid shows its empty state and the method returns before
                // the grid gets new data.
                _ProductList.NoData();
                return;
            }

            // The favourite tiles become the grid's data, each with its name, id and picture.
            _productDataList = productList.ConvertAll(p => new SeamItemModel { id = p.goods_commonid, name = p.goods_name, product_image = p.goods_image });
            _ProductList.SetItemInfo(_productDataList.Count, ProductInfo, _ClickProduct, _AddProductComponent, false);
            _ProductList.RestListTrans();
        });
    }

    private void _RestFavorite()
    {
        _favorite.transform.GetChild(0).GetComponent<UISprite>().spriteName = "Icon_EmptyStars";
    }

}
