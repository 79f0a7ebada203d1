/*
 * Zoomable picture viewer built on an NGUI scroll view. MainTexture, or SetMinTexture for a
 * preview, sets the texture and the width range: a minimum fitted to the clip region, up to
 * _Multiple times that minimum. Each frame, Update turns the Lean Touch pinch into a width step
 * and clamps the width to the range. MoveAxle then picks which axes may scroll and keeps the panel
 * within the picture's overflow. _Panel and _SpringPanel are only assigned in Start, so sizing
 * depends on Start having run.
 */
using System;

using UnityEngine;

public class BigPictureView01 : MonoBehaviour {
    #region 组件配置

    [SerializeField]
    Transform _CenterChild;     // 图片父对象
    [SerializeField]
    UIScrollView _ScrollView;   // scrollview
    [SerializeField]
    BigPicture _Picture;
    UIPanel _Panel;
    [SerializeField]
    Vector2 _PanelRegion;                     // 设置大小
    public Action _ColoseEvent;

    #endregion
    #region 局部字段

    private UITexture MainTexeure {
        get {
            return _CenterChild.GetComponent<UITexture>();
        }
    }
    private int _MinWidth;
    private int _MaxWidth = 3840;
    [SerializeField]
    private int _Multiple = 5;
    [SerializeField]
    private float _Constant = 60;

    private SpringPanel _SpringPanel;
    #endregion

    private float _ScreenRatio = 0;
    /// <summary>
    /// Width over height, passed in through SetMinTexture and 1 until then. MainTexture uses it for
    /// pictures narrower than ScreenRatio: a region height of 1080 and a ratio of 0.75 give a
    /// minimum width of 810.
    /// </summary>
    private float _Ratio = 1;
    float ScreenRatio {
        get {
            if(_ScreenRatio == 0) {
                if(Manager.IsMobile) {
                    _ScreenRatio = 1.778f;
                }
                else {
                    _ScreenRatio = 1.333f;
                }
            }
            return _ScreenRatio;
        }
    }
    public void MainTexture(Texture texture, BigPicture productModel, Texture bigTex) {
        if(texture == null) {
            return;
        }

        if(texture.width == 8 && bigTex != null) {
            texture = bigTex;
            Debug.Log("原大图加载失败！");
        }
        MainTexeure.mainTexture = texture;
        float width = texture.width;
        float height = texture.height;

        // Worked case with a 1920x1080 region. A 4000x2000 texture has a ratio of 2, at least
        // 1.778, so it gets a minimum width of 1920 and, at _Multiple 5, a maximum of 9600. A
        // 1000x800 texture fits and keeps its own width of 1000.
        if(width <= _PanelRegion.x && height <= _PanelRegion.y) {
            _MinWidth = (int)width;
        }
        else {
            float ratio = width / height;
            if(ratio >= ScreenRatio) {
                _MinWidth = (int)_PanelRegion.x;
            }
            else {
                _MinWidth = (int)(_PanelRegion.y * _Ratio);
            }
        }

        _MaxWidth = _MinWidth * _Multiple;

        // Only the width is set here. The height follows through the BasedOnWidth aspect mode set
        // in Start.
        MainTexeure.width = _MinWidth;
    }

    public void SetMinTexture(Texture minTex, float ratio) {
        _Ratio = ratio;
        MainTexeure.aspectRatio = ratio;
        MainTexeure.mainTexture = minTex;
        MainTexeure.width = minTex.width;
    }
    #region 初始化与销毁方法
    void Start() {
        MainTexeure.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        //获取resize组件，改变其图片裁剪范围
        _Panel = _ScrollView.panel;
        _Panel.baseClipRegion = new Vector4(0, 0, _PanelRegion.x, _PanelRegion.y);
        _SpringPanel = _ScrollView.GetComponent<SpringPanel>();
    }
    #endregion

    void Update() {
        ZoomImage();
    }
    //控制界面显示调节
    void ZoomImage() {
        float pinchScale = 0;
        //移动端
        pinchScale = (Lean.Touch.LeanTouch.PinchScale - 1f) * 2;

        SetImageSize((int)(pinchScale * _Constant));

    }

    /// <summary>
    /// 设置图片尺寸
    /// </summary>
    /// <param name="sizeNum"></param>
    private void SetImageSize(int sizeNum) {
        // The size step is cut to the width range and applied through BigPicture every frame, so the
        // collider and the neighbour move only as far as the picture grows.
        sizeNum = Mathf.Clamp(sizeNum, _MinWidth - MainTexeure.width, _MaxWidth - MainTexeure.width);
        _Picture.SetTextureSize = sizeNum;

        // 设置大小限制
        SizeRange();

        //获取尺寸
        int texWidth = MainTexeure.width;
        int texHeight = MainTexeure.height;
        float px = _Panel.transform.localPosition.x;
        float py = _Panel.transform.localPosition.y;
        MoveAxle(texWidth, texHeight, px, py);
    }

    /// <summary>
    /// Each axis on which the picture is larger than the clip region becomes scrollable and is kept
    /// in bounds. An axis that fits is recentred by zeroing both its position and its clip offset.
    /// </summary>
    private void MoveAxle(int texWidth, int texHeight, float px, float py) {
        //设置scroolview移动
        if(texWidth > _PanelRegion.x) {
            if(texHeight > _PanelRegion.y) //拉伸自适应
            {
                _ScrollView.movement = UIScrollView.Movement.Unrestricted;
                Adapt(px, texWidth, _PanelRegion.x, AdaptX);
                Adapt(py, texHeight, _PanelRegion.y, AdaptY);
            }
            else     //仅x轴拉伸自适应
             {
                _Panel.transform.localPosition = new Vector3(_Panel.transform.localPosition.x, 0, 0);
                _Panel.clipOffset = new Vector2(_Panel.clipOffset.x, 0);
                Adapt(px, texWidth, _PanelRegion.x, AdaptX);
                _ScrollView.movement = UIScrollView.Movement.Horizontal;
            }
        }
        else if(texHeight > _PanelRegion.y) //仅y轴拉伸自适应
                {
            _Panel.transform.localPosition = new Vector3(0, _Panel.transform.localPosition.y, 0f);
            _Panel.clipOffset = new Vector2(0, _Panel.clipOffset.y);
            Adapt(py, texHeight, _PanelRegion.y, AdaptY);
            _ScrollView.movement = UIScrollView.Movement.Vertical;
        }
        else//缩放
                {
            _Panel.transform.localPosition = Vector3.zero;
            _Panel.clipOffset = Vector2.zero;
        }
    }

    // 拉伸自适应解决方法
    private void Adapt(float pos, int texSize, float region, Action<float> adapt) {
        // Turning off the SpringPanel stops any spring motion from pulling the panel while it is
        // repositioned here.
        _SpringPanel.enabled = false;
        // The panel may move at most half the overflow in each direction. A picture 3000 wide in a
        // 1920 region allows ±540, so a position of 600 (overshoot 60) is set back to 540, and
        // -600 is set to -540.
        float viewport = (texSize - region) * 0.5f;
        if(pos > 0) {
            float overshoot = pos - viewport;
            if(overshoot > 0) {
                adapt(pos - overshoot);
            }
        }
        else {
            float overshoot = -pos - viewport;
            if(overshoot > 0) {
                adapt(pos + overshoot);
            }
        }


    }

    /// <summary>
    /// The clip offset moves opposite to the panel's position, so the visible window stays in place
    /// on screen while the content shifts.
    /// </summary>
    private void AdaptX(float posX) {
        _Panel.transform.localPosition = new Vector3(posX, _Panel.transform.localPosition.y, 0f);
        _Panel.clipOffset = new Vector2(-posX, _Panel.clipOffset.y);
    }

    private void AdaptY(float posY) {
        _Panel.transform.localPosition = new Vector3(_Panel.transform.localPosition.x, posY, 0f);
        _Panel.clipOffset = new Vector2(_Panel.clipOffset.x, -posY);
    }

    private void SizeRange() {
        int width = MainTexeure.width;
        if(width <= _MinWidth) {
            MainTexeure.width = _MinWidth;
        }
        else if(width >= _MaxWidth) {
            MainTexeure.width = _MaxWidth;
        }
    }

    /// <summary>
    /// Forwards NGUI press events to the scroll view, so pressing and dragging the picture scrolls
    /// it. On release, the scroll view reference is looked up again from the parents.
    /// </summary>
    void OnPress(bool pressed) {
        if(_ScrollView && enabled && NGUITools.GetActive(gameObject)) {
            _ScrollView.Press(pressed);

            if(!pressed) {
                _ScrollView = NGUITools.FindInParents<UIScrollView>(transform);
            }
        }
    }

    void OnDrag(Vector2 delta) {
        if(_ScrollView && NGUITools.GetActive(this)) {
            _ScrollView.Drag();
        }
    }
}
