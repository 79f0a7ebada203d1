/*
 * Phone variant of PaveView_Pave that steps its pave panel through states by swapping delegate
 * fields. One-shot actions are replaced with _NullMethod after running, and _CanclePaveGroup
 * restores them, so the order of select, open and cancel calls decides what runs next. Start hooks
 * both the pave-and-button tween and the shared PaveViewModel_PaveInOut spring so either finishing
 * fires the pending finish and full-screen actions, which means PaveViewModel_PaveInOut._Instance
 * must exist before Start.
 */
using UnityEngine;
using com.sytelor;

public class PaveView_PaveForPhone : PaveView_Pave
{
	[Header("-------------- 铺贴样式 --------------")]
	[SerializeField]
	private GameObject _paveTypeGroup;
	[SerializeField]
	private GameObject _openPaveTypeGroup;
	[SerializeField]
	private TweenPosition _openPaveTypeTween;
	[SerializeField]
	private TweenPosition _paveAndButtonTween;

	[SerializeField]
	private GameObject _backMenuFromPave;

	[SerializeField]
	private UIPanel _QDPavePanel;
    [SerializeField]
    private TweenAlpha _paveFg;

    /// <summary>
    /// 动画播放完成后执行的方法
    /// </summary>
    private System.Action _paveAndButtonTweenFinishAction;
    /// <summary>
    /// 关闭铺贴分类的方法
    /// </summary>
    private System.Action _closePaveTypeAction;
    /// <summary>
    /// 打开铺贴样式的方法
    /// </summary>
    private System.Action _openPaveGroupAction;
    /// <summary>
    /// 打开全屏按钮的方法
    /// </summary>
    private System.Action _openFullBtnAction;
    private System.Action _halfCircleAction;
	private System.Action _selectQDPave;

	void Start()
	{
		UIEventListener.Get(_backMenuFromPave).onClick += _CanclePaveGroup;
        // Each finish handler reads whichever action is currently stored, so its effect changes as
        // the fields are reassigned.
        EventDelegate.Add(_paveAndButtonTween.onFinished, _PaveAndButtonTweenFinish);
        PaveViewModel_PaveInOut._Instance._onOffPaveCategroy.onFinished += _PaveAndButtonTweenFinish;
        EventDelegate.Add(_paveAndButtonTween.onFinished, _OpenFullScreenBtn1);
        PaveViewModel_PaveInOut._Instance._onOffPaveCategroy.onFinished += _OpenFullScreenBtn1;
        _selectQDPave = _QDPaveMethod;
        _closePaveTypeAction = _NullMethod;

        _openPaveGroupAction = OpenQDPaveGroup;
        _openFullBtnAction = _NullMethod;
        _halfCircleAction = _NullMethod;

        // Full-screen action starts as _NullMethod, so the full-screen button only appears after
        // the group has been cancelled once.
        Invoke("_InstQDPave", 0.4f);
        _InstOtherPave();
	}

	private void _InstOtherPave()
	{
	}

	/// <summary>
	/// Runs the stored QD selection at most once; later calls do nothing until _CanclePaveGroup or
	/// _SelectOtherPave restores _QDPaveMethod.
	/// </summary>
	public void Select_QDPave()
	{
		if (_selectQDPave != null)
		{
			_selectQDPave();
		}
		_selectQDPave = _NullMethod;
	}

	private void _QDPaveMethod()
	{
		OpenQDPaveGroup();
        _openPaveGroupAction();
        _halfCircleAction = _CloseHalfCircle;
	}

	/// <summary>
	/// After the tween finishes, the half circle is shown because the finish action is set to
	/// _OpenHalfCircle.
	/// </summary>
	public void OpenQDPaveGroup()
	{
        _paveAndButtonTween.Play(true);
        _paveAndButtonTweenFinishAction = _OpenHalfCircle;
        _openPaveGroupAction = _NullMethod;
	}
	public void OpenOtherPaveGroup()
	{
        _paveAndButtonTween.Play(true);
        _paveAndButtonTweenFinishAction = _NullMethod;
        _openPaveGroupAction = _NullMethod;
	}

	private void _CanclePaveGroup(GameObject g)
	{
		ClosePaveGroup();
	}

	/// <summary>
	/// 关闭铺贴样式按钮组
	/// </summary>
	public override void ClosePaveGroup()
	{
		_CanclePaveGroup();
        Debug.LogError("这里若来就是Bug");
        PaveViewModel_PaveInOut._Instance.ClosePaveSeries();
	}

	/// <summary>
	/// Reverses the tween, runs any pending category-close, hides the half circle and rearms the QD
	/// select, group open and full-screen actions for the next cycle.
	/// </summary>
	private void _CanclePaveGroup()
	{
		_paveAndButtonTween.Play(false);
		if (_closePaveTypeAction != null)
		{
			_closePaveTypeAction();
		}
		_closePaveTypeAction = _NullMethod;
        _CloseHalfCircle();
        _openPaveGroupAction = OpenQDPaveGroup;
		_openFullBtnAction = _OpenFullScreenBtn;
		_paveAndButtonTweenFinishAction = _NullMethod;
		_selectQDPave = _QDPaveMethod;
	}

	private void _OpenPaveType(GameObject g)
	{
		_paveTypeGroup.SetActive(true);
		_openPaveTypeTween.Play(true);
        _CloseHalfCircle();
        _CloseFullScreenBtn();
        _paveAndButtonTweenFinishAction = _NullMethod;
        _closePaveTypeAction = () =>
        {
            _openPaveTypeTween.Play(false);
            _CloseHalfCircle();
            _paveAndButtonTweenFinishAction = _NullMethod;
        };
	}

	private void _ClosePaveType(GameObject g)
	{
		ClosePaveType();
	}
	
	/// <summary>
	/// Delegate equality holds when both refer to _NullMethod on this instance, so this returns
	/// early when no category panel is open.
	/// </summary>
	public override void ClosePaveType()
	{
		if (_closePaveTypeAction == _NullMethod)
		{
			return;
		}
		_openPaveTypeTween.Play(false);
        _paveAndButtonTweenFinishAction = _OpenHalfCircle;
		_openFullBtnAction = _OpenFullScreenBtn;
		_closePaveTypeAction = _NullMethod;
	}

	private void _OpenHalfCircle()
	{
        _openPaveTypeGroup.SetActive(true);
	}
    private void _CloseHalfCircle()
    {
        _openPaveTypeGroup.SetActive(false);
    }

    private void _PaveAndButtonTweenFinish()
    {
        if (_paveAndButtonTweenFinishAction != null)
		{
            _paveAndButtonTweenFinishAction();
		}
    }

    /// <summary>
    /// No null check, so Start must have assigned _openFullBtnAction before either tween can
    /// finish.
    /// </summary>
    private void _OpenFullScreenBtn1()
    {
        _openFullBtnAction();
    }

	private void _OpenFullScreenBtn()
	{
        _fullScreen.SetActive(true);
		_openFullBtnAction = _NullMethod;
	}
	private void _CloseFullScreenBtn()
	{
		_fullScreen.SetActive(false);
	}
	
	private void _NullMethod()
	{}

    [SerializeField]
    private GameObject _fullScreen;

    public override void SelectQDPave()
    {
        Select_QDPave();
    }

    public override void Select_HPPave()
    {
        _SelectOtherPave();
    }

    /// <summary>
    /// Opens the group without the half circle, runs and clears any pending category-close and
    /// half-circle actions, then rearms the QD select.
    /// </summary>
    private void _SelectOtherPave()
    {
        OpenOtherPaveGroup();

        _closePaveTypeAction();
        _closePaveTypeAction = _NullMethod;

        _halfCircleAction();
        _halfCircleAction = _NullMethod;

        _selectQDPave = _QDPaveMethod;
    }
}
