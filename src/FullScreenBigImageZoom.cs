/*
 * Shows a small UITexture full screen: InitBigImage copies its texture and size, flies the image
 * from the small picture's position to the centre while FixedUpdate widens it to fit _PanelRegion,
 * and the tween's finish then asks the caller for a larger texture and zooms toward it. Each frame
 * a pinch changes the width within MinWidth and MaxWidth, and MoveAxle keeps the scroll panel from
 * showing past the texture's edges. A click reverses the flight and shrinks back to the small
 * width; when that reverse tween ends, _CloseBigImage hides the view.
 */
using System;
using UnityEngine;
using com.sytelor;

public class FullScreenBigImageZoom : MonoBehaviour
{
    /// <summary>
    /// Pixels of width added per unit of pinch scale, e.g. scale 0.5 gives 30 with the default 60.
    /// </summary>
    [SerializeField]
    private float _Constant = 60;
    [SerializeField]
    private UIScrollView _ScrollView;
    private UIPanel _Panel;
    [SerializeField]
    private UITexture _MainTex;
    /// <summary>
    /// Width (x) and height (y) of the clip region that Start applies to the panel; every fit
    /// calculation uses it.
    /// </summary>
    [SerializeField]
    private Vector2 _PanelRegion;
    private static int _MinWidth;
    private static int _MaxWidth = 2000;
    public System.Action _openFinishDel;
    public System.Action _closeStartDel;
    private int _StartWidth = 800;
    public Action<UITexture, int> _ColoseEven2;

    public static int MinWidth
    {
        get { return _MinWidth;}
        // Sets the maximum to ten times the new minimum, e.g. 1620 gives 16200.
        set 
        {
            if (_MinWidth < 100)
            {
                _MinWidth = 100;
            }
            _MinWidth = value;
            _MaxWidth = _MinWidth*10;
        }
    }


    private SpringPanel _SpringPanel;
    private Transform _trans;
    private TweenPosition _imageTweenPos;
    private bool _isStart = false;
    private bool _isClose = false;

    private int _originalImageWidth = 800;
    private int _imageWidth = 1920;

    private int _zoomValue = 10;

    private Texture _assetImage;

    private bool _isStartSpread = false;
    private int _initImageWidth = 800;
    private int _initImageHeig = 800;

    private int _shrinkSize;
    private int _shrinkValue;

    private System.Action<bool> _closeImageAction;
    private System.Action _actionStartLoadBigImage;
    private System.Action<System.Action<Texture2D>> _loadBigImage;
    private System.Action<string> _loadSuccess;
    private System.Action _loadFail;
    private bool _isStartZoomIn = false;
    /// <summary>
    /// True means idle: StartCloseImage clears it and _Shrink sets it again once the original width
    /// is reached.
    /// </summary>
    private bool _isStartShrik = true;
    int _maxWidthZoomIn = 1920;


    void OnEnable()
    {
        // Runs its setup only on the first enable; Unity calls OnEnable before Start, so
        // _imageTweenPos is ready when Start subscribes to it.
        if (_isStart)
        { return; }
        _MinWidth = 0;
        _MaxWidth = 2000;
        _trans = transform;
        _imageTweenPos = _trans.GetComponent<TweenPosition>();
        _isStart = true;

    }

    void Start()
    {
        _MainTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        _Panel = _ScrollView.panel;
        _Panel.baseClipRegion = new Vector4(0, 0, _PanelRegion.x, _PanelRegion.y);
        _SpringPanel = _ScrollView.GetComponent<SpringPanel>();
        // Both handlers run on every finish of the tween, forward or reverse; _isClose and the
        // one-shot load action decide which does anything.
        EventDelegate.Add(_imageTweenPos.onFinished, _CloseBigImage);
        EventDelegate.Add(_imageTweenPos.onFinished, _StartLoadBigImage);
    }

    void OnDisable()
    {
        _MainTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
    }

    void Update()
    {
        ZoomImage();
    }
    void FixedUpdate()
    {
        // Width animations run in FixedUpdate, so their speed is per physics step; pinch zoom runs
        // per frame in Update.
        _ZoomInImage();
        _Spread();
        _Shrink();
    }

    void OnClick()
    {
        StartCloseImage();
    }
 

    private void _CloseBigImage()
    {
        // _isClose is only set by StartCloseImage, so finishing the opening flight leaves the view
        // shown; the panel is put back at the origin for the next image.
        if (_isClose)
        {
            ViewManager.HideView(ViewName.FullScreenBigImageView);
            _MainTex.mainTexture = null;
            _Panel.transform.localPosition = Vector3.zero;
            _Panel.clipOffset = Vector2.zero;
            _isClose = false;
        }
    }

    /// <summary>
    /// 初始化大图组件
    /// </summary>
    /// <param name="uiTex">UITexture 的引用</param>
    /// <param name="actionClose">关闭大图委托</param>
    /// <param name="loadBigImage">加载大图委托</param>
    /// <param name="startLoadBigImage">开启动画回调委托</param>
    public void InitBigImage(UITexture uiTex, System.Action<bool> actionClose,
        System.Action<System.Action<Texture2D>> loadBigImage, System.Action startLoadBigImage ,
        System.Action<string> loadSuccess, System.Action loadFail)
    {
        #region setAction
        _closeImageAction = actionClose;
        _loadBigImage = loadBigImage;
        _actionStartLoadBigImage = startLoadBigImage;
        _loadSuccess = loadSuccess;
        _loadFail = loadFail;
        #endregion

        //将图片的保持比例属性重新设置为自由型，避免自适应屏幕问题
        _MainTex.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        //接收小图引用的贴图并赋值给大图
        Texture assetImage = uiTex.mainTexture;
        _assetImage = assetImage;
        _MainTex.mainTexture = assetImage;
        //保存小图加载时的宽度
        _originalImageWidth = uiTex.width;
        //设置大图的宽度为加载的小图宽度
        _MainTex.width = _originalImageWidth;
        //设置当前图片逐渐扩大的宽度
        _imageWidth = _originalImageWidth;
        //保存小图加载时的高度
        int originalImageHeig = uiTex.height;
        //设置大图的高度为加载的小图高度
        _MainTex.height = originalImageHeig;

        #region 计算调整大小

        //当加载的原图宽大于显示框体的宽时，设置第一次放大后保持在框体区域内显示的宽高
        if (assetImage.width >= _PanelRegion.x)       
        {
            _initImageWidth = (int)_PanelRegion.x;
            // Uses the widget's aspect ratio, width over height, from the small picture's size set
            // just above. Example: region 1920x1080, texture 3000x2000, small 300x200: width fits
            // first to 1920, height 1280 exceeds 1080, so the size becomes 1620x1080.
            _initImageHeig = (int)(_initImageWidth / _MainTex.aspectRatio);
            if (_initImageHeig > _PanelRegion.y)
            {
                _initImageHeig = (int)_PanelRegion.y;
                _initImageWidth = (int)(_initImageHeig * _MainTex.aspectRatio); 
            }
        }
        else if (assetImage.height >= _PanelRegion.y)
        {
            _initImageHeig = (int)_PanelRegion.y;
            _initImageWidth = (int)(_initImageHeig * _MainTex.aspectRatio);
        }

        //如果小图的宽大于或等于贴图的宽，则以小图的宽为界限放大,否则以贴图的宽为界限放大
        else if (_originalImageWidth >= assetImage.width)  
        {
            // A small picture already at least as wide as the texture keeps its own size;
            // otherwise the texture's native size is the target.
            _initImageWidth = uiTex.width;
            _initImageHeig = uiTex.height;
        }
        else
        {
            _initImageWidth = assetImage.width;
            _initImageHeig = assetImage.height;
        }

        #endregion

        _MainTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;

        //设置大图的位置到原点
        _trans.localPosition = Vector3.zero;
        //获取小图在大图的父物体坐标下的坐标，作为大图的位置
        Vector3 v3 = _trans.InverseTransformPoint(uiTex.transform.position);
        // Zeroing the position first means the converted point is measured from where the image
        // sits at the centre; it becomes the tween's start, so the closing reverse tween returns
        // there.
        _trans.localPosition = v3;
        //设置大图的移动动画的起止位置
        _imageTweenPos.from = v3;
        _imageTweenPos.to = Vector3.zero;
        _imageTweenPos.Play(true);

        //设置大图逐渐放大时的增量
        _zoomValue = (int)((_initImageWidth - _originalImageWidth) * 0.08f);
        _zoomValue = _zoomValue == 0 ? 1 : _zoomValue;
        //设置当前值保存为最小值 以便于之后的缩放比例的计算
        MinWidth = _initImageWidth;

        _isClose = false;
        _isStartSpread = false;
        // Resets the flags so _Spread runs and _Shrink stays idle after a previous close.
        _isStartShrik = true;
    }

    /// <summary>
    /// 扩展到最大宽度值
    /// </summary>
    private void _Spread()
    {
        if (_isStartSpread)
        {
            return;
        }
        _imageWidth += _zoomValue;
        _MainTex.width = _imageWidth;
        // Snaps to the target on the step that reaches or passes it, then sets the flag so later
        // steps return at once.
        if (_imageWidth >= _initImageWidth)
        {
            _MainTex.width = _initImageWidth;
            _isStartSpread = true;
        }
    }

    /// <summary>
    /// 收缩到原图大小
    /// </summary>
    private void _Shrink()
    {
        if (_isStartShrik)
        {
            return;
        }
        _MainTex.width -= _shrinkValue;
        // Clamped at the small picture's width so a step cannot undershoot it.
        if (_MainTex.width <= _originalImageWidth)
        {
            _MainTex.width = _originalImageWidth;
            _isStartShrik = true;
        }
    }

    /// <summary>
    /// 关闭大图显示
    /// </summary>
    public void StartCloseImage()
    {
        _isClose = true;
        _isStartShrik = false;
        // A picture closed before it has flown in no longer asks for its big picture.
        _actionStartLoadBigImage = null;
        // Shrinks by a tenth of the excess per step, e.g. 1800 back to 800 at 100 per step; an
        // excess under 10 shrinks by 1 per step.
        _shrinkSize = _MainTex.width - _originalImageWidth;
        _shrinkValue = (int)(_shrinkSize * 0.1f);
        _shrinkValue = _shrinkValue == 0 ? 1 : _shrinkValue;
        // Setting to the current position and playing backwards moves the image from where it now
        // is back to from, the small picture's position.
        _imageTweenPos.to = _trans.localPosition;
        _imageTweenPos.Play(false);
        if(_closeImageAction!=null)
        { _closeImageAction.Invoke(false); }
        _SpringPanel.target = Vector3.zero;
        _SpringPanel.enabled = true;
        if (_closeStartDel != null)
        {
            _closeStartDel.Invoke();
        }
    }
    //在放大后请求加载大图
    private void _StartLoadBigImage()
    {
        // One-shot: the action is cleared after the call, and a close clears it beforehand, so
        // only the first forward finish after InitBigImage requests a load.
        if (_actionStartLoadBigImage != null)
        {
            _actionStartLoadBigImage.Invoke();
            _actionStartLoadBigImage = null;
            if (_loadBigImage != null)
            {
                _loadBigImage.Invoke(
                    (image) =>
                    {
                        if (image != null)
                        {

                            string _stateText = string.Empty;
                            // Textures over 4096 on either side are not shown; the small texture
                            // stays and unused assets are unloaded.
                            if (image.width > 4096 || image.height > 4096)
                            {
                                _MainTex.mainTexture = _assetImage;
                                Resources.UnloadUnusedAssets();
                                _stateText = "原图太大，无法加载！";
                            }
                            else
                            {
                                _MainTex.mainTexture = image;
                                _stateText = "高清图加载成功！";
                            }
                            #region 判断宽度是否比最大框大，如果大于则做一个保护，防止放大后再缩小。
                            // The zoom-in limit is the loaded width capped at the region width,
                            // then cut so the height fits: 2400x1600 in 1920x1080 gives 1920, then
                            // 1080*1.5 = 1620.
                            if (image.width >= _PanelRegion.x)
                            {
                                _maxWidthZoomIn = (int)_PanelRegion.x;
                            }
                            else
                            {
                                _maxWidthZoomIn = image.width;
                            }
                            if (_maxWidthZoomIn / _MainTex.aspectRatio > _PanelRegion.y)
                            {
                                _maxWidthZoomIn = (int)(_PanelRegion.y * _MainTex.aspectRatio);
                            }
                            #endregion
                            _isStartZoomIn = true;

                            if (_loadSuccess != null)
                            {
                                _loadSuccess.Invoke(_stateText);
                            }
                        }
                        else
                        {
                            // A null texture counts as a failure and the zoom-in does not start.
                            if (_loadFail != null)
                            {
                                _loadFail.Invoke();
                            }
                            Debug.LogError("--------------- niao mao o!");
                        }
                    }
                    );
            }
        }
    }

    private void _ZoomInImage()
    {
        if (_isStartZoomIn)
        {
            // Grows 30 pixels per fixed step; a width already at or past the limit is set back to
            // it on the first step, and _openFinishDel fires once.
            _MainTex.width += 30;
            if (_MainTex.width >= _maxWidthZoomIn)
            {
                _MainTex.width = _maxWidthZoomIn;
                _isStartZoomIn = false;
                //调用放大完成委托
                if (_openFinishDel != null)
                {
                    _openFinishDel.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// 缩放图片
    /// </summary>
    private void ZoomImage()
    {
        // Acts only while TouchManager reports a scale; the int cast drops fractions, so scale
        // 0.01 with _Constant 60 changes nothing.
        if (!TouchManager.HasScale) { return; }

        float scale = 0;
        scale = TouchManager.PinchScale;

        if (scale == 0) { return; }
        SetImageSize((int)(scale * _Constant));
    }
    /// <summary>
    /// 按比例缩放图片物体
    /// </summary>
    /// <param name="value"></param>
    private void ZoomImage(float value)
    {
        // Scales the transform rather than the texture; below 1 it resets to scale one, at 10 or
        // above to 10, 10, 1.
        _trans.localScale += new Vector3(value, value, 1);

        if (_trans.localScale.x <= 1)
        {
            _trans.localScale = Vector3.one;
        }
        else if (_trans.localScale.x >= 10)
        {
            _trans.localScale = new Vector3(10, 10, 1);
        }
    }

    private void SetImageSize(int sizeNum)
    {
        _MainTex.width += sizeNum;

        // Clamps before MoveAxle so the panel limits are computed from the clamped width; height
        // follows width through BasedOnWidth.
        SizeRange();

        int texWidth = _MainTex.width;
        int texHeight = _MainTex.height;
        float px = _Panel.transform.localPosition.x;
        float py = _Panel.transform.localPosition.y;
        MoveAxle(texWidth, texHeight, px, py);
    }

    /// <summary>
    /// 移动轴调整请求
    /// </summary>
    /// <param name="texWidth"></param>
    /// <param name="texHeight"></param>
    /// <param name="px"></param>
    /// <param name="py"></param>
    private void MoveAxle(int texWidth, int texHeight, float px, float py)
    {
        // Chooses scroll movement by which sides exceed the region: both gives free movement with
        // both axes limited, one side gives movement on that axis with the other recentred, and
        // neither recentres the panel and leaves movement as it was.
        if (texWidth > _PanelRegion.x)
        {
            //宽高超出面板区域
            if (texHeight > _PanelRegion.y)
            {
                _ScrollView.movement = UIScrollView.Movement.Unrestricted;

                Adapt(px, texWidth, _PanelRegion.x, AdaptX);
                Adapt(py, texHeight, _PanelRegion.y, AdaptY);
            }
            else
            {
                _Panel.transform.localPosition = new Vector3(_Panel.transform.localPosition.x, 0, 0);
                _Panel.clipOffset = new Vector2(_Panel.clipOffset.x, 0);
                Adapt(px, texWidth, _PanelRegion.x, AdaptX);
                _ScrollView.movement = UIScrollView.Movement.Horizontal;
            }
        }
        else
        {
            if (texHeight > _PanelRegion.y)
            {
                _Panel.transform.localPosition = new Vector3(0, _Panel.transform.localPosition.y, 0);
                _Panel.clipOffset = new Vector2(0, _Panel.clipOffset.y);
                _ScrollView.movement = UIScrollView.Movement.Vertical;
                Adapt(py, texHeight, _PanelRegion.y, AdaptY);
            }
            else
            {
                _Panel.transform.localPosition = Vector3.zero;
                _Panel.clipOffset = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// 调节
    /// </summary>
    /// <param name="pos">可动UIPanel的位置</param>
    /// <param name="texSize">纹理的尺寸</param>
    /// <param name="region">裁剪区域的尺寸</param>
    private void Adapt(float pos, int texSize, float region, System.Action<float> adapt)
    {
        // Turned off so the spring does not pull the panel while the pinch adjusts it; it stays
        // off even when nothing overshoots.
        _SpringPanel.enabled = false;

        // Half the excess is how far the panel may move either way before the texture edge shows:
        // 2400 in 1920 gives 240, so a position of 300 is pulled back to 240 and -300 to -240.
        float size = (texSize - region) * 0.5f;

        if (pos > 0)
        {
            float overshoot = pos - size;
            if (overshoot > 0)
            {
                adapt(pos - overshoot);
            }
        }
        else
        {
            float overshoot = -pos - size;
            if (overshoot > 0)
            {
                adapt(pos + overshoot);
            }
        }
    }

    private void AdaptX(float posX)
    {
        _Panel.transform.localPosition = new Vector3(posX, _Panel.transform.localPosition.y, 0);
        // clipOffset is kept at minus the position so the clip window stays fixed on screen while
        // the content shifts.
        _Panel.clipOffset = new Vector2(-posX, _Panel.clipOffset.y);
    }

    private void AdaptY(float posY)
    {
        _Panel.transform.localPosition = new Vector3(_Panel.transform.localPosition.x, posY, 0);
        _Panel.clipOffset = new Vector2(_Panel.clipOffset.x, -posY);
    }

    private void SizeRange()
    {
        int texWidth = _MainTex.width;

        // The listener sees the width before clamping.
        if (_ColoseEven2 != null)
        {
            _ColoseEven2.Invoke(_MainTex,_StartWidth);
        }

        if (texWidth <= _MinWidth)
        {
            _MainTex.width = _MinWidth;
        }
        else if (texWidth >= _MaxWidth)
        {
            _MainTex.width = _MaxWidth;
        }
    }

    void OnPress(bool pressed)
    {
        if (_ScrollView && enabled && NGUITools.GetActive(gameObject))
        {
            _ScrollView.Press(pressed);

            if (!pressed) _ScrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }

    void OnDrag(Vector2 delta)
    {
        // Drags are forwarded to the scroll view only while it exists and this object is active.
        if (_ScrollView && NGUITools.GetActive(this))
            _ScrollView.Drag();
    }
}
