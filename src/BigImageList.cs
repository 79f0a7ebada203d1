/*
 * Shows a horizontally paged list of full-size pictures for either smart-home products or company
 * resources, using three pooled item views. A SetListData overload stores the chosen list,
 * installs the title callback and the item loader on the SingleListView, and then positions the
 * panel so the requested picture is centred. That picture and its left and right neighbours load
 * through asynchronous GetImage callbacks. Items sit at multiples of _panelWidth, so panel
 * position, clip offset and data index all come from that width. SetTexSize and _GetImageSize fit
 * pictures into the _panelWidth by _panelHeight area.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.sytelor;

public class BigImageList : MonoBehaviour
{
    [SerializeField] UICenterOnChild _centerOnChild;
    [SerializeField] UILabel _pictureName;
    [SerializeField] SingleListView _bigPictureView;
    [SerializeField] UIPanel _bigPicturePanel;
    [SerializeField] float _panelWidth = 1920;
    [SerializeField] float _panelHeight = 984;

    BackTransDel _backToMinList;
    Dictionary<GameObject, LargeImageInfo> _largeImageList = new Dictionary<GameObject, LargeImageInfo>();
    List<SmartHomeProductItemModel> _smartProductList = new List<SmartHomeProductItemModel>();
    List<CompanyResourceItemModel> _companyResourceList = new List<CompanyResourceItemModel>();

    /// <summary>
    /// Cached width-to-height ratio of the panel area; zero means it has not been computed yet.
    /// </summary>
    private float _radio = 0;
    private System.Action<int> _setPictureTitleName;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the live instance only while that
    /// instance exists.
    /// </summary>
    public static BigImageList Instance;

    public UIPanel BigPictureListPanel { get { return _bigPicturePanel; } }
    /// <summary>
    /// Computed on first read, e.g. 1920 / 984 ≈ 1.95 with the default sizes, and not recomputed
    /// afterwards while the cache is non-zero.
    /// </summary>
    private float _Radio
    {
        get
        {
            if(_radio == 0)
            {
                _radio = _panelWidth / _panelHeight;
            }
            return _radio;
        }
    }
    void Awake()
    {
        Instance = this;
    }
    void OnDestroy()
    {
        Instance = null;
    }
    void Start()
    {
        // When a swipe centres an item, its LargeImageInfo index is passed to whichever title
        // callback the last SetListData installed.
        _centerOnChild.onCenter = centerObj =>
        {
            if (_setPictureTitleName != null)
            {
                _setPictureTitleName(centerObj.GetComponent<LargeImageInfo>().MyIndex);
            }
        };
    }
    void OnDisable()
    {
        _pictureName.text = string.Empty;
    }

    /// <summary>
    /// Pool slot (0 to 2) of the item that holds the requested picture, taken from index % 3.
    /// </summary>
    int _currtntIndex;
    /// <summary>
    /// 设置智能家居产品图片列表
    /// </summary>
    /// <param name="smartProductList"></param>
    /// <param name="index"></param>
    /// <param name="backLastView"></param>
    /// <param name="callBack"></param>
    public void SetListData(List<SmartHomeProductItemModel> smartProductList, int index, BackTransDel backLastView, System.Action callBack)
    {
        _smartProductList = smartProductList;
        if (_bigPictureView == null)
        {
            Debug.Log("_bigPictureView NUll");
        }
        // Only the upper bound is checked, because the index comes from LargeImageInfo.MyIndex of
        // a centred item.
        _setPictureTitleName = (i) =>
        {
            if (i >= _smartProductList.Count)
                return;
            _pictureName.text = _smartProductList[i].name;
        };
        // _BigImageList is the per-item loader and reads _smartProductList, so the list has to be
        // stored before this call.
        _bigPictureView.SetItemInfo(smartProductList.Count, _BigImageList, _ClickBigPicture, _AddLargeImageInfoComponent, true);
        _backToMinList = backLastView;
        _centerOnChild.Recenter();
        // The title is set at once from the requested index, so index must lie within the list or
        // the indexer throws.
        _pictureName.text = smartProductList[index].name;
        SetPanelPos_SmartHome(index, callBack);
    }

    /// <summary>
    /// 设置公司资源数据
    /// </summary>
    /// <param name="companyResource"></param>
    /// <param name="index"></param>
    /// <param name="backLastView"></param>
    public void SetListData(ref List<CompanyResourceItemModel> companyResource, int index, BackTransDel backLastView, System.Action callBack = null, UITexture uiTex = null)
    {
        _companyResourceList = null;
        _companyResourceList = new List<CompanyResourceItemModel>();
        // The list is held by reference, so later changes made by the caller show up in titles and
        // loaded items.
        _companyResourceList = companyResource;
        if (_bigPictureView == null)
        {
            Debug.Log("大图列表Item数据出错了！");
            return;
        }
        _setPictureTitleName = (i) =>
        {
            if (i >= _companyResourceList.Count)
                return;
            _pictureName.text = _companyResourceList[i].name;
        };
        // _BigImageList1 is the company-resource counterpart of the smart-home loader.
        _bigPictureView.SetItemInfo(companyResource.Count, _BigImageList1, _ClickBigPicture, _AddLargeImageInfoComponent, true);
        _backToMinList = backLastView;
        _centerOnChild.Recenter();
        _pictureName.text = companyResource[index].name;
        // uiTex is the thumbnail whose texture and size are shown while the full picture loads; it
        // is read without a null check.
        SetPanelPos_CompanyResourcr(index, uiTex, callBack);
    }

    /// <summary>
    /// 点击大图
    /// </summary>
    /// <param name="g"></param>
    void _ClickBigPicture(GameObject g)
    {
        Transform tran = null;
        if (_backToMinList != null)
        {
            // The delegate maps the clicked picture's index to a transform, which is passed to
            // ReduceImage together with the clicked texture.
            tran = _backToMinList(g.GetComponent<LargeImageInfo>().MyIndex);
        }
        var imageZoom = ViewManager.ShowView(ViewName.PictureZoomView);
        PictureZoomView pictureZoom = imageZoom.GetComponent<PictureZoomView>();
        pictureZoom.ReduceImage(g.GetComponent<UITexture>(), g.transform, tran, 420, 256);
        // The big image view is hidden once the zoom view has been given the picture.
        ViewManager.HideView(ViewName.BigImageView);
    }

    /// <summary>
    /// Left is index - 1, or 2 for the first picture (0 when there are at most two pictures). Right
    /// is index + 1, else index - 2 when that is above zero, else 0. With five pictures, index 4
    /// gives left 3 and right 2, and index 0 gives left 2 and right 1.
    /// </summary>
    void SetPanelPos_SmartHome(int index, System.Action callBack)
    {
        int leftIndex = 2;
        if (index == 0)
        {
            leftIndex = 2;
            if (leftIndex >= _smartProductList.Count)//如果leftIndex>=count,说明只有两个图片，即左右都仅有一张图片 
            {
                leftIndex = 0;
            }

        }
        else
        {
            leftIndex = index - 1;

        }

        int rightIndex = 0;
        if (index + 1 < _smartProductList.Count)
        {
            rightIndex = index + 1;
        }
        else if (index - 2 > 0)
        {
            rightIndex = index - 2;
        }
        else
        {
            rightIndex = 0;
        }

        SetPanelPos(index, _smartProductList.Count, _smartProductList[index].name, leftIndex, _smartProductList[index].GetImage, _smartProductList[leftIndex].GetImage, _smartProductList[rightIndex].GetImage, callBack);
    }

    void SetPanelPos_CompanyResourcr(int index, UITexture uiTex, System.Action callBack)
    {
        CompanyResourceSetPanelPos(index, _companyResourceList.Count, _companyResourceList[index].name, uiTex, callBack);
    }

    /// <summary>
    /// 设置面板位置信息
    /// </summary>
    /// <param name="index"></param>
    void CompanyResourceSetPanelPos(int index, int count, string name, UITexture uiTex, System.Action callBack)
    {
        // Three pooled items cycle through the data, so e.g. index 4 uses ItemList[1].
        _currtntIndex = index % 3;
        Transform t = _bigPictureView.ItemList[_currtntIndex];
        UITexture tex = t.GetComponent<UITexture>();
        ItemLink item = t.GetComponent<ItemLink>();
        item.Trans.gameObject.SetActive(true);
        tex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        // The thumbnail is shown first at 1.5 times the thumbnail widget's size, e.g. 200 x 150
        // becomes 300 x 225, until GetImage delivers the full picture.
        Texture thumbnail = uiTex.mainTexture;
        tex.mainTexture = thumbnail;
        // Textures 10 pixels wide or narrower are not sized from their pixels; the widget gets a
        // square aspect instead.
        if (thumbnail.width > 10)
            tex.MakePixelPerfect();
        else
            tex.aspectRatio = 1;
        tex.width = (int)(uiTex.width * 1.5f);
        tex.height = (int)(uiTex.height * 1.5f);

        // Runs when the full picture arrives, which may be after this method returns. A null
        // result falls back to Manager.DefaultImage sized by SetTexSize. Otherwise the widget
        // grows from the thumbnail width to the fitted width through _SpreadPicture and
        // FixedUpdate.
        _companyResourceList[index].GetImage((image) =>
        {
            if (image == null)
            {
                image = Manager.DefaultImage;
                SetTexSize(image, tex);
            }
            else
            {
                tex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                int texWidth = _GetImageSize(tex.aspectRatio, image);

                _SpreadPicture(tex, tex.width, texWidth);
            }
            tex.mainTexture = image;

          
            // The item sits at panelWidth * index and the panel moves by the opposite amount with
            // a matching clip offset, which brings the item into view; e.g. index 2 puts the item
            // at 3840 and the panel at -3840.
            t.transform.localPosition = new Vector3(_panelWidth * index, 0, 0);
            t.GetComponent<LargeImageInfo>().SetLargeImageInfo(image, name, index);

            _bigPicturePanel.transform.localPosition = new Vector3(-_panelWidth * index, 0, 0);
            _bigPicturePanel.clipOffset = new Vector2(_panelWidth * index, 0);
            // Retargeting an existing SpringPanel stops it from pulling the panel back to its old
            // position.
            SpringPanel springpanel = _bigPicturePanel.GetComponent<SpringPanel>();
            if (springpanel != null)
            {
                springpanel.target = new Vector3(-_panelWidth * index, 0, 0);
            }
            if (callBack != null)
                callBack();
        });

        // Right neighbour: the next picture if there is one. With fewer than three pictures it is
        // hidden. Otherwise the last picture shows index - 2 on its right, e.g. five pictures at
        // index 4 show picture 2.
        if (index + 1 < count)
        {
            item.RightTrans.gameObject.SetActive(true);
            _companyResourceList[index + 1].GetImage((image) =>
            {
                if (image == null)
                {
                    image = Manager.DefaultImage;
                }
                item.RightItem(index + 1, image, SetTexSize, (int)_panelWidth);
            });
        }
        else if (count < 3)
        {
            item.RightTrans.gameObject.SetActive(false);
        }
        else
        {
            if (index - 2 < 0)
                return;
            item.RightTrans.gameObject.SetActive(true);
            _companyResourceList[index - 2].GetImage((image) =>
            {
                if (image == null)
                {
                    image = Manager.DefaultImage;
                }
                item.RightItem(index - 2, image, SetTexSize, (int)_panelWidth);
            });
        }

        // Left neighbour: index - 1, or picture 2 for the first picture. With at most two pictures
        // the first has no left neighbour, so it is hidden and the method ends here.
        int leftIndex = 2;
        if (index == 0)
        {
            leftIndex = 2;
            if (leftIndex >= count)//如果leftIndex>=count,说明只有两个图片，即左右都仅有一张图片 
            {
                if (count < 3) item.LeftTrans.gameObject.SetActive(false);
                return;
            }
        }
        else
        {
            leftIndex = index - 1;
        }
        item.LeftTrans.gameObject.SetActive(true);
        _companyResourceList[leftIndex].GetImage((image) =>
        {
            if (image == null)
            {
                image = Manager.DefaultImage;
            }
            item.LeftItem(leftIndex, image, SetTexSize, (int)_panelWidth);
        });
    }

    /// <summary>
    /// Smart-home counterpart of CompanyResourceSetPanelPos that takes its three loaders from the
    /// caller. The centre picture is sized at once by SetTexSize, with no widening animation and no
    /// default-image fallback.
    /// </summary>
    void SetPanelPos(int index, int count, string name, int leftIndex, Action<Action<Texture2D>> centertImage, Action<Action<Texture2D>> leftImage, Action<Action<Texture2D>> rightImage, System.Action callBack)
    {
        _currtntIndex = index % 3;
        Transform t = _bigPictureView.ItemList[_currtntIndex];
        UITexture tex = t.GetComponent<UITexture>();
        ItemLink item = t.GetComponent<ItemLink>();
        item.Trans.gameObject.SetActive(true);

        centertImage((image) =>
        {
            tex.mainTexture = image;
            t.transform.localPosition = new Vector3(_panelWidth * index, 0, 0);
            SetTexSize(image, tex);

            t.GetComponent<LargeImageInfo>().SetLargeImageInfo(image, name, index);

            _bigPicturePanel.transform.localPosition = new Vector3(-_panelWidth * index, 0, 0);
            _bigPicturePanel.clipOffset = new Vector2(_panelWidth * index, 0);
            SpringPanel springpanel = _bigPicturePanel.GetComponent<SpringPanel>();
            if (springpanel != null)
            {
                springpanel.target = new Vector3(-_panelWidth * index, 0, 0);
            }
            if (callBack != null)
                callBack();
        });

        if (index + 1 < count)
        {
            item.RightTrans.gameObject.SetActive(true);
            // rightImage was bound to the right index chosen in SetPanelPos_SmartHome, while the
            // position index passed here is index + 1 or index - 2.
            rightImage((image) =>
            {
                item.RightItem(index + 1, image, SetTexSize, (int)_panelWidth);
            });
        }
        else if (count < 3)
        {
            item.RightTrans.gameObject.SetActive(false);
        }
        else if (index - 2 > 0)
        {
            item.RightTrans.gameObject.SetActive(true);
            rightImage((image) =>
            {
                item.RightItem(index - 2, image, SetTexSize, (int)_panelWidth);
            });
        }

        // SetPanelPos_SmartHome never produces a leftIndex outside the list, so this return is not
        // reached from that caller.
        if (leftIndex >= count)
            return;
        ItemLink left = t.GetComponent<ItemLink>();
        leftImage((image) =>
        {
            left.LeftItem(leftIndex, image, SetTexSize, (int)_panelWidth);
        });
    }

    /// <summary>
    /// 记录大图的信息组件
    /// </summary>
    /// <param name="g"></param>
    void _AddLargeImageInfoComponent(GameObject g)
    {
        // Caches each item's LargeImageInfo once. The loaders index this dictionary directly, so
        // an item must be registered before its image loads.
        if (!_largeImageList.ContainsKey(g))
            _largeImageList.Add(g, g.GetComponent<LargeImageInfo>());
    }

    /// <summary>
    /// 大图加载图片（索引在此对应的是_smartProductList列表的索引，而不是列表的最大值）
    /// </summary>
    /// <param name="t"></param>
    /// <param name="i"></param>
    void _BigImageList(Transform t, int i)
    {
        // The data index comes from the item's x position, e.g. 5760 / 1920 = 3, so items have to
        // be placed at multiples of _panelWidth.
        int index = (int)(t.localPosition.x / _panelWidth);
        _smartProductList[index].GetImage((image) =>
        {
            if (image == null)
            {
                image = Manager.DefaultImage;
            }

            _largeImageList[t.gameObject].SetLargeImageInfo(image, _smartProductList[index].name, index);
            SetTexSize(image, _largeImageList[t.gameObject].UITex);
        });
    }

    /// <summary>
    /// Same as _BigImageList, but reads _companyResourceList.
    /// </summary>
    private void _BigImageList1(Transform t, int i)
    {
        int index = (int)(t.localPosition.x / _panelWidth);
        _companyResourceList[index].GetImage((image) =>
        {
            if (image == null)
            {
                image = Manager.DefaultImage;
            }

            _largeImageList[t.gameObject].SetLargeImageInfo(image, _companyResourceList[index].name, index);
            SetTexSize(image, _largeImageList[t.gameObject].UITex);
        });
    }

    /// <summary>
    /// 设置纹理尺寸
    /// </summary>
    /// <param name="tex2D"></param>
    /// <param name="uiTex"></param>
    void SetTexSize(Texture2D tex2D, UITexture uiTex)
    {
        // Fits a texture into the panel area, keeping its aspect ratio and never enlarging it. A
        // null texture leaves the widget unchanged; a texture narrower than 10 pixels is treated
        // as a square panelHeight by panelHeight image.
        if (tex2D == null)
            return;
        uiTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        int texWidth = (int)_panelWidth;

        int nowTexWidth;
        float nowTexHeight;
        if (tex2D.width < 10)
        {
            nowTexWidth = (int)_panelHeight;
            nowTexHeight = _panelHeight;
        }
        else
        {
            nowTexWidth = tex2D.width;
            nowTexHeight = tex2D.height;
        }
        float nowTexRadio = nowTexWidth / nowTexHeight;
        // Pictures wider in proportion than the panel are limited by width, others by height. For
        // example 3000 x 1000 (ratio 3) becomes 1920 x 640, 1000 x 2000 becomes 492 x 984, and 400
        // x 200 stays 400 x 200.
        if (nowTexRadio >= _Radio)
        {
            if (nowTexWidth >= _panelWidth)
            {
                texWidth = (int)_panelWidth;
            }
            else
            {
                texWidth = nowTexWidth;
            }
        }
        else
        {
            if (nowTexHeight >= _panelHeight)
            {
                texWidth = (int)(_panelHeight * nowTexRadio);
            }
            else
            {
                texWidth = (int)(nowTexHeight * nowTexRadio);
            }
        }

        uiTex.width = texWidth;
        uiTex.height = (int)(texWidth / nowTexRadio);
        // Switching back to BasedOnWidth makes later width changes keep this height ratio.
        uiTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
    }

    /// <summary>
    /// 获取图片的大小
    /// </summary>
    /// <param name="aspect"></param>
    /// <param name="tex2D"></param>
    /// <returns></returns>
    int _GetImageSize(float aspect, Texture tex2D)
    {
        // Same fitting as SetTexSize, but the aspect comes from the widget instead of the texture
        // and only the width is returned; the starting 1920 is replaced in every branch. Example:
        // aspect 1.5 with a 1200 x 800 texture is below the panel ratio and 800 ≤ 984, so the
        // result is 800 * 1.5 = 1200.
        int texWidth = 1920;
        if (aspect > _Radio)
        {
            if (tex2D.width > _panelWidth)
            {
                texWidth = (int)_panelWidth;
            }
            else
            {
                texWidth = tex2D.width;
            }
        }
        else
        {
            if (tex2D.height > _panelHeight)
            {
                texWidth = (int)(_panelHeight * aspect);
            }
            else
            {
                texWidth = (int)(tex2D.height * aspect);
            }
        }

        return texWidth;
    }

    /// <summary>
    /// Other code must set this to true for the widening in FixedUpdate to run; it is cleared once
    /// the target width is reached.
    /// </summary>
    public bool IsSpread;
    private bool _loadedEnd;
    private UITexture _uiTex;
    private int _minTex2DWidth;//最小宽度
    private int _maxTex2DWidth;//最大宽度
    /// <summary>
    /// Records the widget and its start and target widths and arms FixedUpdate. Only one widget can
    /// be animated at a time because these fields are shared.
    /// </summary>
    private void _SpreadPicture(UITexture uiTex, int min, int max)
    {
        _uiTex = uiTex;
        _minTex2DWidth = min;
        _maxTex2DWidth = max;
        _loadedEnd = true;
    }

    void FixedUpdate()
    {
        if (!IsSpread || !_loadedEnd)
            return;
        // Width grows by 40 per fixed step and can pass the target by up to 39 before the next
        // step sets it exactly, e.g. 300 to 1200 reaches 1220 and then snaps to 1200. A start
        // already at or above the target snaps at once.
        if (_minTex2DWidth < _maxTex2DWidth)
        {
            _minTex2DWidth += 40;
            _uiTex.width = _minTex2DWidth;
        }
        else
        {
            _uiTex.width = _maxTex2DWidth;
            IsSpread = false;
            _loadedEnd = false;
        }
    }
}
