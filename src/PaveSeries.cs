/*
 * Represents one paving series tab. SetPaveSeries stores its category and group, sets the label,
 * and sizes the underline and collider by screen width. Select highlights the tab and restores
 * other tabs of the same group. The static _lastPaveSeries tracks selected tabs across all groups,
 * and destroying any tab replaces it with an empty list.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

//铺装系列
public class PaveSeries : MonoBehaviour
{
	//铺装文字
    [SerializeField]
    private UILabel _paveSeriesName;
    //下划线
    [SerializeField]
    private UISprite _line;
    //铺装系列基本信息
    private PavingCategoryItemModel _mPaveCategoryModel;
    //铺装系列基本信息
    public PavingCategoryItemModel _paveCategory
    {
        get
        {
            return _mPaveCategoryModel;
        }
    }
    //所属入口
    private int _group;
    //铺装系列按钮
    private BoxCollider _mBox;
    //铺装系列按钮
    private BoxCollider _box
    {
        // The collider is looked up on first use and cached.
        get
        {
            if (_mBox == null)
            {
                _mBox = transform.GetComponent<BoxCollider>();
            }
            return _mBox;
        }
    }
    //上个入口
    private static List<PaveSeries> _lastPaveSeries = new List<PaveSeries>();

    //消除时
    private void OnDestroy()
    {
        _lastPaveSeries = null;
        _lastPaveSeries = new List<PaveSeries>();
    }

    //设置铺装系列信息
    public void SetPaveSeries(PavingCategoryItemModel paveCategoryModel, int group)
    {
        _mPaveCategoryModel = paveCategoryModel;
        _paveSeriesName.text = paveCategoryModel.name;
        _group = group;

        int width = 56;
        if (ResolutionUtility.IsWideScreen)
        {
            width = 100;
        }
        _line.width = width;
        // The collider takes the underline width, 56 or 100, and its current height plus 50.
        _box.size = new Vector3(width, _box.size.y + 50f, 1);
    }

    //选中系列
    public void Select()
    {
        if (_lastPaveSeries != null && _lastPaveSeries.Count > 0)
        {
            for (int i = 0; i < _lastPaveSeries.Count; i++)
            {
                if (_lastPaveSeries[i]._group == _group)
                {
                    // Tabs of the same group go back to Manager.Color51 and leave the list before
                    // this tab is highlighted and added.
                    _lastPaveSeries[i]._paveSeriesName.color = Manager.Color51;
                    _lastPaveSeries.Remove(_lastPaveSeries[i]);
                }
            }
        }

        _paveSeriesName.color = Manager.SelectColor;
        _lastPaveSeries.Add(this);
    }
}
