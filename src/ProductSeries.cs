/*
 * A selectable entry for a series model. SetSeriesInfo fills the label, shows the arrow when child
 * items exist, and reapplies the stored highlight; on screens that are not wide it also sizes the
 * collider. Selection lives in two static parallel lists that every instance shares, with one
 * entry per _Group. _sProductSeries holds the selected entry and _selectIndex holds the _index it
 * had when it was chosen. The SelectEffct variants replace the group's entry with the caller, the
 * RestSelectEffct variants recolor and drop it, and the RollEffct variants recolor it by comparing
 * indexes; each numbered variant uses its own colors and widgets.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ProductSeries : ItemInfo
{
    [SerializeField]
    private UILabel _Name;                      //系列名字
    [SerializeField]    
    private UISprite _Arrow;                    //箭头图片
    [SerializeField]
    private UISprite _select;
    [SerializeField]
    private int _Group;


    private com.sytelor.GoodsClassItemModel _seriesModel;
    /// <summary>
    /// Child models given to SetSeriesInfo; null when there are none.
    /// </summary>
    private List<com.sytelor.GoodsClassItemModel> _childList;
    /// <summary>
    /// Selected entry per group, kept at one per _Group because the Select methods remove a group's
    /// old entry before adding. Static, so it spans all instances until OnDestroy clears it.
    /// </summary>
    private static List<ProductSeries> _sProductSeries = new List<ProductSeries>();
    /// <summary>
    /// Parallel to _sProductSeries: slot i holds the _index entry i had when selected, so both
    /// lists are added to and removed from at the same position.
    /// </summary>
    private static List<int> _selectIndex = new List<int>();
    private BoxCollider _mBoxcollider;
    /// <summary>
    /// Row index set by SetSeriesInfo and compared with _selectIndex by the RollEffct methods.
    /// </summary>
    private int _index;

    public com.sytelor.GoodsClassItemModel SeriesModel
    {
        get
        {
            return _seriesModel;
        }
    }

    public List<com.sytelor.GoodsClassItemModel> _ChildList
    {
        get { return _childList; }
        set
        {
            _childList = value;
        }
    }

    public UILabel Name
    {
        get
        {
            return _Name;
        }
        set
        {
            _Name = value;
        }
    }

    public UISprite Arrow
    {
        get
        {
            return _Arrow;
        }
        set
        {
            _Arrow = value;
        }
    }

    /// <summary>
    /// Finds the BoxCollider on this object on first use and caches it.
    /// </summary>
    private BoxCollider _boxcollider
    {
        get
        {
            if (_mBoxcollider == null)
            {
                _mBoxcollider = transform.GetComponent<BoxCollider>();
            }

            return _mBoxcollider;
        }
    }

    /// <summary>
    /// Clears the shared selection of every group, so destroying any single entry forgets all
    /// highlights.
    /// </summary>
    private void OnDestroy()
    {
        _sProductSeries.Clear();
        _selectIndex.Clear();
    }

    /// <summary>
    /// Uses RollEffct as the refresh; SetSeriesInfo1 differs only in passing RollEffct1.
    /// </summary>
    public void SetSeriesInfo(com.sytelor.GoodsClassItemModel seriesModel, List<com.sytelor.GoodsClassItemModel> childList, int index)
    {
        SetSeriesInfo(seriesModel, childList, index, RollEffct);
    }
    public void SetSeriesInfo1(com.sytelor.GoodsClassItemModel seriesModel, List<com.sytelor.GoodsClassItemModel> childList, int index)
    {
        SetSeriesInfo(seriesModel, childList, index, RollEffct1);
    }

    public void SetSeriesInfo(com.sytelor.GoodsClassItemModel seriesModel, List<com.sytelor.GoodsClassItemModel> childList,int index,Action RollEffct)
    {
        _seriesModel = seriesModel;
        _Name.text = seriesModel.stc_name;

        // Only null hides the arrow; an empty list still shows it.
        if (childList == null)
        {
            _childList = null;
            _Arrow.gameObject.SetActive(false);
        }
        else
        {
            _childList = childList;
            _Arrow.gameObject.SetActive(true);
        }
        // Set before the refresh runs, because RollEffct compares stored indexes against each
        // stored entry's current _index.
        _index = index;
        RollEffct();
        // Only reached when not wide, where _SetBox sizes the collider to the label.
        if (!com.sytelor.ResolutionUtility.IsWideScreen)
        {
            _SetBox();
        }
    }

    private void _SetBox()
    {
        if (!com.sytelor.ResolutionUtility.IsWideScreen)
        {
            // The left edge stays fixed while the width follows the label. For a label 100 wide,
            // size is (213, 80, 1) and center x is 3, so the collider spans -103.5 to 109.5. Any
            // width keeps the left edge at -103.5 and puts the right edge at width + 9.5.
            _boxcollider.size = new Vector3(113 + _Name.width, 80, 1);
            _boxcollider.center = new Vector3(-47 + _Name.width * 0.5f, 0, 0);
        }
    }

    //选中效果
    public void SelectEffct()
    {
        int count = _sProductSeries.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._select.color = Manager.ZG_015847;
                    // Break at once, since count is stale after the lists shrink.
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
        _select.color = Manager.ZG_41BEA0;
        _Arrow.color = Color.white;
        // If this entry was already stored, it was removed above and is re-added at the end, so
        // the group still has one entry.
        _sProductSeries.Add(this);
        _selectIndex.Add(_index);
    }
    //选中效果
    public void SelectEffct1()
    {
        // Same replace-and-add as SelectEffct. The old entry gets Color102 on its name and
        // Color201 on its arrow, and the highlight goes to label and arrow rather than _select.
        int count = _sProductSeries.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Name.color = Manager.Color102;
                    _sProductSeries[i]._Arrow.color = Manager.Color201;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
        _Name.color = Manager.SelectColor;
        _Arrow.color = Manager.SelectColor;
        _sProductSeries.Add(this);
        _selectIndex.Add(_index);
    }
    /// <summary>
    /// Leaves the group with no selection: the dropped entry gets ZG_015847 on _select and
    /// SelectColor on its arrow.
    /// </summary>
    public void RestSelectEffct()
    {
        int count = _sProductSeries.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._select.color = Manager.ZG_015847;
                    _sProductSeries[i]._Arrow.color = Manager.SelectColor;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Drops the group's entry but changes only its arrow color.
    /// </summary>
    public void RestSelectEffct1()
    {
        int count = _sProductSeries.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Arrow.color = Manager.SelectColor;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// A stored entry whose _index no longer matches the index recorded at selection now shows
    /// another row, so it gets the unselected color. Only stored entries are recolored; the caller
    /// is recolored only if it is one of them.
    /// </summary>
    public void RollEffct()
    {
        int count = _sProductSeries.Count;
        for (int i = 0; i < count; i++)
        {
            if (_sProductSeries[i]._Group == _Group)
            {
                if (_selectIndex[i] == _sProductSeries[i]._index)
                {
                    _sProductSeries[i]._select.color = Manager.ZG_41BEA0;
                }
                else
                {
                    _sProductSeries[i]._select.color = Manager.ZG_015847;
                }
            }
        }
    }
    public void RollEffct1()
    {
        int count = _sProductSeries.Count;
        for (int i = 0; i < count; i++)
        {
            if (_sProductSeries[i]._Group == _Group)
            {
                if (_selectIndex[i] == _sProductSeries[i]._index)
                {
                    _sProductSeries[i]._Name.color = Manager.SelectColor;
                    _sProductSeries[i]._Arrow.color = Manager.SelectColor;
                    // Stops at the first match; with one entry per group, no other entry is
                    // skipped.
                    break;
                }
                else
                {
                    _sProductSeries[i]._Name.color = Manager.Color51;
                    _sProductSeries[i]._Arrow.color = Manager.Color201;
                }
            }
        }
    }
    //选中效果
    public void SelectEffct3()
    {
        // Like SelectEffct1, but the replaced entry gets Color51 on both name and arrow.
        int count = _sProductSeries.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Name.color = Manager.Color51;
                    _sProductSeries[i]._Arrow.color = Manager.Color51;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
        _Name.color = Manager.SelectColor;
        _Arrow.color = Manager.SelectColor;
        _sProductSeries.Add(this);
        _selectIndex.Add(_index);
    }
    /// <summary>
    /// Drops the group's entry, putting its name back to Color51 and its arrow to Color201.
    /// </summary>
    public void RestSelectEffct3()
    {
        int count = _sProductSeries.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_sProductSeries[i]._Group == _Group)
                {
                    _sProductSeries[i]._Name.color = Manager.Color51;
                    _sProductSeries[i]._Arrow.color = Manager.Color201;
                    _sProductSeries.RemoveAt(i);
                    _selectIndex.RemoveAt(i);
                    break;
                }
            }
        }
    }
}
