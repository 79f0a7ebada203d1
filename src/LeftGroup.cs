/*
 * Slides the left group, with its product list and gap-colour controls, in and out, and moves its
 * product and gap-colour sub-panels on their own. Start hooks _Open to leaving full screen and to
 * closing the function panel, and _Close to entering full screen and to opening it.
 */
using UnityEngine;

//左边大组,包含-产品列表，铺地色
public class LeftGroup : MonoBehaviour
{
    public static LeftGroup _instance;

    [SerializeField]
    private TweenPosition _leftTween;

    [SerializeField]
    private TweenPosition _productTween;

    [SerializeField]
    private TweenPosition _brickGapColorTween;

    /// <summary>
    /// Starts false, so a first _Close does nothing. The checks in _Open and _Close stop the tween
    /// replaying when several events ask for the same state.
    /// </summary>
    private bool _isOpen;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        FullScreen._Instance._RestFullAction += _Open;
        FunctionPanel._Instance._CloseFunctionAction += _Open;
        FullScreen._Instance._FullAction += _Close;
        FunctionPanel._Instance._OpenFunctionAction += _Close;
    }

    public void _Open()
    {
        if (_isOpen)
        {
            return;
        }
        _isOpen = true;
        _leftTween.Play(true);
    }

    public void _Close()
    {
        if (!_isOpen)
        {
            return;
        }
        _isOpen = false;
        _leftTween.Play(false);
    }

    public void OpenProductGroup()
    {
        _productTween.Play(false);
    }

    public void CloseProductGroup()
    {
        _productTween.Play(true);
    }

    public void OpenBrickGapColorGroup()
    {
        _brickGapColorTween.Play(true);
    }

    public void CloseBrickGapColorGroup()
    {
        _brickGapColorTween.Play(false);
    }
}
