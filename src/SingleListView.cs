/*
 * The same item-recycling single row or column as ScrollList_Single, but fields such as
 * _ScrollView, _Panel, _Trans, _mChildren, _ItemSize and _PictureListDel come from the WrapContent
 * base class. SetItemInfo sets the data count and fill callback, does one-time setup that
 * subscribes WrapContent to the panel's clip movement, fills the visible items, and always leaves
 * the scroll view restricting its drag. On each clip move WrapContent moves items that leave the
 * pool's span around the view centre to the far end and refills them. RestListTrans overrides the
 * base reset and also repositions the items.
 */
using System;
using UnityEngine;

[SerializeField]
public class SingleListView : WrapContent
{
    //方向
    [SerializeField]
    private bool _Horizontal;
    [SerializeField]
    private MyScrollBar _myScrollBar;
    [SerializeField]
    private SpringPanel _springPanel;
    //数据总数量
    private int _AllLine = 0;
    private int _DataCount = 0;
    /// <summary>
    /// Both stay 0 here, so the range test in WrapContent always passes.
    /// </summary>
    private int minIndex = 0; 
    private int maxIndex = 0;
    /// <summary>
    /// Replaced by the child count once setup runs.
    /// </summary>
    private int _AllItem = 16;

    private bool _isStart = true;

    private void _MyStart(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent)
    {
        StartInit(startOnce, clickEvent);
        if (_Panel.onClipMove != WrapContent)
        {
            _Panel.onClipMove += WrapContent;
        }
    }

    /// <summary>
    /// Runs once per instance, marked by _Trans becoming non-null. Unlike ScrollList_Single, it
    /// does no parent lookup, so _ScrollView must already be assigned.
    /// </summary>
    private void StartInit(Action<GameObject> startOnce, UIEventListener.VoidDelegate clickEvent)
    {
        if (_Trans != null)
        {
            return;
        }

        _Trans = transform;
        _AllItem = _Trans.childCount;
        _Panel = _ScrollView.panel;
        _mChildren.Clear();

        if (_mChildren.Count < 1)
        {
            for (int i = 0; i < _AllItem; i++)
            {
                Transform t = _Trans.GetChild(i);
                _mChildren.Add(t);
                UIEventListener.Get(t.gameObject).onClick += clickEvent;
                if (startOnce != null)
                {
                    startOnce(t.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 重置列表
    /// </summary>
    public override void RestListTrans()
    {
        // The base reset runs first, then the items spring back or are placed straight away.
        base.RestListTrans();
        if (_springPanel != null)
        {
            if (_springPanel.onFinished != _RestItemsPos)
            {
                _springPanel.onFinished += _RestItemsPos;
            }
            _springPanel.target = Vector3.zero;
            _springPanel.enabled = true;
        }
        else
        {
            _RestItemsPos();
        }
    }

    public override void RestItemPos()
    {
        _RestItemsPos();
    }
    /// <summary>
    /// 将物体放到对应的位置
    /// </summary>
    private void _RestItemsPos()
    {
        // Horizontal item i goes to x = i * _ItemSize; vertical to y = -i * _ItemSize, so with 333
        // item 3 sits at y -999.
        if (_Horizontal)
        {
            for (int i = 0; i < _AllItem; i++)
            {
                _mChildren[i].localPosition = new Vector3(i * _ItemSize, 0, 0f);
            }
        }
        else
        {
            for (int i = 0; i < _AllItem; i++)
            {
                _mChildren[i].localPosition = new Vector3(0, -i * _ItemSize, 0f);
            }
        }
    }

    public virtual void WrapContent(UIPanel panel)
    {
        WrapContent();
    }

    public virtual void WrapContent()
    {
        // Nothing is recycled while the data fits in the pool.
        if (_DataCount < _AllItem)
            return;

        // With 10 items of 200, halfSize is 1000: an item more than 1000 from the centre jumps
        // 2000 to the other end.
        float halfSize = _ItemSize * _AllItem * 0.5f;
        // Corners are moved into this object's local space to compare them with item positions.
        Vector3[] corners = _Panel.worldCorners;
        for (int i = 0; i < 4; ++i)
        {
            Vector3 v = corners[i];
            v = _Trans.InverseTransformPoint(v);
            corners[i] = v;
        }
        Vector3 center = Vector3.Lerp(corners[0], corners[2], 0.5f);

        bool allWithinRange = true;

        float exceedViewLenth = halfSize * 2;

        if (_Horizontal)
        {
            for (int i = 0; i < _AllItem; i++)
            {
                Transform t = _mChildren[i];
                float distance = t.localPosition.x - center.x;
                if (distance < -halfSize)
                {
                    Vector3 pos = t.localPosition;
                    pos.x += exceedViewLenth;
                    distance = pos.x - center.x;
                    // Example with 10 items of 200: an item at x -1200 left of the view moves to
                    // 800, data index 4.
                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        // At or past the data count, wrapping stops and the method returns before
                        // the bounds update.
                        if (realIndex + 1 > _AllLine)
                        {
                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }
                        t.localPosition = pos;
                        UpdateItem(t, realIndex, i);
                    }
                    else
                    {
                        allWithinRange = false;
                    }
                }
                else if (distance > halfSize)
                {
                    Vector3 pos = t.localPosition;
                    pos.x -= exceedViewLenth;

                    distance = pos.x - center.x;
                    int realIndex = Mathf.RoundToInt(pos.x / _ItemSize);

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        // Moving left of x 0 would mean a negative index, so wrapping stops there.
                        if (realIndex < 0)
                        {
                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }
                        t.localPosition = pos;
                        UpdateItem(t, realIndex, i);

                    }
                    else
                    {
                        allWithinRange = false;
                    }
                }
            }
        }
        else
        {
            // The scroll bar follows the panel's y before items move.
            if (_myScrollBar != null)
            {
                _myScrollBar.ScrollBarPos(PanelTrans.localPosition.y, _exceedPanelDis);
            }

            for (int i = 0; i < _AllItem; i++)
            {
                Transform t = _mChildren[i];
                float distance = t.localPosition.y - center.y;
                if (distance < -halfSize)
                {
                    Vector3 pos = t.localPosition;
                    pos.y += exceedViewLenth;

                    distance = pos.y - center.y;

                    // Vertical positions are 0 or negative, so realIndex is negated before
                    // filling; y -600 with size 200 gives data index 3.
                    int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);

                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        // A positive realIndex would sit above the first row.
                        if (realIndex > 0)
                        {
                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }
                        t.localPosition = pos;
                        UpdateItem(t, -realIndex, i);
                    }
                    else
                    {
                        allWithinRange = false;
                    }
                }
                else if (distance > halfSize)
                {
                    Vector3 pos = t.localPosition;
                    pos.y -= exceedViewLenth;

                    distance = pos.y - center.y;

                    int realIndex = Mathf.RoundToInt(pos.y / _ItemSize);
                    if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
                    {
                        // -realIndex is the data index, so this stops once it would reach
                        // _AllLine: with 12 rows, realIndex -12 stops and -11 fills index 11.
                        if (-realIndex + 1 > _AllLine)
                        {
                            _ScrollView.restrictWithinPanel = true;
                            return;
                        }

                        t.localPosition = pos;
                        UpdateItem(t, -realIndex, i);
                    }
                    else
                    {
                        allWithinRange = false;
                    }
                }
            }
        }

        // Drag is restricted only when an index fell outside min/max, and the scroll view
        // recomputes its bounds from the moved items.
        _ScrollView.restrictWithinPanel = !allWithinRange;
        _ScrollView.InvalidateBounds();
    }

    /// <summary>
    /// Filters out indexes outside 0.._DataCount-1 before calling the fill callback.
    /// </summary>
    private void UpdateItem(Transform item, int realIndex, int num)
    {
        if (realIndex < 0)
            return;

        if (realIndex >= _DataCount)
            return;

        _PictureListDel(item, realIndex);
    }

    /// <summary>
    /// Setup runs only on the first call; later calls just swap data and callback. Scroll bar
    /// sizing uses rows times item size, e.g. 12 x 200 = 2400.
    /// </summary>
    public override void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> listItemInfo = null, bool noRunInStart = false)
    {
        _DataCount = listLength;
        _AllLine = listLength;

        _PictureListDel = itemInfo;

        if (_isStart)
        {
            _MyStart(listItemInfo, clickEvent);
            _isStart = false;
        }
        SetItemInfo(noRunInStart);
        // Set after filling, so a new list always starts with restricted dragging until
        // WrapContent changes it.
        _ScrollView.restrictWithinPanel = true;

        if (_myScrollBar == null)
            return;

        _listLenght = _AllLine * _ItemSize;
        _exceedPanelDis = _listLenght - PanelRange;
        _myScrollBar.ScrollBarSize(PanelRange, _listLenght);
    }

    /// <summary>
    /// Fewer data than items: the first _DataCount are shown and filled and the rest hidden;
    /// otherwise every item is filled with its own position index.
    /// </summary>
    private void SetItemInfo(bool isRunInStart)
    {
        if (isRunInStart)
            return;
        if (_DataCount < _AllItem)
        {
            for (int i = 0; i < _AllItem; i++)
            {
                if (i < _DataCount)
                {
                    _mChildren[i].gameObject.SetActive(true);
                    _PictureListDel(_mChildren[i], i);
                }
                else
                {
                    _mChildren[i].gameObject.SetActive(false);
                }
            }
        }
        else
        {
            for (int i = 0; i < _AllItem; i++)
            {
                _PictureListDel(_mChildren[i], i);
                _mChildren[i].gameObject.SetActive(true);
            }
        }
    }
}
