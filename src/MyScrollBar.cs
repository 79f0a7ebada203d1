/*
 * ScrollBarSize scales the thumb and ScrollBarPos moves it down its track; the object is hidden
 * whenever the list fits.
 */
using UnityEngine;

/// <summary>
/// 竖直列表的滚动条：滑块的长短表示可见的比例，位置表示滚过的比例；列表放得下时隐藏
/// </summary>
public class MyScrollBar : MonoBehaviour {
    #region 字段
    [SerializeField]
    private UIWidget _Bar;     //滑块，轴心在上边
    [SerializeField]
    private int _Height = 600; //滑道长
    #endregion

    #region 方法
    public void ScrollBarSize(float panelRange, float listLength) {
        gameObject.SetActive(listLength > panelRange);
        // Track 600, panel 600 and list 1200 give a 300-high thumb.
        if (listLength > panelRange)
            _Bar.height = (int)(_Height * panelRange / listLength);
    }

    /// <summary>
    /// 列表向上移动 panelPosY，最多可移动 exceedPanelDistance
    /// </summary>
    public void ScrollBarPos(float panelPosY, float exceedPanelDistance) {
        // Clamped so overscroll past either end keeps the thumb at the track ends.
        float f = Mathf.Clamp01(panelPosY / exceedPanelDistance);
        _Bar.transform.localPosition = new Vector3(0, -f * (_Height - _Bar.height), 0);
    }
    #endregion
}
