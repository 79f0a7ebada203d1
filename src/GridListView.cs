/*
 * Recycles a fixed pool of child items as a grid over a longer data list. SetItemInfo captures the
 * children once, RestItemPos lays them out from the top, and on each panel clip move any item more
 * than half a pool height from the view centre is shifted a whole pool height and refilled. An
 * item's data index comes only from its local position, so moving it is all it takes to rebind it.
 */
using System;
using UnityEngine;

/// <summary>
/// 多列的循环列表：子物体是列表项，滚动时超出半个池子的一行挪到另一头并换上对应的数据
/// </summary>
public class GridListView : WrapContent
{
    //每行的个数
    [SerializeField]
    private int _columns = 3;
    //列宽，行高是 _ItemSize
    [SerializeField]
    private int _itemWidth = 333;
    /// <summary>
    /// Set only by SetItemInfo; items whose derived index is at or beyond it are hidden.
    /// </summary>
    private int _dataCount;
    private bool _isStart = true;

    /// <summary>
    /// 第一次调用时取子物体为列表项并绑定点击；restChild 得到重置列表的方法
    /// </summary>
    public override void SetItemInfo(int listLength, Action<Transform, int> itemInfo, UIEventListener.VoidDelegate clickEvent, ref Action restChild, Action<GameObject> listItemInfo)
    {
        _dataCount = listLength;
        _PictureListDel = itemInfo;
        // Later calls skip capture and event binding and refill items at their current positions.
        if (_isStart)
        {
            _isStart = false;
            _Trans = transform;
            _Panel = _ScrollView.panel;
            _mChildren.Clear();
            foreach (Transform t in _Trans)
            {
                _mChildren.Add(t);
                UIEventListener.Get(t.gameObject).onClick += clickEvent;
                if (listItemInfo != null)
                    listItemInfo(t.gameObject);
            }
            _Panel.onClipMove += _OnClipMove;
            restChild = RestItemPos;
            RestItemPos();
            return;
        }
        restChild = RestItemPos;
        _Fill();
    }

    /// <summary>
    /// 列表项回到开头的位置并重新赋值
    /// </summary>
    public override void RestItemPos()
    {
        // With 3 columns, child 4 goes to column 1, row 1: x 333, y minus one item height.
        for (int i = 0; i < _mChildren.Count; i++)
            _mChildren[i].localPosition = new Vector3(i % _columns * _itemWidth, -(i / _columns) * _ItemSize, 0f);
        _Fill();
    }

    private int _Index(Transform t)
    {
        // Inverse of the layout: x 333 and y -_ItemSize give row 1 * 3 + column 1 = 4; rounding
        // absorbs small float drift.
        return Mathf.RoundToInt(-t.localPosition.y / _ItemSize) * _columns + Mathf.RoundToInt(t.localPosition.x / _itemWidth);
    }

    private void _Fill()
    {
        foreach (Transform t in _mChildren)
            _SetItem(t);
    }

    private void _SetItem(Transform t)
    {
        int index = _Index(t);
        bool hasData = index >= 0 && index < _dataCount;
        t.gameObject.SetActive(hasData);
        if (hasData)
            _PictureListDel(t, index);
    }

    private void _OnClipMove(UIPanel panel)
    {
        if (_panelMoveAction != null)
            _panelMoveAction(panel);
        // Whole rows in the pool, rounded up by integer division: 7 children in 3 columns make 3
        // rows.
        float poolHeight = (_mChildren.Count + _columns - 1) / _columns * _ItemSize;
        Vector3[] corners = _Panel.worldCorners;
        float centerY = Vector3.Lerp(_Trans.InverseTransformPoint(corners[0]), _Trans.InverseTransformPoint(corners[2]), 0.5f).y;
        foreach (Transform t in _mChildren)
        {
            // A jump (such as back to the top) moves a row by as many pool lengths as it takes. A row
            // moves only to where there is data, so the list ends at its first and last rows.
            float distance;
            while (Mathf.Abs(distance = t.localPosition.y - centerY) > poolHeight * 0.5f)
            {
                Vector3 pos = t.localPosition + new Vector3(0f, distance > 0 ? -poolHeight : poolHeight, 0f);
                int row = Mathf.RoundToInt(-pos.y / _ItemSize);
                if (row < 0 || row * _columns >= _dataCount)
                    break;
                t.localPosition = pos;
                _SetItem(t);
            }
        }
    }
}
