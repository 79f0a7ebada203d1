/*
 * Pinch-zoom viewer for a single picture inside a scroll view. Each Update reads TouchManager's
 * pinch scale, turns it into a width change, clamps the width, and then pulls the panel back so it
 * cannot pan past the picture's edges. MainTexture loads a picture and sets the zoom limits. The
 * _ColoseEven2 callback sees every resize before it is clamped.
 */
using UnityEngine;
using System;
using com.sytelor;

public class BigImageZoomView : MonoBehaviour
{
    [SerializeField] UIScrollView _ScrollView;
    UIPanel _Panel;
    [SerializeField] UITexture _MainTex;
    [SerializeField] int _Multiple = 5;
    [SerializeField] UnityEngine.Vector2 _PanelRegion;
    [SerializeField] float _Constant = 60f;

    Transform _Trans;
    public System.Action _ColoseEvent;
    public System.Action<UITexture, int> _ColoseEven2; 

    private int _MaxWidth = 2000, _MinWidth, _StartWidth = 800;
    private SpringPanel _SpringPanel;

    void Start()
    {
        _Trans = transform;

        _MainTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        _Panel = _ScrollView.panel;
        // The clip region is centred at the origin with the configured size, and MoveAxle compares
        // picture sizes against that size.
        _Panel.baseClipRegion = new Vector4(0, 0, _PanelRegion.x, _PanelRegion.y);
        _SpringPanel = _ScrollView.GetComponent<SpringPanel>();
    }

    void Update()
    {
        ZoomImage();
    }

    void OnClick()
    {
        _Trans.gameObject.SetActive(false);
        BigListToBigImage.ColostBigImage();
    }

    public void MainTexture(Texture tex, float ratio, int width)
    {
        _MainTex.mainTexture = tex;
        _MainTex.aspectRatio = ratio;
        _MainTex.width = width;
        _StartWidth = width;
        // The maximum is the configured multiple of the starting width; e.g. 800 gives 4000.
        _MaxWidth = width * _Multiple;
        _MainTex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        _MainTex.gameObject.SetActive(true);
    }

    void ZoomImage()
    {
        if (!TouchManager.HasScale)
        {
            return;
        }
        float ptscale = 0;
        ptscale = TouchManager.PinchScale;

        if (ptscale == 0)//当前未缩放
            return;
        // A positive scale widens and a negative scale narrows the picture, e.g. 0.5 * 60 adds 30
        // pixels.
        SetImageSize((int)(ptscale * _Constant));
    }

    private void SetImageSize(int sizeNum)
    {
        _MainTex.width += sizeNum;
        SizeRange();

        int tW = _MainTex.width;
        int tH = _MainTex.height;

        float px = _Panel.transform.localPosition.x;
        float py = _Panel.transform.localPosition.y;
        // Width is clamped first so the pan limits use the final picture size; height follows
        // width through BasedOnWidth.
        MoveAxle(tW, tH, px, py);
    }

    /// <summary>
    /// 为图片偏移下做处理
    /// </summary>
    /// <param name="texWidth"></param>
    /// <param name="texHeight"></param>
    /// <param name="px"></param>
    /// <param name="py"></param>
    private void MoveAxle(int texWidth, int texHeight, float px, float py)
    {
        // Each axis on which the picture exceeds the clip region becomes scrollable and has its
        // position clamped. An axis on which the picture fits is reset to zero, which centres the
        // picture there.
        if (texWidth > _PanelRegion.x)//图片 > 显示区
        {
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
    private void Adapt(float pos, int texSize, float region, Action<float> adapt)
    {
        _SpringPanel.enabled = false;
        // The allowed pan is half the overflow in each direction. For example, 2400 wide in a 1920
        // region allows ±240, so a position of 300 is pulled back to 240 and -300 to -240. The
        // SpringPanel is disabled so it does not move the panel afterwards.
        float dif = (texSize - region) * 0.5f;
        if (pos > 0)
        {
            float overshoot = pos - dif;
            if (overshoot > 0)
            {
                adapt(pos - overshoot);
            }
        }
        else
        {
            float overshoot = (-pos) - dif;
            if (overshoot > 0)
            {
                adapt(pos + overshoot);
            }
        }
    }
    private void AdaptX(float posX)
    {
        _Panel.transform.localPosition = new Vector3(posX, _Panel.transform.localPosition.y, 0);
        // The clip offset moves opposite to the panel position, so the visible region stays in
        // place on screen while the content shifts.
        _Panel.clipOffset = new Vector2(-posX, _Panel.clipOffset.y);
    }
    private void AdaptY(float posY)
    {
        _Panel.transform.localPosition = new Vector3(_Panel.transform.localPosition.x, posY, 0);
        _Panel.clipOffset = new Vector2(_Panel.clipOffset.x, -posY);
    }

    private void SizeRange()
    {
        int mainSize = _MainTex.width;
        if (_ColoseEven2 != null)
        {
            // The callback runs before clamping and receives the widget and the start width, so a
            // listener can react when the picture shrinks back to its start size.
            _ColoseEven2(_MainTex, _StartWidth);
        }
        if (mainSize <= _MinWidth)//设置最小图尺寸
            _MainTex.width = _MinWidth;
        else if (mainSize >= _MaxWidth)//设置最大图尺寸
            _MainTex.width = _MaxWidth;
    }

    void OnPress(bool pressed)
    {
        if (_ScrollView && enabled && NGUITools.GetActive(gameObject))
        {
            _ScrollView.Press(pressed);

            // On release, the reference is replaced by the nearest UIScrollView found from this
            // transform upward; if none is found, later presses and drags are ignored.
            if (!pressed) _ScrollView = NGUITools.FindInParents<UIScrollView>(transform);
        }
    }
    void OnDrag(Vector2 delta)
    {
        if (_ScrollView && NGUITools.GetActive(this))
        {
            _ScrollView.Drag();
        }
    }
}
