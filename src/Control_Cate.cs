/*
 * Switches between views by sliding them: the view whose PlayTween is called slides from its _Left
 * or _Right offset to the origin, and the view shown before is tweened out toward one side. The
 * statics _CurrentIndex and _LastView are shared by every Control_Cate, so all instances act as
 * one group; OnDestroy resets them.
 */
using UnityEngine;

public class Control_Cate : MonoBehaviour
{
    [SerializeField]
    private TweenPosition _ViewTweenPos;
    [SerializeField]
    private int _Index;
    [SerializeField]
    private Vector3 _Left;
    [SerializeField]
    private Vector3 _Right;


    /// <summary>
    /// Starts at 1, so a view with index 1 played first keeps whatever from and to its tween
    /// already has.
    /// </summary>
    private static int _CurrentIndex = 1;

    private static Control_Cate _LastView;

    private static Control_Cate _ColoseView;


    private Transform _Trans;

    public TweenPosition ViewTweenPos
    {
        get { return _ViewTweenPos; }
    }

    public int ViewIndex
    {
        get { return _Index; }
    }

    public static int CurrentIndex
    {
        get { return _CurrentIndex; }
        set { _CurrentIndex = value; }
    }

    public static Control_Cate LastView
    {
        get { return _LastView; }
        set { _LastView = value; }
    }

    void OnDestroy()
    {
        _CurrentIndex = 1;
        _LastView = null;
        _ColoseView = null;
    }

    void Start()
    {
        _Trans = transform;
        EventDelegate.Add(_ViewTweenPos.onFinished, ColosView);
    }

    /// <summary>
    /// 播放动画
    /// </summary>
    public void PlayTween()
    {
        if (_Trans == null)
        {
            _Trans = transform;
        }
        // Example: current 1, this view 3: it enters from _Right, and the previous view, index 1
        // and now below 3, leaves toward _Left.
        if (_Index > _CurrentIndex)
        {
            _Trans.localPosition = _Right;
            _ViewTweenPos.from = _Right;
            _ViewTweenPos.to = Vector3.zero;

        }
        else if (_Index < _CurrentIndex)
        {
            _Trans.localPosition = _Left;
            _ViewTweenPos.from = _Left;
            _ViewTweenPos.to = Vector3.zero;
        }
        _ViewTweenPos.ResetToBeginning();
        _ViewTweenPos.Play(true);
        _CurrentIndex = _Index;
        if (_LastView != null && _LastView != this)
        {
            _ColoseView = _LastView;
            RestTween(_LastView);
        }

        _LastView = this;
    }

    /// <summary>
    /// Uses this instance's _Left and _Right, not those of the outgoing view; a view with an equal
    /// index leaves to the right.
    /// </summary>
    public void RestTween(Control_Cate view)
    {
        if (view.ViewIndex < _CurrentIndex)
        {
            view.ViewTweenPos.from = Vector3.zero;
            view.ViewTweenPos.to = _Left;
        }
        else
        {
            view.ViewTweenPos.from = Vector3.zero;
            view.ViewTweenPos.to = _Right;
        }
        view.ViewTweenPos.ResetToBeginning();
        view.ViewTweenPos.Play(true);
    }

    void ColosView()
    {
        if (_ColoseView == null)
        { return; }
        // Every instance registers this on its own tween's onFinished, and the outgoing view is
        // only deactivated once its y is beyond ±400.
        if (_ColoseView.transform.localPosition.y > 400 || _ColoseView.transform.localPosition.y < -400)
        {
            _ColoseView.transform.gameObject.SetActive(false);
        }
    }
}
