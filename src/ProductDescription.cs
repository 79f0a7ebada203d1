/*
 * Slides a product description panel in and out with a position tween. The open button plays the
 * tween forward and hides itself; the close button or the background play it back, and when the
 * backward run ends the open button returns and the background hides. _isOpenInfo blocks repeated
 * plays in the same direction.
 */
using UnityEngine;

public class ProductDescription : MonoBehaviour
{
    [SerializeField]
    private UIPanel _panel;
    [SerializeField]
    private TweenPosition _tweenPos;
    [SerializeField]
    private GameObject _openInfo;
    [SerializeField]
    private GameObject _closeInfo;
    [SerializeField]
    private GameObject _bg;
    [SerializeField]
    private GameObject _close;
    [SerializeField]
    private UILabel _info;
    [SerializeField]
    private UIPanel _infoPanel;
    private bool _isOpenInfo;

    void Start()
    {
        UIEventListener.Get(_openInfo).onClick += _OpenInfoPanel;
        UIEventListener.Get(_closeInfo).onClick += _CloseInfoPanel;
        UIEventListener.Get(_bg).onClick += _CloseInfoPanel;
        EventDelegate.Add(_tweenPos.onFinished, _CloseTweenFinish);
    }

    public void Show()
    {
        _openInfo.SetActive(true);
        _panel.alpha = 1;
    }

    public void Hide()
    {
        _panel.alpha = 0;
    }

    public void InfoSet(string info)
    {
        _info.text = info;
        // Returns the scroll panel to its start, so new text is not shown at the old scroll
        // offset.
        _infoPanel.clipOffset = Vector2.zero;
        _infoPanel.transform.localPosition = Vector3.zero;
    }

    private void _OpenInfoPanel(GameObject g)
    {
        _OpenInfoPanel();
        _bg.SetActive(true);
        _openInfo.SetActive(false);
    }
    private void _CloseInfoPanel(GameObject g)
    {
        _CloseInfoPanel();
    }

    private void _OpenInfoPanel()
    {
        if (_isOpenInfo)
        {
            return;
        }
        _isOpenInfo = true;
        _tweenPos.Play(true);

    }
    private void _CloseInfoPanel()
    {
        if (!_isOpenInfo)
        {
            return;
        }
        _isOpenInfo = false;
        _tweenPos.Play(false);

    }
    private void _CloseTweenFinish()
    {
        // The tween's finish event fires after both directions; only the end of a close restores
        // the buttons.
        if (_isOpenInfo)
        {
            return;
        }
        _openInfo.SetActive(true);
        _bg.SetActive(false);
    }

}
