/*
 * Fills a product detail page from the model given to SetProductInfo. The labels are set at once;
 * the type, the 512 image, the favorite state, the case thumbnails and the recommended seams fill
 * in as their callbacks return. Buttons run the caller's back action and delete the view, toggle
 * the favorite on the server, open the scene view, open the shop link, or open the full-screen
 * viewer. Tapping one of up to five case thumbnails opens a paged large-image panel scrolled to
 * that case. OnDisable resets the image, the scroll position and the model, so a reused view
 * starts clean.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;
using System;

public class ProductDetailsViewModel : MonoBehaviour
{
    [SerializeField]
    private UITexture _productImage;
    [SerializeField]
    private UILabel _productName;
    [SerializeField]
    private UILabel _productSeries;
    [SerializeField]
    private UILabel _productSize;
    [SerializeField]
    private UILabel _productUse;
    [SerializeField]
    private UILabel _productPrice;
    [SerializeField]
    private GameObject _favorite;
    [SerializeField]
    private GameObject _gotoPaveView;
    [SerializeField]
    private GameObject _intoShop;
    [SerializeField]
    private GameObject _mBack;

    [SerializeField]
    private RecommendSeam _seam;

    private FullScreenBigImageView _fullScreenImage;
    
    private GoodsCommonItemModel _productModel;

    /// <summary>
    /// Set by SetProductInfo and run by the back button before the view is deleted.
    /// </summary>
    private System.Action BackEvent;

    private UISprite _mFavoriteIcon;
    /// <summary>
    /// This property and the three below look a component up on first use and cache it; Unity's
    /// null check on a destroyed component makes them look it up again.
    /// </summary>
    private UISprite _FavoriteIcon
    {
        get
        {
            if (_mFavoriteIcon == null)
            {
                _mFavoriteIcon = _favorite.GetComponent<UISprite>();
            }
            return _mFavoriteIcon;
        }
    }

    private UILabel _mFavoriteLabel;
    private UILabel _FavoriteLabel
    {
        get
        {
            if (_mFavoriteLabel == null)
            {
                _mFavoriteLabel = _favorite.GetComponentInChildren<UILabel>();
            }
            return _mFavoriteLabel;
        }
    }

    private SpringPanel _mSpringPanel;
    private SpringPanel _SpringPanel
    {
        get
        {
            if (_mSpringPanel == null)
            {
                // The SpringPanel and the UIPanel both sit on the product image's parent, the
                // panel that scrolls the image.
                _mSpringPanel = _productImage.transform.parent.GetComponent<SpringPanel>();
            }
            return _mSpringPanel;
        }
    }

    private UIPanel _mPanel;
    private UIPanel _Panel
    {
        get
        {
            if (_mPanel == null)
            {
                _mPanel = _productImage.transform.parent.GetComponent<UIPanel>();
            }
            return _mPanel;
        }
    }

    public static ProductDetailsViewModel Instance;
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
        UIEventListener.Get(_mBack).onClick += g =>
        {
            BackEvent();
            ViewManager.DeleView(ViewName.ProductDetails);
        };

        UIEventListener.Get(_favorite).onClick += _OnFavorit;
        UIEventListener.Get(_gotoPaveView).onClick += _GotoSceneListView;
        UIEventListener.Get(_intoShop).onClick += _IntoOnLineShop;
        UIEventListener.Get(_productImage.gameObject).onClick += g => { _OpenBigImage(_productImage.mainTexture); };
    }

    private void OnDisable()
    {
        // Only when the parent has a SpringPanel are the clip offset and position set back to
        // zero, so the next product starts unscrolled.
        if (_SpringPanel != null)
        {
            _Panel.clipOffset = Vector2.zero;
            _Panel.transform.localPosition = Vector3.zero;
        }
        // Clearing the model and the fallback texture keeps the next product from reusing this
        // one's data.
        _productModel = null;
        _productImage.mainTexture = Manager.DefaultImage;
        _texture = null;
    }

    public void SetProductInfo(GoodsCommonItemModel productModel, float aspect, System.Action backEvent)
    {
        // A null model is ignored, and the page keeps whatever it showed before.
        if (productModel == null) return;
        _productModel = productModel;
        BackEvent = backEvent;
        _productName.text = productModel.goods_name;
        _productSeries.text = _productModel.GetCategoryName();
        _productSize.text = productModel.goods_size;
        _productPrice.text = productModel.goods_price;
        productModel.GetProductType(delegate(string type)
        {
            if (type == null) 
            {
                Debug.Log("GetProductType 没有数据！");
                return;
            }
            _productUse.text = type;
        });

        // Shows the default image at 400×400 until the 512 image arrives.
        _productImage.mainTexture = Manager.DefaultImage;
        _productImage.width = 400;
        _productImage.height = 400;
        _productImage.mainTexture = Manager.DefaultImage;
        productModel.GetImage_512(image =>
        {
            if (image == null)
            {
                Debug.Log("没有产品大图！");
                return;
            }
            _productImage.keepAspectRatio = UIWidget.AspectRatioSource.Free;

            // The size comes from the caller's aspect, not from the image. Wide case: aspect 1.5,
            // wide screen, image 1024 wide gives width 772 and height (int)(772/1.5) = 514. Tall
            // case: aspect 0.75, narrow screen, image 512 high gives width (int)(512*0.75) = 384
            // and height 512.
            int width = 600;
            int maxWidth = 772;
            if (!ResolutionUtility.IsWideScreen)
            {
                maxWidth = 600;
            }
            // An aspect above 1 caps the width; otherwise the image height is capped at maxWidth
            // and turned into a width through the aspect.
            if (aspect > 1)
            {
                if (image.width > maxWidth)
                {
                    width = maxWidth;
                }
                else
                {
                    width = image.width;
                }
            }
            else
            {
                if (image.height > maxWidth)
                {
                    width = (int)(maxWidth * aspect);
                }
                else
                {
                    width = (int)(image.height * aspect);
                }
            }

            _productImage.mainTexture = image;
            _productImage.width = width;
            _productImage.height = (int)(width / aspect);
        });

        productModel.IsInFavorite(isFavorite =>
        {
            // Remembers the server's answer, so _OnFavorit knows whether to add or delete.
            _isAdd = isFavorite;
            if (isFavorite)
            {
                _Favorite("Icon_FullStart", "已收藏");
            }
            else
            {
                _Favorite("Icon_Start", "收藏");
            }
        });

        _InstEffectImage(productModel);
        _seam.InfoSet(productModel);


    }

    private bool _isAdd = false;
    private void _OnFavorit(GameObject g)
    {
        // The local state flips with the icon, only when the server call reports success, so a
        // failed call leaves both as they were.
        if (!_isAdd)
        {
            ModelInfo.OnAddGoodsFavorite(_productModel.goods_commonid, keyVlue =>
            {
                if (keyVlue.Key)
                {
                    _isAdd = true;
                    _Favorite("Icon_FullStart", "已收藏");
                }
            });
        }
        else
        {
            ModelInfo.OnDelGoodsFavorite(_productModel.goods_commonid, keyValue =>
            {
                if (keyValue.Key)
                {
                    _isAdd = false;
                    _Favorite("Icon_Start", "收藏");
                }
            });
        }
    }

    /// <summary>
    /// Sets the icon and the label together, so the two always change as one.
    /// </summary>
    private void _Favorite(string spriteName, string text)
    {
        _FavoriteIcon.spriteName = spriteName;
        _FavoriteLabel.text = text;
    }

    private void _GotoSceneListView(GameObject g)
    {
        // The details view is hidden rather than deleted, unlike the back button.
        ViewManager.HideView(ViewName.ProductDetails);
        ViewManager.ShowView(ViewName.SceneView, Vector3.zero);
    }


    private void _IntoOnLineShop(GameObject g)
    {
        // Opens the model's goods_url as given.
        Application.OpenURL(_productModel.goods_url);
    }

    public void LoadOriginalImage1(System.Action<Texture2D> callback)
    {
        // Asks for the original image, not the 512 version shown on the page.
        _productModel.GetOriginalImage(image =>
        {
            // No image or an 8-pixel-wide one is taken as a placeholder; the already shown texture
            // is reused instead.
            if (image == null || image.width == 8)
            {
                callback((Texture2D)_texture);
            }
            else if (image != null)
                callback(image);
        });
    }

    /// <summary>
    /// Texture shown when the viewer opened; LoadOriginalImage1 falls back to it.
    /// </summary>
    private Texture _texture;
    private void _OpenBigImage(Texture tex2D)
    {
        Transform view = ViewManager.ShowView(ViewName.FullScreenBigImageView, Vector3.zero);
        _texture = tex2D;
        if (_fullScreenImage == null)
        {
            _fullScreenImage = view.GetComponent<FullScreenBigImageView>();
        }
        // The viewer gets the page's image widget itself, and LoadOriginalImage1 to fetch the
        // larger image.
        _fullScreenImage.SetMainTexture(_productImage, LoadOriginalImage1);
    }

    #region 效果图
    [SerializeField]
    private Transform _effectImageParent;

    [SerializeField]
    private GameObject _bigEffectImageParent;
    [SerializeField]
    private UIPanel _bigEffectImagePanel;
    [SerializeField]
    private UITexture[] _bigEffectImageList;
    /// <summary>
    /// Case image keys taken from the model; index i here matches thumbnail i and page i.
    /// </summary>
    private List<string> effectImageData = new List<string>();
    /// <summary>
    /// Case count, used by _InitBigEffectImage to decide how many of the five pages to show.
    /// </summary>
    private int _listLenght;
    /// <summary>
    /// 填充效果图
    /// </summary>
    private void _InstEffectImage(GoodsCommonItemModel productModel)
    {
        // Takes the model's list itself, not a copy.
        effectImageData = productModel.case_list;
        if(effectImageData == null || effectImageData.Count < 1)
        {
            _effectImageParent.gameObject.SetActive(false);
            return;
        }
        int listCount = effectImageData.Count;
        _listLenght = listCount;

        if (listCount < 1)
        {
            _effectImageParent.gameObject.SetActive(false);
        }
        else
        {
            _effectImageParent.gameObject.SetActive(true);
        }
        // The thumbnail parent must have at least five children; cases past the fifth get no
        // thumbnail.
        for (int i = 0; i < 5; i++)
        {
            if (i < listCount)
            {
                _effectImageParent.GetChild(i).gameObject.SetActive(true);
                ProductEffectImage effectImage = _effectImageParent.GetChild(i).GetComponent<ProductEffectImage>();
                effectImage.InitEffectImage(productModel, i);
                // Replaces the click handler on every call, so a reused view keeps one handler per
                // thumbnail.
                UIEventListener.Get(_effectImageParent.GetChild(i).gameObject).onClick = g =>
                {
                    effectImage.Select();
                    // The stored index equals i, so the large panel opens on the tapped case.
                    _InitBigEffectImage(effectImage._Index);
                };
            }
            else
            {
                _effectImageParent.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows one page per case (at most five), starts loading each page's image and scrolls the
    /// panel to the chosen page.
    /// </summary>
    private void _InitBigEffectImage(int index)
    {
        _bigEffectImageParent.SetActive(true);
        for (int i = 0; i < 5; i++)
        {
            // True when i is at or beyond the case count, so that page is hidden.
            if ( i > _listLenght -1)
            {
                _bigEffectImageList[i].gameObject.SetActive(false);
            }
            else
            {
                _bigEffectImageList[i].gameObject.SetActive(true);
                // Tapping any page clears all five textures and hides the panel, so the next
                // opening loads them again.
                UIEventListener.Get(_bigEffectImageList[i].gameObject).onClick = g =>
                {

                    for (int j = 0; j < 5; j++)
                    {
                        _bigEffectImageList[j].mainTexture = null;
                    }
                    _bigEffectImageParent.gameObject.SetActive(false);
                };
                int caseIndex = i;
                _productModel.GetCaseImage(effectImageData[i], image =>
                {
                    // Each texture goes to the slot of its own case, whatever order loads finish in.
                    _bigEffectImageList[caseIndex].mainTexture = image;
                    _bigEffectImageList[caseIndex].MakePixelPerfect();
                    // A picture proportionally wider than the clip is capped to the clip width,
                    // otherwise to the clip height; smaller pictures stay pixel-perfect. Clip
                    // 800×600, picture 1600×900 becomes 800×450; picture 600×900 becomes 400×600.
                    if (_bigEffectImageList[caseIndex].aspectRatio > _bigEffectImagePanel.baseClipRegion.z / _bigEffectImagePanel.baseClipRegion.w)
                    {
                        if (_bigEffectImageList[caseIndex].width > _bigEffectImagePanel.baseClipRegion.z)
                        {
                            _bigEffectImageList[caseIndex].keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                            _bigEffectImageList[caseIndex].width = (int)_bigEffectImagePanel.baseClipRegion.z;
                        }
                    }
                    else if (_bigEffectImageList[caseIndex].height > _bigEffectImagePanel.baseClipRegion.w)
                    {
                        _bigEffectImageList[caseIndex].keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                        _bigEffectImageList[caseIndex].height = (int)_bigEffectImagePanel.baseClipRegion.w;
                    }

                });
                // Pages are one clip width apart: index 2 with an 800-wide clip moves the panel to
                // x = -1600 with clipOffset 1600, which shows the third page. The value is the
                // same on every pass of the loop.
                float offset = index * _bigEffectImagePanel.baseClipRegion.z;
                _bigEffectImagePanel.transform.localPosition = new Vector3(-offset, 0, 0);
                _bigEffectImagePanel.clipOffset = new Vector2(offset, 0);
                // The spring target is set to the same point and the spring disabled, so the panel
                // does not glide back to an older target.
                SpringPanel panel = _bigEffectImagePanel.GetComponent<SpringPanel>();
                if (panel != null)
                {
                    panel.target = new Vector3(-offset, 0, 0);
                    panel.enabled = false;
                }
            }
        }
    }
    #endregion
}
