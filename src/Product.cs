/*
 * Shows one product tile: it fills a fixed box with a default image, downloads the product image
 * and fits it into the box, and opens a details view when its details button is clicked. It keeps
 * the selected tile and its index per group in two static parallel lists; the select methods move
 * the highlight there and the roll methods re-derive it from the stored index. _current records
 * the tile last chosen through SelectEffct2.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

public class Product : MonoBehaviour
{
    [SerializeField]
    private UITexture _ProductImage;
    [SerializeField]
    private UILabel _Name;
    [SerializeField]
    private UISprite _Border;
    [SerializeField]
    private GameObject _OpenDetails;
    [SerializeField]
    private int _Group;

    [SerializeField]
    private float _itemWidth = 142;
    [SerializeField]
    private float _itemHeight = 142;
    [SerializeField]               //数组数据是否清除缓存
    private bool _isClearCache = true;

    public static Product _current;
    private GoodsCommonItemModel _productModel;
    private float _itemAspect;
    /// <summary>
    /// Starts at 1 and changes only once an image has been sized; this is the ratio the details
    /// view receives.
    /// </summary>
    private float _productAspect = 1;
    private int _index;

    private float _Aspect
    {
        get
        {
            // Cached lazily; the default 142 by 142 box gives a ratio of 1.
            if (_itemAspect == 0)
            {
                _itemAspect = _itemWidth / _itemHeight;
            }
            return _itemAspect;
        }
    }

    /// <summary>
    /// At most one entry per _Group, since every add first removes the group's existing entry;
    /// _mProductIndex stays aligned position by position.
    /// </summary>
    private static List<Product> _mProduct = new List<Product>();
    private static List<int> _mProductIndex = new List<int>();

    public UITexture ProductImage
    {
        get { return _ProductImage; }
        set { _ProductImage = value; }
    }

    public UITexture UITex
    {
        get { return _ProductImage; }
        set { _ProductImage = value; }
    }

    public GoodsCommonItemModel ProductModel
    {
        get { return _productModel; }
    }

    void OnDestroy()
    {
        // With _isClearCache off, destroying this tile leaves the shared selection lists intact;
        // with it on, every group's selection is dropped.
        if (!_isClearCache)
        {
            return;
        }
        _mProduct.Clear();
        _mProductIndex.Clear();
    }
    void Start()
    {
        if (_OpenDetails != null)
        {
            // Only tiles with a details button react to clicks.
            UIEventListener.Get(_OpenDetails).onClick += _OpenProductInfo;
        }
    }
    private static Action ry;

    /// <summary>
    /// 设置产品数据
    /// </summary>
    public void SetProductInfo(GoodsCommonItemModel productModel, int index)
    {
        _InitInfo(productModel, index);
        // The placeholder set by _InitInfo stays if the download fails. A late callback for a tile
        // that has been reused for another product is dropped.
        productModel.GetThumbnail((image) =>
        {
            if (_productModel != productModel) return;
            if (image == null)
            {
                Debug.Log("未下载到产品！");
                return;
            }
            _SetImageSize(image);
        });
    }

    /// <summary>
    /// 设置产品数据 256
    /// </summary>
    public void SetProductInfo_256(GoodsCommonItemModel productModel, int index)
    {
        _InitInfo(productModel, index);
        productModel.GetThumbnail_256((image) =>
        {
            // Same reuse guard and placeholder behaviour as SetProductInfo, using the 256
            // thumbnail.
            if (_productModel != productModel) return;
            if (image == null)
            {
                Debug.Log("未下载到产品！");
                return;
            }
            _SetImageSize(image);
        });
    }

    /// <summary>
    /// 初始化信息
    /// </summary>
    private void _InitInfo(GoodsCommonItemModel productModel, int index)
    {
        _productModel = productModel;
        _Name.text = productModel.goods_name; //产品名
        _index = index;
        // Resetting to the placeholder at full box size with a free ratio keeps a reused tile from
        // showing the previous product while the download runs.
        _ProductImage.mainTexture = Manager.DefaultImage;// 图片 
        _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        _ProductImage.width = (int)_itemWidth;
        _ProductImage.height = (int)_itemHeight;
    }

    /// <summary>
    /// 设置图片
    /// </summary>
    private void _SetImageSize(Texture image)
    {
        _ProductImage.mainTexture = image;
        _ProductImage.MakePixelPerfect();

        _productAspect = _ProductImage.aspectRatio;
        // With a 1:1 box, landscape images fix the width at 142 and portrait images fix the height
        // at 142; a 300x150 image becomes 142x71.
        if (_productAspect >= _Aspect)
        {
            _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _ProductImage.width = (int)_itemWidth;
        }
        else
        {
            _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            _ProductImage.height = (int)_itemHeight;
        }
    }

    public void SelectEffct()
    {
        var count = _mProduct.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                // The group's previous tile loses its highlight: white name, hidden border.
                if (_mProduct[i]._Group == _Group)
                {
                    _mProduct[i]._Name.color = Color.white;
                    _mProduct[i]._Border.alpha = 0;
                    _mProduct.RemoveAt(i);
                    _mProductIndex.RemoveAt(i);
                    break;
                }
            }
        }

        _Name.color = Manager.SelectColor;
        _Border.alpha = 1;
        _mProduct.Add(this);
        _mProductIndex.Add(_index);
    }

    public void SelectEffct2()
    {
        var count = _mProduct.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_mProduct[i]._Group == _Group)
                {
                    _mProduct[i]._Border.alpha = 0;
                    _mProduct.RemoveAt(i);
                    _mProductIndex.RemoveAt(i);
                    break;
                }
            }
        }
        _Border.alpha = 1;
        _mProduct.Add(this);
        _mProductIndex.Add(_index);

        _current = this;
    }

    /// <summary>
    /// Clears this group's selection without selecting anything, so a later roll finds no entry for
    /// the group.
    /// </summary>
    public void RestSelectEffct2()
    {
        var count = _mProduct.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_mProduct[i]._Group == _Group)
                {
                    _mProduct[i]._Border.alpha = 0;
                    _mProduct.RemoveAt(i);
                    _mProductIndex.RemoveAt(i);
                    break;
                }
            }
        }
    }

    public void RollEffct(bool hasBorder = true)
    {
        var count = _mProduct.Count;

        for (int i = 0; i < count; i++)
        {
            if (_mProduct[i]._Group == _Group)
            {
                // Equal means the stored tile still shows the entry it was selected for, so it is
                // highlighted and the scan stops; otherwise it is un-highlighted and the scan
                // continues.
                if (_mProductIndex[i] == _mProduct[i]._index)
                {
                    _mProduct[i]._Name.color = Manager.BlueText;
                    if (hasBorder)
                    {
                        _mProduct[i]._Border.color = Manager.BlueText;
                    }
                    else
                    {
                        _mProduct[i]._Border.alpha = 1;
                    }
                    return;
                }
                else
                {
                    _mProduct[i]._Name.color = Manager.YellowText;
                    if (hasBorder)
                    {
                        _mProduct[i]._Border.color = Manager.YellowText;
                    }
                    else
                    {
                        _mProduct[i]._Border.alpha = 0;
                    }
                }
            }
        }
    }

    public void RollEffct1(bool hasBorder = true)
    {
        var count = _mProduct.Count;

        for (int i = 0; i < count; i++)
        {
            if (_mProduct[i]._Group == _Group)
            {
                if (_mProductIndex[i] == _mProduct[i]._index)
                {
                    // With hasBorder the border gets SelectColor in both branches; only the alpha
                    // path shows or hides it depending on the index match.
                    if (hasBorder)
                    {
                        _mProduct[i]._Border.color = Manager.SelectColor;
                    }
                    else
                    {
                        _mProduct[i]._Border.alpha = 1;
                    }
                    return;
                }
                else
                {
                    if (hasBorder)
                    {
                        _mProduct[i]._Border.color = Manager.SelectColor;
                    }
                    else
                    {
                        _mProduct[i]._Border.alpha = 0;
                    }
                }
            }
        }
    }

    private void _OpenProductInfo(GameObject g)
    {
        // Hides the interaction view while the details are shown and passes a callback that shows
        // it again; the aspect passed is the last fitted image ratio, or 1 before any image.
        var model = ViewManager.ShowView(ViewName.ProductDetails).GetComponent<ProductDetailsViewModel>();
        model.SetProductInfo(_productModel, _productAspect, () =>
        {
            ViewManager.ShowView(ViewName.InteractionView);
        });
        ViewManager.HideView(ViewName.InteractionView);
    }

    /// <summary>
    /// 设置产品数据 512
    /// </summary>
    public void SetProductInfo(GoodsCommonItemModel product)
    {
        _productModel = product;
        _Name.text = product.goods_name;
        // This overload sets no index and, unlike the thumbnail loaders, does not switch to the
        // placeholder before the download.
        product.GetImage_512((tex) =>
        {
            // A failed download shows the placeholder at the full box size.
            if (tex == null)
            {
                _ProductImage.mainTexture = Manager.DefaultImage;
                _ProductImage.width = (int)_itemWidth;
                _ProductImage.height = (int)_itemHeight;
                return;
            }
            _ProductImage.mainTexture = tex;
            _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            _ProductImage.MakePixelPerfect();
            _productAspect = _ProductImage.aspectRatio;
            // Fits the width first, then the height if the result is too tall. With 142x142:
            // 512x256 gives 142x71; 256x512 would be 142x284, so it becomes 71x142.
            _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _ProductImage.width = (int)_itemWidth;
            if (_ProductImage.height > _itemHeight)
            {
                _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                _ProductImage.height = (int)_itemHeight;
            }
        });
    }

}
