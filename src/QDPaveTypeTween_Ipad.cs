/*
 * Slides a content panel in from, or out to, a top or bottom offset with one TweenPosition and
 * shows or hides the panel's parent object. Show methods activate the parent and tween from an
 * offset to zero; hide methods tween from zero to an offset. When a tween ends, the parent is
 * deactivated only if the last request was a hide. Start caches the transform, so it must run
 * before any show or hide call.
 */
using UnityEngine;


public class QDPaveTypeTween_Ipad : MonoBehaviour
{
    [SerializeField]
    private TweenPosition _paveTween;

    [SerializeField]
    private Vector3 _topPos;

    [SerializeField]
    private Vector3 _bottomPos;

    private Transform _trans;
    /// <summary>
    /// Last requested direction, read when the tween finishes.
    /// </summary>
    private bool _isShow;


    void Start()
    {
        _trans = _paveTween.transform;
        EventDelegate.Add(_paveTween.onFinished, _TweenFinish);
    }

    public void UpHide()
    {
        _Hide(Vector3.zero, _topPos);
    }

    public void DownHide()
    {
        _Hide(Vector3.zero, _bottomPos);
    }

    public void UpShow()
    {
        _Show(_bottomPos, Vector3.zero);
    }

    public void DownShow()
    {
        _Show(_topPos, Vector3.zero);
    }

    void _Show(Vector3 currentPos, Vector3 toPos)
    {
        _isShow = true;
        _trans.parent.gameObject.SetActive(true);
        _TweenPlay(currentPos, toPos);
    }

    void _Hide(Vector3 currentPos, Vector3 toPos)
    {
        _isShow = false;
        _TweenPlay(currentPos, toPos);
    }

    void _TweenFinish()
    {
        // A show requested while a hide is still playing keeps the parent active.
        if (_isShow)
            return;

        _trans.parent.gameObject.SetActive(false);
    }


    //播放Tween
    void _TweenPlay(Vector3 currentPos, Vector3 toPos)
    {
        // Snapping the position and resetting the tween lets a new request cut into a running one
        // and always start from the given point.
        _trans.localPosition = currentPos;
        _paveTween.from = currentPos;
        _paveTween.to = toPos;
        _paveTween.ResetToBeginning();
        _paveTween.Play(true);
    }
}
