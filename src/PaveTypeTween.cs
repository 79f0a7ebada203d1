/*
 * Moves panels in and out of a central slot, using static fields shared by every instance to
 * record which panel is currently centred. PlayTrans snaps the change into place and PlayTween
 * animates it; both use _trans, so Start must have run first.
 */
using UnityEngine;

public class PaveTypeTween : MonoBehaviour {

    /// <summary>
    /// These are shared by all instances, and destroying any one instance clears both, even if it
    /// was not the centred one.
    /// </summary>
    private static PaveTypeTween _CurrentPaveTypeTween = null;
    private static Transform _CurrentPaveTrans = null;

    [SerializeField]
    private TweenPosition _paveTypeTween = null;
    [SerializeField]
    private Vector3 _leftPos;
    [SerializeField]
    private Vector3 _rightPos;

    /// <summary>
    /// Records which side this panel sits on; PlayTween reads it to decide where the panel enters
    /// from.
    /// </summary>
    private PaveTypePosTag paveTypeTweenPos = PaveTypePosTag._left;

    public PaveTypePosTag PaveTypeTweenPos
    {
        get { return paveTypeTweenPos; }
        set { paveTypeTweenPos = value; }
    }

    private Transform _trans;


    private void Start()
    {
        _trans = _paveTypeTween.transform;

        // The finish callback hides the panel's content once it has moved off the centre.
        EventDelegate.Add(_paveTypeTween.onFinished, _TweenFinish);
    }

    private void OnDestroy()
    {
        _CurrentPaveTypeTween = null;
        _CurrentPaveTrans     = null;
    }

    public enum PaveTypePosTag
    {
        _left = 0,
        _center = 1,
        _right = 2
    }

    /// <summary>
    /// 编辑模式下立即放置到正确位置
    /// </summary>
    public void PlayTrans()
    {
        if(_CurrentPaveTypeTween == this)
        {
            return;
        }

        // The previous panel is parked on the right, so a later PlayTween on it slides it in from
        // the right.
        if(_CurrentPaveTypeTween != null)
        {
            _CurrentPaveTrans.localPosition = _rightPos;
            _CurrentPaveTypeTween.paveTypeTweenPos = PaveTypePosTag._right;
        }

        _trans.localPosition = Vector3.zero;

        _CurrentPaveTrans = _trans;
        paveTypeTweenPos  = PaveTypePosTag._center;
        _CurrentPaveTypeTween = this;
    }

    /// <summary>
    /// 使用动画展示铺设类型
    /// </summary>
    public void PlayTween()
    {
        if (_CurrentPaveTypeTween == this)
        {
            return;
        }

        _trans.GetChild(0).gameObject.SetActive(true);


        if (_CurrentPaveTypeTween != null)
        {          
            // Example: if this panel is tagged _left, the centred panel slides out to _rightPos
            // while this one slides from _leftPos to zero. A panel tagged _center that is not
            // current runs neither branch and only becomes current.
            if(paveTypeTweenPos == PaveTypePosTag._left)
            {                
                _SetTween(_CurrentPaveTypeTween, Vector3.zero, _rightPos, PaveTypePosTag._right);

                _trans.localPosition = _leftPos;
                _SetTween(this, _leftPos, Vector3.zero, PaveTypePosTag._center);
            }
            else if(paveTypeTweenPos == PaveTypePosTag._right)
            {
                _SetTween(_CurrentPaveTypeTween, Vector3.zero, _leftPos, PaveTypePosTag._left);

                _trans.localPosition = _rightPos;
                _SetTween(this, _rightPos, Vector3.zero, PaveTypePosTag._center);
            }
        }
        else
        {
            _trans.localPosition = Vector3.zero;
        }

        _CurrentPaveTypeTween = this;
        _CurrentPaveTrans     = _trans;
    }

    private void _SetTween(PaveTypeTween paveType, Vector3 from, Vector3 to, PaveTypePosTag endPosTag)
    {
        TweenPosition paveTween = paveType._paveTypeTween;
        paveTween.from = from;
        paveTween.to = to;
        paveTween.ResetToBeginning();
        paveTween.Play(true);

        // The tag is set when the tween starts, so _TweenFinish sees the final slot.
        paveType.paveTypeTweenPos = endPosTag;
    }

    /// <summary>
    /// 位移动画完成后的事件
    /// </summary>
    private void _TweenFinish()
    {
        if(paveTypeTweenPos == PaveTypePosTag._center)
        {
            return;
        }

        _trans.GetChild(0).gameObject.SetActive(false);
    }
}
