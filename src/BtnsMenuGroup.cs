/*
 * Opening sets the global gap flag so taps on room areas edit grout, and fades the gap panel in;
 * closing clears the flag, fades it out, closes the gap color group and reopens the product group.
 */
using UnityEngine;
using com.sytelor;

//按钮组：打开砖缝面板后点房间里的区域，调它的砖缝
public class BtnsMenuGroup : MonoBehaviour
{
    public static BtnsMenuGroup _Instance;

    //砖缝宽度面板
    [SerializeField]
    private TweenAlpha _brickGapTween;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    public void OpenBrickGapPanel()
    {
        AppConfig.IsEnableTileGap = true;
        _brickGapTween.Play(true);
    }

    public void CloseBrickGapPanel()
    {
        AppConfig.IsEnableTileGap = false;
        _brickGapTween.Play(false);
        LeftGroup._instance.CloseBrickGapColorGroup();
        LeftGroup._instance.OpenProductGroup();
    }
}
