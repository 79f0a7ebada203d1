/*
 * Moves the category columns and the product/series panel with NGUI TweenPosition. One tween
 * slides a strip between three positions: 0 for level one, _SecendPos (-230) for level two and
 * _ThirdPos (-460) for level three. Each step forward turns on the next column and stores the
 * column to hide in _ColoseParent, and _FinishTween hides it when the slide ends. The back button
 * runs _backLastSeriesAction, which each step replaces, so repeated presses walk from three to two
 * to one and then do nothing. On mobile, a second tween opens and closes the series panel, and
 * that state decides where _ProductAndSeriesOutScreen sends the panel.
 */
using com.sytelor;
using UnityEngine;

public class PaveView_SeriesControl : MonoBehaviour
{
    [HeaderAttribute("------------ 控制铺贴页面的系列 -------------")]
    [SerializeField]
    private TweenPosition _SeriesTween;
    [SerializeField]
    private UIPanel _SecendSeriesPanel;
    [SerializeField]
    private UIPanel _ThirdSeriesPanel;


    [SerializeField]
    private Vector3 _productOutScreenPos;
    [SerializeField]
    private Vector3 _seriesProductOutScreenPos;

    [SerializeField]
    private Vector3 _SecendPos = new Vector3(-230, 0, 0);
    [SerializeField]
    private Vector3 _ThirdPos = new Vector3(-460, 0, 0);

    [SerializeField]
    private GameObject _FirstParent;
    [SerializeField]
    private GameObject _SecendParent;
    [SerializeField]
    private GameObject _ThirdParent;
    /// <summary>
    /// Column to turn off when the current slide finishes. When it is null, every column stays
    /// active.
    /// </summary>
    private GameObject _ColoseParent;


    [SerializeField]
    private TweenPosition _seriesAndProductween;

    [SerializeField]
    private GameObject _backLastSeries;


    [SerializeField]
    private TweenPosition _switchSeriesTween;
    [SerializeField]
    private GameObject _openSeries;
    [SerializeField]
    private GameObject _productSeriesText;
    [SerializeField]
    private UILabel _LastSeriesName;

    /// <summary>
    /// The back step for the current level. ClickFirstSeries sets it to _BackToFirstSeries,
    /// ClickSecendSeries sets it to _BackToSecendSeries, and _BackToFirstSeries replaces it with a
    /// no-op.
    /// </summary>
    private System.Action _backLastSeriesAction;
    private System.Action _closeSeriesAction;
    public System.Action _RestSecendSeriesEffect { get; set; }
    public System.Action _RestThirdSeriesEffect { get; set; }

    /// <summary>
    /// Restores the level-one name in the header. _BackToSecendSeries calls it without a null
    /// check, so a view must assign it in its Start.
    /// </summary>
    public System.Action _SetToFirstSeriesText { get; set; }

    public System.Action _CloseSeriesAction
    {
        get { return _closeSeriesAction; }
        set { _closeSeriesAction = value; }
    }

    private Transform _seriesProductTrans;
    /// <summary>
    /// Reads the transform of _seriesAndProductween once and caches it.
    /// </summary>
    private Transform _SeriesProductTrans
    {
        get
        {
            if (_seriesProductTrans == null)
            {
                _seriesProductTrans = _seriesAndProductween.transform;
            }
            return _seriesProductTrans;
        }
    }



    /// <summary>
    /// 是否开启系列和产品面板
    /// </summary>
    private bool _isOpenSeries;


    /// <summary>
    /// Off-screen start point for _ProductAndSeriesOutScreen. It is _productOutScreenPos by default
    /// and while the series panel is closed, and _seriesProductOutScreenPos while it is open.
    /// </summary>
    private Vector3 _tweenFrom;
    public static PaveView_SeriesControl Instance;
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
        // onFinished fires at the end of every slide, forward or back, so the column stored in
        // _ColoseParent is hidden each time.
        EventDelegate.Add(_SeriesTween.onFinished, _FinishTween);
        UIEventListener.Get(_backLastSeries).onClick += BackLastSeries;
        _tweenFrom = _productOutScreenPos;
        // Off mobile the open/close toggle is never wired, so _closeSeriesAction stays null.
        if (!Manager.IsMobile)
        {
            return;
        }
        EventDelegate.Add(_switchSeriesTween.onFinished, _ShowOpenSeriesBtn);
        UIEventListener.Get(_openSeries).onClick += _OpenSeries;

        _closeSeriesAction = _CloseSeries;
    }

    public void ClickFirstSeries()
    {
        // Example: this slides from 0 to -230. It turns on the second column, hides the first when
        // the slide ends, and scrolls the second panel back to its top.
        _SeriesTweenPlay(Vector3.zero, _SecendPos, _FirstParent, _SecendParent, _SecendSeriesPanel);

        _backLastSeriesAction = _BackToFirstSeries;
    }


    public void ClickSecendSeries()
    {
        _SeriesTweenPlay(_SecendPos, _ThirdPos, _SecendParent, _ThirdParent, _ThirdSeriesPanel);

        _backLastSeriesAction = _BackToSecendSeries;
    }


    public void ClickThirdSeries()
    {
        // From and to are both _ThirdPos, so the strip stays where it is. No column is hidden and
        // no panel is reset.
        _SeriesTweenPlay(_ThirdPos, _ThirdPos, null, _ThirdParent, null);

    }

    private void _SeriesTweenPlay(Vector3 from, Vector3 to, GameObject coloseParent, GameObject openParent, UIPanel restPanel)
    {
        // The new column is turned on before the slide starts, so it is visible while moving in.
        // The old one is turned off only in _FinishTween.
        openParent.SetActive(true);
        _ColoseParent = coloseParent;
        _SeriesTween.from = from;
        _SeriesTween.to =to;
        _SeriesTween.ResetToBeginning();
        _SeriesTween.Play(true);
        if (restPanel == null)
        {
            return;
        }
   
        // Resetting the panel position and clipOffset together returns an NGUI scroll panel to its
        // starting scroll.
        restPanel.transform.localPosition = Vector3.zero;
        restPanel.clipOffset = Vector2.zero;
    }

    private void _FinishTween()
    {
        if(_ColoseParent != null)
        {
            _ColoseParent.SetActive(false);
        }
    }

    private void BackLastSeries(GameObject g)
    {
        _backLastSeriesAction();
    }


    /// <summary>
    /// 回到第一个系列
    /// </summary>
    private void _BackToFirstSeries()
    {
        // Once level one is reached, further back presses do nothing until the next forward click
        // sets a new step.
        _backLastSeriesAction = delegate ()
        {

        };
        _backLastSeries.SetActive(false);
        _productSeriesText.SetActive(true);
        _SeriesTween.from = _SecendPos;
        _SeriesTween.to = Vector3.zero;
        _SeriesTween.ResetToBeginning();
        _SeriesTween.Play(true);
        _FirstParent.SetActive(true);
        _ColoseParent = _SecendParent;
        // The third column may still be active if the user went to level three and came back, so
        // it is hidden here.
        if (_ThirdParent.activeSelf)
        {
            _ThirdParent.SetActive(false);
        }
        if (_RestSecendSeriesEffect != null)
        {
            _RestSecendSeriesEffect();
        }
    }

    private void _BackToSecendSeries()
    {
        // From level two, the next back press returns to level one.
        _backLastSeriesAction = _BackToFirstSeries;
        _SeriesTween.from = _ThirdPos;
        _SeriesTween.to = _SecendPos;
        _SeriesTween.ResetToBeginning();
        _SeriesTween.Play(true);
        // The level-two click overwrote the header with the level-two name, so the level-one name
        // is put back here.
        _SetToFirstSeriesText();
		_SecendParent.SetActive(true);
        _ColoseParent = _ThirdParent;
        if (_RestThirdSeriesEffect != null)
        {
            _RestThirdSeriesEffect();
        }
    }



    private void _OpenSeries(GameObject g)
    {
        _OpenSeries();
    }

    private void _OpenSeries()
    {
        // The flag stops repeated presses from playing the open tween again.
        if (_isOpenSeries)
        {
            return;
        }
        _isOpenSeries = true;
        _switchSeriesTween.Play(true);
        _openSeries.SetActive(false);
        _tweenFrom = _seriesProductOutScreenPos;
    }

    private void _CloseSeries()
    {
        if (!_isOpenSeries)
        {
            return;
        }
        _isOpenSeries = false;
        // Play(false) runs the same tween in reverse, which closes the panel.
        _switchSeriesTween.Play(false);
        _tweenFrom = _productOutScreenPos;
    }

    /// <summary>
    /// Runs at the end of both the open and the close tween. The open button comes back only after
    /// a close has finished.
    /// </summary>
    private void _ShowOpenSeriesBtn()
    {
        if (!_isOpenSeries)
        {
            _openSeries.SetActive(true);
        }
    }


    /// <summary>
    /// 产品系列 移除屏幕
    /// </summary>
    public void _ProductAndSeriesOutScreen()
    {
        // The tween runs backwards from the panel's current position to _tweenFrom, so it leaves
        // from wherever it is.
        _seriesAndProductween.to = _SeriesProductTrans.localPosition;
        _seriesAndProductween.from = _tweenFrom;
        _seriesAndProductween.Play(false);
    }


    /// <summary>
    /// 产品系列 进入屏幕
    /// </summary>
    public void _productAndSeriesIntoScreen()
    {
        _seriesAndProductween.Play(true);
        if (!Manager.IsMobile)
        {
            // Off mobile the panel returns to 0. On mobile, `to` keeps the position stored by the
            // last out-screen call.
            _seriesAndProductween.to = Vector3.zero;
        }
    }
}
