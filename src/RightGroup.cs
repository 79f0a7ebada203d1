/*
 * _isInScreen makes both moves idempotent: the tween plays forward only when the group is out and
 * backward only when it is in, so repeated calls do nothing.
 */
using UnityEngine;

//右边大组,包含-铺贴方式、通道、砖缝宽度、瓷砖编辑，有产品进房间时滑进屏幕
public class RightGroup : MonoBehaviour
{
    public static RightGroup _Instance;

    [SerializeField]
    private TweenPosition _rightTween;

    private bool _isInScreen;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    public void OnProductIntoScreen()
    {
        if (_isInScreen)
        {
            return;
        }
        _isInScreen = true;
        _rightTween.Play(true);
    }

    public void RestOnProductIntoScreen()
    {
        if (!_isInScreen)
        {
            return;
        }
        _isInScreen = false;
        _rightTween.Play(false);
    }
}
