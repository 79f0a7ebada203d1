/*
 * Shows a panel that lists one switch per paving area, rebuilt from the list PavingAreaUtility
 * returns each time the panel is enabled. On non-mobile devices the panel scales, moves and fades
 * in when opened, and fades and shrinks out when closed. _isClose tells the alpha tween's finish
 * callback to deactivate the panel only after a close. On mobile no tweens are fetched, and
 * closing instead deactivates the parent after a delay. Instance points at the live panel between
 * Awake and OnDestroy.
 */
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class PaveViewModel_AreaSwitch : MonoBehaviour
{
    #region Inspector

    [Header("--------------- 开关区域 ----------------")]
    [SerializeField]
    private AreaSwitch  _areaSwitchPrefab  = null;
    [SerializeField]
    private Transform   _areaSwitchParent  = null;
    [SerializeField]
    private GameObject  _closeForIpad      = null;

    // 缓存
    private UIGrid      _grid              = null;
    /// <summary>
    /// Fetched lazily from _areaSwitchParent on first use.
    /// </summary>
    private UIGrid _Grid
    {
        get
        {
            if (_grid == null)
            {
                _grid = _areaSwitchParent.GetComponent<UIGrid>();
            }

            return _grid;
        }
    }

    #endregion


    #region 静态方法 工具

    public static PaveViewModel_AreaSwitch Instance;

    #endregion


    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    #region MonoBehaviour

    private Transform   _trans;
    private TweenPosition _tweenPos;
    private TweenScale    _tweenScale;
    private TweenAlpha    _tweenAlpha;
    private bool          _isClose = false;

    private void Start()
    {
        // OnEnable runs before Start on the first activation, so _isStart starts as true to keep
        // that first OnEnable from playing the opening tweens before they are fetched. Start plays
        // them itself, and later activations play them from OnEnable.
        _isStart = false;

        _trans = transform;

        UIEventListener.Get(_closeForIpad).onClick += _OnClose;

        // On mobile the tween fields stay null, so every path that uses them checks
        // Manager.IsMobile first.
        if (Manager.IsMobile)
        {
            return;
        }

        _tweenPos = _trans.GetComponent<TweenPosition>();
        _tweenScale = _trans.GetComponent<TweenScale>();
        _tweenAlpha = _trans.GetComponent<TweenAlpha>();

        EventDelegate.Add(_tweenAlpha.onFinished, _OnFinishTween);

        _OpenEffct_Ipad();
    }

    private bool _isStart = true;

    private void OnEnable()
    {
        if (!Manager.IsMobile && !_isStart)
        {
            _OpenEffct_Ipad();
        }

        // 刷新开关
        PavingAreaUtility.GetAreaList((List<KeyValuePair<string, PavingAreaType>> areaList) =>
        {
            int childCount = _areaSwitchParent.childCount;
            int areaCount = areaList.Count;

            // Existing children are reused in order. For example, five children and three areas
            // leave the last two hidden, while three children and five areas reuse three and
            // instantiate two more.
            if (childCount >= areaCount)
            {
                for (int i = 0; i < childCount; i++)
                {
                    Transform child = _areaSwitchParent.GetChild(i);
                    if (i < areaCount)
                    {
                        child.gameObject.SetActive(true);

                        AreaSwitch areaSwitch = child.GetComponent<AreaSwitch>();
                        areaSwitch.InitAreaState(areaList[i].Key, areaList[i].Value);
                    }
                    else
                    {
                        child.gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                for (int i = 0; i < areaCount; i++)
                {
                    if (i < childCount)
                    {
                        Transform child = _areaSwitchParent.GetChild(i);
                        child.gameObject.SetActive(true);

                        AreaSwitch areaSwitch = child.GetComponent<AreaSwitch>();
                        areaSwitch.InitAreaState(areaList[i].Key, areaList[i].Value);
                    }
                    else
                    {
                        // 创建新的开关
                        AreaSwitch newAreaSwitch = Instantiate(_areaSwitchPrefab);
                        Transform  newTrans      = newAreaSwitch.transform;
                        // Position and scale are reset after parenting so the new switch sits at
                        // unit scale in the grid's local space until the grid repositions it.
                        newTrans.parent = _areaSwitchParent;
                        newTrans.localPosition = Vector3.zero;
                        newTrans.localScale = Vector3.one;

                        newAreaSwitch.InitAreaState(areaList[i].Key, areaList[i].Value);
                    }
                }
            }
        });

        // Runs right after GetAreaList returns, laying out whichever children exist at that
        // moment; the scroll view is then reset to its start.
        _Grid.Reposition();

        UIScrollView scrollView = _Grid.transform.GetComponentInParent<UIScrollView>();
        if (scrollView != null)
        {
            scrollView.ResetPosition();
        }

    }

    private void _OpenEffct_Ipad()
    {
        // The scale tween plays forward from this half size, and the position tween is rewound
        // first so the panel always travels the full path.
        _trans.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        _tweenPos.ResetToBeginning();
        _tweenPos.Play(true);
        _tweenScale.Play(true);
        _tweenAlpha.Play(true);
    }

    #endregion


    public void OnClose()
    {
        _OnClose(null);
    }

    private void _OnClose(GameObject g)
    {
        Debug.LogError("这里似乎不会执行了");

        if (Manager.IsMobile)
        {
            // 关掉iPhone面板
            Invoke("_CloseForPhone", 0.2f);
            return;
        }

        // Marks the reverse play as a close, since the alpha tween's finish callback also fires
        // after opening.
        _isClose = true;
        _tweenAlpha.Play(false);
        _tweenScale.Play(false);
    }

    private void _CloseForPhone()
    {
        _trans.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 缩放动画结束
    /// </summary>
    private void _OnFinishTween()
    {
        if (_isClose)
        {
            _trans.gameObject.SetActive(false);

            _isClose = false;
        }
    }
}
