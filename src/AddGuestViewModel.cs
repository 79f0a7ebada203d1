/*
 * Collects a new guest's name, phone number and sex, submits them through ModelInfo.OnAddGuest
 * and, on success, hands the returned item to CustomerViewModel._Instance and removes this view.
 * Closing takes two steps: the close button only sets _isClose, and the view is removed when the
 * background alpha tween reports that it has finished. On failure a warning label appears and the
 * submit button moves, both through tweens. _hasWaring records whether those tweens are in their
 * shown state, so that a later success can play them back.
 */
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;

public class AddGuestViewModel : MonoBehaviour
{

    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private TweenAlpha _backgroundAlpha;

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UILabel _phoneNum;
    [SerializeField]
    private GameObject _sex_man;
    [SerializeField]
    private GameObject _sex_girl;
    [SerializeField]
    private GameObject _submit;

    [SerializeField]
    private UILabel _waringText;
    [SerializeField]
    private TweenScale _waringTween;
    [SerializeField]
    private TweenPosition _submitTween;

    private bool _isClose;

    private bool _hasWaring;

    /// <summary>
    /// Defaults to male until a sex button is clicked, and keeps the last choice across
    /// submissions.
    /// </summary>
    private bool _isMan = true;

    void Start()
    {
        UIEventListener.Get(_close).onClick += _OnClose;
        // _CloseView runs on each finish of this tween and only removes the view once _isClose has
        // been set.
        EventDelegate.Add(_backgroundAlpha.onFinished, _CloseView);

        UIEventListener.Get(_sex_man).onClick += _OnMan;
        UIEventListener.Get(_sex_girl).onClick += _OnGirl;

        UIEventListener.Get(_submit).onClick += _OnApply;
    }

    private void _OnClose(GameObject g)
    {
        _isClose = true;
    }

    private void _CloseView()
    {
        if (_isClose) ViewManager.DeleView(ViewName.AddGuestView);
    }

    private void _OnMan(GameObject g)
    {
        _isMan = true;
    }

    private void _OnGirl(GameObject g)
    {
        _isMan = false;
    }

    private void _OnApply(GameObject g)
    {
        ModelInfo.OnAddGuest(_name.text, _phoneNum.text, _isMan, result => {
            // When the call fails, the server's errmsg is shown if a body came back; otherwise a
            // generic retry message is shown.
            if (!result.Key)
            {
                if (result.Value != null) _OnWaring(result.Value.errmsg, true);
                else _OnWaring("新增客户失败，请重试！", true);
                return;
            }
            if(result.Value == null)
            {
                _OnWaring("新增客户失败，请确认输入是否正确！", true);
                return;
            }
            // The warning tweens are reversed only if a warning is currently showing.
            if (_hasWaring) _OnWaring(string.Empty, false);
            CustomerViewModel._Instance.AddGuest(result.Value.item);
            ViewManager.DeleView(ViewName.AddGuestView);
        });
    }

    private void _OnWaring(string text, bool hasWaring)
    {
        _hasWaring = hasWaring;
        _waringText.text = text;
        _waringTween.Play(hasWaring);
        _submitTween.Play(hasWaring);
    }

}
