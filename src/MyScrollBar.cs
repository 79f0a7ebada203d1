using UnityEngine;

/// <summary>
/// 竖直列表的滚动条：滑块长短按面板占列表的比例，位置按已滚动的距离
/// </summary>
public class MyScrollBar : MonoBehaviour
{
    [SerializeField]
    private UIWidget _thumb;
    [SerializeField]
    private int _length = 800;

    public void ScrollBarSize(float panelRange, float listLength)
    {
        _thumb.height = (int)(_length * Mathf.Clamp01(panelRange / listLength));
    }

    public void ScrollBarPos(float panelPosY, float exceedPanelDistance)
    {
        float scrolled = exceedPanelDistance > 0 ? Mathf.Clamp01(panelPosY / exceedPanelDistance) : 0;
        _thumb.transform.localPosition = new Vector3(0, -scrolled * (_length - _thumb.height), 0);
    }
}
