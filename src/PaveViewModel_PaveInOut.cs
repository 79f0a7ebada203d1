/*
 * Slides a pave-series panel in or out with a SpringPosition and fades its button, plus an
 * optional panel alpha, in step. A click on the button only ever opens the panel; closing comes
 * from other scripts through the static _Instance calling ClosePaveSeries. The open position
 * depends on screen width, and _isClosed lets repeated close calls skip replaying the animation.
 */
using UnityEngine;
using com.sytelor;

/// <summary>
///    新的铺贴样式
///    控制铺贴样式开关
/// </summary>
public class PaveViewModel_PaveInOut : MonoBehaviour {

    [Header("______ 开关铺贴样式 PaveViewModel_PaveInOut ______")]
    public static PaveViewModel_PaveInOut _Instance;

    [SerializeField] private TweenAlpha _inOutPave;
    [SerializeField] private SpringPosition _on_OffPaveSeries;
    public SpringPosition _onOffPaveCategroy { get { return _on_OffPaveSeries; } }

    [SerializeField] private TweenAlpha _paveSeriesAlpha;

    /// <summary>
    /// Starts false, so the first ClosePaveSeries call still animates back to zero even if the
    /// panel was never opened.
    /// </summary>
    private bool _isClosed;

    private Vector3 _outPaveSeriesPos = new Vector3(57, 0, 0);
    /// <summary>
    /// Used instead of _outPaveSeriesPos when ResolutionUtility.IsWideScreen is true; closing
    /// always targets Vector3.zero.
    /// </summary>
    private Vector3 _outPaveSeriesPos1 = new Vector3(-108, 0, 0);

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        UIEventListener.Get(_inOutPave.gameObject).onClick += _OnClickInOutBtn;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    private void _OnClickInOutBtn(GameObject g)
    {
        _OpenPaveSeries();
    }

    private void _OpenPaveSeries()
    {
        if (ResolutionUtility.IsWideScreen)
        {
            _SwitchPaveSeries(_outPaveSeriesPos1, true);
        }
        else
        {
            _SwitchPaveSeries(_outPaveSeriesPos, true);
        }
    }

    public void ClosePaveSeries()
    {
        if (_isClosed)
        {
            return;
        }
        
        _SwitchPaveSeries(Vector3.zero, false);
    }

    private void _SwitchPaveSeries(Vector3 pos, bool isOpen)
    {
        _on_OffPaveSeries.target = pos;
        // Re-enabling the spring restarts its motion toward the new target; Play(true) runs the
        // tweens forward and Play(false) runs them in reverse.
        _on_OffPaveSeries.enabled = true;

        if (_paveSeriesAlpha != null)
        {
            _paveSeriesAlpha.Play(isOpen);
        }

        _inOutPave.Play(isOpen);

        _isClosed = !isOpen;
    }
}
