/*
 * Animates a shared zoom picture between a thumbnail and the centre of a clipped panel.
 * OnImageZoom flies the picture from the thumbnail to the panel centre while scaling it up and
 * playing the background alpha tween; ReduceImage plays the same position, scale and alpha tweens
 * in reverse to shrink it into a small box at a target position. When the position tween ends,
 * _TweenFinishEvent either runs the zoom-finished callback after a short delay or else runs the
 * return callback and removes the view.
 */
using System;
using UnityEngine;
using com.sytelor;

public class PictureZoomView : MonoBehaviour
{
    [SerializeField]
    private UITexture _zoomPicture;
    [SerializeField]
    private UIPanel _panel;
    [SerializeField]
    private TweenScale _tweenScale;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private TweenAlpha _tweenAlpha_Bg;

    int _pictureWidth;
    int _pictureHeight;
    int _maxWidth = 100;

    float _panelWidth;
    float _panelHeight;
    float _panelRatio;
    Transform _zoomPicTrans;

    System.Action _TweenFinishAction;
    System.Action _openMinImageList;

    /// <summary>
    /// Panel阔
    /// </summary>
    private float _PanelWidth
    {
        get
        {
            // Panel width, height and ratio are read once from the clip region and cached; 0 marks
            // a value not yet read.
            if (_panelWidth == 0)
            {
                _panelWidth = _panel.baseClipRegion.z;
            }
            return _panelWidth;
        }
    }
    /// <summary>
    /// Panel长
    /// </summary>
    private float _PanelHeight
    {
        get
        {
            if (_panelHeight == 0)
            {
                _panelHeight = _panel.baseClipRegion.w;
            }
            return _panelHeight;
        }
    }
    /// <summary>
    /// Panel比率
    /// </summary>
    private float _PanelRatio
    {
        get
        {
            if (_panelRatio == 0)
            {
                _panelRatio = _PanelWidth / _PanelHeight;
            }
            return _panelRatio;
        }
    }
    public Transform _ZoomPicTrans
    {
        get
        {
            if (_zoomPicTrans == null)
            {
                _zoomPicTrans = _zoomPicture.transform;
            }
            return _zoomPicTrans;
        }
    }
    public GameObject ZoomPicGobj { get { return _ZoomPicTrans.gameObject; } }

    void Start()
    {
        EventDelegate.Add(_tweenPos.onFinished, _TweenFinishEvent);
    }

    /// <summary>
    /// 图片放大
    /// </summary>
    /// <param name="uiTex">来源图片引用</param>
    /// <param name="currentPos">来源图片位置</param>
    /// <param name="zoomFinish">放大完成回调方法</param>
    /// <param name="setImageToList">缩小完成回调方法</param>
    public void OnImageZoom(UITexture uiTex, Transform currentPos, Action zoomFinish = null, Action setImageToList = null)
    {
        _TweenFinishAction = zoomFinish;
        _openMinImageList = setImageToList;

        var newTex = uiTex.mainTexture;
        _zoomPicture.mainTexture = newTex;  //获取图片

        _pictureWidth = newTex.width;
        _pictureHeight = newTex.height;
        var picAspectRatio = _pictureWidth / (float)_pictureHeight;             //图片比率
        _ZoomPicTrans.localScale = Vector3.one;

        // Converts the thumbnail's world position into the zoom picture's parent space, so the
        // tween starts exactly over the thumbnail.
        Vector3 from = _ZoomPicTrans.parent.InverseTransformPoint(currentPos.position);

        _maxWidth = _ImageMaxWidth(picAspectRatio);
        if (_maxWidth < 10)   //图太小,最大填充
        {
            _maxWidth = (int)_panelHeight;
        }
        _tweenPos.ResetToBeginning();
        _tweenPos.from = from;
        _tweenPos.to = Vector3.zero;
        _ZoomPicTrans.localPosition = from;
        _tweenPos.Play(true);

        // Scale is the thumbnail size divided by 100 and grows to one and a half times that; a
        // 200x120 thumbnail tweens from 2x1.2 to 3x1.8.
        var scaleX = uiTex.width * 0.01f;
        var scaleY = uiTex.height * 0.01f;
        _tweenScale.from = new Vector3(scaleX, scaleY);
        _tweenScale.to = new Vector3(scaleX * 1.5f, scaleY * 1.5f, 1);
        _tweenScale.Play(true);

        _tweenAlpha_Bg.Play(true);
    }

    /// <summary>
    /// 获取放大的图最大宽度
    /// </summary>
    private int _ImageMaxWidth(float aspectRatio)
    {
        // Limits the picture by whichever side is tighter against the panel. With a 1000x500 panel
        // (ratio 2): a 1200x400 picture (ratio 3) gives 1000; a 600x600 picture (ratio 1) clamps
        // the height to 500 and returns 500.
        if (aspectRatio > _PanelRatio)
        {
            return _pictureWidth >= _PanelWidth ? (int)_PanelWidth : _pictureWidth;//图片跟Panel比较取最小值
        }
        else
        {
            var picHeight = _pictureHeight >= _PanelHeight ? (int)_PanelHeight : _pictureHeight;//图片跟Panel比较取最小值
            return (int)(picHeight * aspectRatio);
        }
    }

    /// <summary>
    /// 图片缩小
    /// </summary>
    public void ReduceImage(UITexture uiTex, Transform startPos, Transform endPos, int minTexW = 420, int minTexH = 256)
    {
        _zoomPicture.mainTexture = uiTex.mainTexture;

        // With a 100x100 widget, a scale of size/100 renders it at that size in pixels, which the
        // scale tween below relies on.
        _zoomPicture.width = 100;
        _zoomPicture.height = 100;

        float aspectRatio = uiTex.aspectRatio;

        int textWidth = uiTex.width;
        int texttHeight = uiTex.height;

        int mintexWidth = _MinTexWidth(aspectRatio, minTexW, minTexH);  //小图宽
        float mintexHeight = mintexWidth / aspectRatio;  //小图高

        float viewScale = textWidth / (float)mintexWidth;
        float viewWscale = viewScale / aspectRatio;     //宽度经过比例比率调整,否则将被拉伸过长

        _ZoomPicTrans.localScale = Vector3.one;

        Vector3 terminalPos = _ZoomPicTrans.parent.InverseTransformPoint(endPos.position);
        Vector3 beginPos = _ZoomPicTrans.parent.InverseTransformPoint(startPos.position);

        _ZoomPicTrans.localPosition = beginPos;
        // Played in reverse, the tween runs from its to value back to its from value, so the
        // picture moves from startPos to endPos.
        _tweenPos.from = terminalPos;
        _tweenPos.to = beginPos;
        _tweenPos.Play(false);

        _ZoomPicTrans.localScale = new Vector3(viewScale, viewWscale, 1f);

        _tweenScale.to = new Vector3(textWidth * 0.01f, texttHeight * 0.01f, 0);
        _tweenScale.from = new Vector3(mintexWidth * 0.01f, mintexHeight * 0.01f, 0);
        // In reverse the scale shrinks from the full thumbnail size down to the small box.
        _tweenScale.Play(false);

        _tweenAlpha_Bg.Play(false);
    }

    /// <summary>
    /// 最小比率宽
    /// </summary>
    private int _MinTexWidth(float aspectRatio, float minTexW, float minTexH)
    {
        // Fits the aspect ratio inside the minTexW by minTexH box. With 420x256: ratio 2 gives 512
        // >= 420, so width 420 and height 210; ratio 1 gives 256, so width 256 and height 256.
        if (aspectRatio * minTexH >= minTexW)
        {
            return (int)(minTexW);
        }
        else
        {
            return (int)(minTexH * aspectRatio);
        }
    }

    /// <summary>
    /// 事件代理： 动画播放完图片切换事件
    /// </summary>
    void _TweenFinishEvent()
    {
        // A zoom-in with a callback leaves the view open; the callback is cleared once it has run,
        // so when the later shrink ends this check fails and the else branch closes the view.
        if (_TweenFinishAction != null)
        {
            Invoke("_InvokeTweenFinishAction", 0.2f);

            BigImageList.Instance.IsSpread = true;
            PopupsManager.ShowLoading();
        }
        else
        {
            //缩小回调
            if (_openMinImageList != null)
            {
                _openMinImageList();
            }
            ViewManager.DeleView(ViewName.PictureZoomView);
        }
    }

    void _InvokeTweenFinishAction()
    {
        _TweenFinishAction();
        _TweenFinishAction = null;
    }
}
