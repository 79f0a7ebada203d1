/*
 * Same sliding-view switch as Control_Cate but with its own statics, so child views form a
 * separate group: PlayTween slides the chosen view from _Left or _Right to the origin, sends the
 * previous one out to a side, and records it for hiding.
 */
using UnityEngine;

public class Control_ChildView : MonoBehaviour
{
    [SerializeField]
    private TweenPosition _ViewTweenPos;
	[SerializeField]
	private  Vector3 _Left;
	[SerializeField]
	private  Vector3 _Right;
    [SerializeField]
    private int _Index;
    private static Control_ChildView _LastView;
    private static Control_ChildView _ColoseView;
    /// <summary>
    /// Equal indices skip both start-position branches, so the tween replays with its existing from
    /// and to.
    /// </summary>
    private static int _CurrentIndex = 1;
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

    public static Control_ChildView LastView
    {
        get { return _LastView; }
        set { _LastView = value; }
    }

    void Start()
    {
        _Trans = transform;
        EventDelegate.Add(_ViewTweenPos.onFinished, ColosView);
    }

    void OnDestroy()
    {
        _CurrentIndex = 1;
        _LastView = null;
        _ColoseView = null;
    }
    public void PlayTween()
    {
        if (_Trans == null)
        {
            _Trans = transform;
        }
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
        // Updated before RestTween so the outgoing view's index is compared with the new current
        // one.
        _CurrentIndex = _Index;
        if (_LastView != null && _LastView != this)
        {
            _ColoseView = _LastView;
            RestTween(_LastView);
        }

        _LastView = this;
    }

    public void RestTween(Control_ChildView view)
    {
        // A lower index leaves toward this view's _Left, any other toward its _Right, both
        // starting at the origin.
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
        // Checked on the x axis here: when a tween finishes, the outgoing view is deactivated only
        // if it sits more than 1000 units from the origin horizontally.
        if (_ColoseView.transform.localPosition.x > 1000 || _ColoseView.transform.localPosition.x < -1000)
        {
            _ColoseView.transform.gameObject.SetActive(false);
        }
    }
}
