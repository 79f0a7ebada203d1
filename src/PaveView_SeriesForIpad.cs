/*
 * Builds the same three-level category browser as PaveView_ProductAndSeries, but places items
 * under UITable parents. Existing children are reused, extra items are made from _seriesPrefab,
 * and surplus children are hidden. Start loads the first level at once. After each level is
 * filled, its table is repositioned immediately and again half a second later. Clicking any item
 * requests that category's products through ModelManager. When the item has children, they fill
 * the next column and PaveView_SeriesControl slides to it. The column slides and the back button
 * state stay in PaveView_SeriesControl; this class sets its header text and its reset callbacks.
 */
using com.sytelor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaveView_SeriesForIpad : MonoBehaviour {

    [SerializeField]
    private ProductSeries _seriesPrefab;

    [SerializeField]
    private Transform _firstSeriesParent;
    [SerializeField]
    private Transform _secendSeriesParent;
    [SerializeField]
    private Transform _thirdSeriesParent;

    private UITable _firstSeriesTable;
    private UITable _secendSeriesTable;
    private UITable _thirdSeriesTable;

    /// <summary>
    /// Each dictionary keeps every item object ever shown on its level, hidden ones included.
    /// _InstSeries uses it to attach the click handler only once per object.
    /// </summary>
    private Dictionary<GameObject, ProductSeries> _firstSeriesDic = new Dictionary<GameObject, ProductSeries>();
    private Dictionary<GameObject, ProductSeries> _secendSeriesDic = new Dictionary<GameObject, ProductSeries>();
    private Dictionary<GameObject, ProductSeries> _thirdSeriesDic = new Dictionary<GameObject, ProductSeries>();



    [SerializeField]
    private GameObject _backLastSeries;


    [SerializeField]
    private GameObject _productSeriesText;
    [SerializeField]
    private UILabel _lastSeriesName;


    private string _lastFirst_SeriesName;



    private void Start()
    {
        // Unlike the WrapContent view, this does not check Instance, so a PaveView_SeriesControl
        // must be active in the scene.
        PaveView_SeriesControl.Instance._SetToFirstSeriesText = SetToFirstSeriesText;
        _firstSeriesTable = _firstSeriesParent.GetComponent<UITable>();
        _secendSeriesTable = _secendSeriesParent.GetComponent<UITable>();
        _thirdSeriesTable = _thirdSeriesParent.GetComponent<UITable>();
        _InstFirstSeries();
    }

    private void _InstFirstSeries()
    {
        ModelInfo.GetGoodsClass((keyValue) =>  {
            bool _request = keyValue.Key;
            GoodsClassResponseModel _data = keyValue.Value;
            if (!_request || _data == null)
            {
                Debug.LogError("系列数据为空");
                return;
            }
            // The first level is filled from the server list. A failed request has already
            // returned above, so the tables are left as they were.
            _InstSeries(_firstSeriesParent, _data.list, ref _firstSeriesDic, _ClickFirstSeries, _firstSeriesTable);
            _InvokeFirstSeriesTable();
            Invoke("_InvokeFirstSeriesTable",0.5f);

            // An empty list has no first category; otherwise its products load one second later.
            if (_data.list.Count < 1) return;
            _firstSeries = _data.list[0];
            // The first category is stored in a field because Invoke cannot pass arguments. Its
            // products are requested one second later.
            Invoke("_InvokeInstFirstSeriesProduct",1);
        });
    }

    private GoodsClassItemModel _firstSeries;
    private void _InvokeInstFirstSeriesProduct()
    {
        if (_firstSeries==null)
        {
            Debug.LogError("没获取到第一个系列的产品");
        }
        ModelManager.GetCategoryProducts(_firstSeries, (productList) =>
        {
            Debug.LogError("这里若来就是Bug");
        });
    }

    
    private void _InstSecendSeries(List<GoodsClassItemModel> scendSeriesData)
    {
        _InstSeries(_secendSeriesParent, scendSeriesData, ref _secendSeriesDic, _ClickSecendSeries, _secendSeriesTable);
        _InvokeSecendSeriesTable();
        Invoke("_InvokeSecendSeriesTable", 0.5f);
    }


    private void _InstThirdSeries(List<GoodsClassItemModel> data)
    {
        _InstSeries(_thirdSeriesParent, data, ref _thirdSeriesDic, _ClickThirdSeries, _thirdSeriesTable);
        _InvokeThirdSeriesTable();
        Invoke("_InvokeThirdSeriesTable", 0.5f);
    }

    private void _ClickFirstSeries(GameObject g)
    {
        ProductSeries _series = _firstSeriesDic[g];
        _series.SelectEffct3();
        Debug.LogError("这里若来就是Bug");
        ModelManager.GetCategoryProducts(_firstSeriesDic[g].SeriesModel, (productList) =>
        {
            Debug.LogError("这里若来就是Bug");
        });
        // Children are read from the model's stc_children. A null or empty list means a leaf:
        // products are requested, but no column opens.
        List<GoodsClassItemModel> _childSeries = _firstSeriesDic[g].SeriesModel.stc_children;
        if (_childSeries == null || _childSeries.Count < 1)
        {
            return;
        }

        string _seriesName = _series.Name.text;
        _lastSeriesName.text = _seriesName;
        _lastFirst_SeriesName = _seriesName;
        _backLastSeries.SetActive(true);
        _productSeriesText.SetActive(false);
        // The second column is filled before the slide, so its items are already in place when it
        // moves in.
        _InstSecendSeries(_childSeries);
        PaveView_SeriesControl.Instance.ClickFirstSeries();
    }

    private void _ClickSecendSeries(GameObject g)
    {
        ProductSeries _series = _secendSeriesDic[g];
        _series.SelectEffct3();
        Debug.LogError("这里若来就是Bug");
        ModelManager.GetCategoryProducts(_secendSeriesDic[g].SeriesModel, (productList) =>
        {
            Debug.LogError("这里若来就是Bug");
        });
        List<GoodsClassItemModel> _childSeries = _secendSeriesDic[g].SeriesModel.stc_children;
        if (_childSeries == null || _childSeries.Count < 1)
        {
            return;
        }

        string _seriesName = _series.Name.text;
        _lastSeriesName.text = _seriesName;

        _InstThirdSeries(_childSeries);
        PaveView_SeriesControl.Instance.ClickSecendSeries();

        // The control calls this when the user goes back to level one, which clears the highlight
        // on this item.
        PaveView_SeriesControl.Instance._RestSecendSeriesEffect = _series.RestSelectEffct3;
    }

    private void _ClickThirdSeries(GameObject g)
    {
        ProductSeries _series = _thirdSeriesDic[g];
        // Unlike the upper levels, the control is told about the click before the item's selection
        // effect is applied.
        PaveView_SeriesControl.Instance.ClickThirdSeries();
        _series.SelectEffct3();
        Debug.LogError("这里若来就是Bug");
        ModelManager.GetCategoryProducts(_thirdSeriesDic[g].SeriesModel, (productList) =>
        {
            Debug.LogError("这里若来就是Bug");
        });
        // The control calls this when the user goes back to level two, which clears the highlight
        // on this item.
        PaveView_SeriesControl.Instance._RestThirdSeriesEffect = _series.RestSelectEffct3;
    }



    /// <summary>
    /// 实例化系列
    /// </summary>
    /// <param name="parent"></param>
    /// <param name="seriesData"></param>
    /// <param name="seriesItemList"></param>
    /// <param name="clickDel"></param>
    private void _InstSeries(Transform parent, List<GoodsClassItemModel> seriesData, ref Dictionary<GameObject, ProductSeries> seriesItemList, UIEventListener.VoidDelegate clickDel, UITable table)
    {
        // Null data returns without touching the parent. Empty data also changes nothing, so the
        // old children stay as they were.
        if (seriesData == null)
        {
            Debug.LogError(parent + "  系列数据为空");
            return;
        }
        int _seriesCount = seriesData.Count;
        int _childCount = parent.childCount;
        if (_seriesCount > 0)
        {
            if (!parent.gameObject.activeSelf)
            {
                parent.gameObject.SetActive(true);
            }
            // With at least as many entries as children, existing children are reused and the rest
            // are made from the prefab. Example: 3 children and 5 entries rebind children 0 to 2
            // and instantiate items 3 and 4.
            if (_childCount <= _seriesCount)
            {
                for (int i = 0; i < _seriesCount; i++)
                {
                    if (i < _childCount)
                    {
                        GameObject _series = parent.GetChild(i).gameObject;
                        if (!_series.activeSelf)
                        {
                            _series.SetActive(true);
                        }
                        // A reused child gets the click handler only on its first use. Later calls
                        // only rebind its data.
                        if (!seriesItemList.ContainsKey(_series))
                        {
                            UIEventListener.Get(_series).onClick += clickDel;
                            seriesItemList.Add(_series, _series.GetComponent<ProductSeries>());
                        }
                        seriesItemList[_series].SetSeriesInfo1(seriesData[i], seriesData[i].stc_children, i);
                        continue;
                    }
                    _InstSeries(parent, seriesData[i], i, ref seriesItemList, clickDel);

                }
                return;
            }
            // With more children than entries, only the first ones are bound. Example: 5 children
            // and 2 entries bind children 0 and 1 and hide children 2 to 4.
            for (int i = 0; i < _childCount; i++)
            {
                GameObject _series = parent.GetChild(i).gameObject;
                if (i < _seriesCount)
                {
                    if (!_series.activeSelf)
                    {
                        _series.SetActive(true);
                    }
                    if (!seriesItemList.ContainsKey(_series))
                    {
                        UIEventListener.Get(_series).onClick += clickDel;
                        seriesItemList.Add(_series, _series.GetComponent<ProductSeries>());
                    }
                    seriesItemList[_series].SetSeriesInfo1(seriesData[i], seriesData[i].stc_children, i);
                    continue;
                }
                if (_series.activeSelf)
                {
                    _series.SetActive(false);
                }
            }
        }
    }
    private void _InstSeries(Transform parent, GoodsClassItemModel seriesInfo, int index, ref Dictionary<GameObject, ProductSeries> seriesItemList, UIEventListener.VoidDelegate clickDel)
    {
        ProductSeries _series = Instantiate(_seriesPrefab);
        Transform _trans = _series.transform;
        // Position zero is only a start. The table's Reposition call lays the new item out with
        // its siblings.
        _trans.parent = parent;
        _trans.localPosition = Vector3.zero;
        _trans.localScale = Vector3.one;
        UIEventListener.Get(_trans.gameObject).onClick += clickDel;
        _series.SetSeriesInfo1(seriesInfo, seriesInfo.stc_children, index);
        // The object is a fresh instance, so Add cannot meet an existing key.
        seriesItemList.Add(_trans.gameObject, _series);
    }

    private void _InvokeFirstSeriesTable()
    {
        _firstSeriesTable.Reposition();
    }
    private void _InvokeSecendSeriesTable()
    {
        _secendSeriesTable.Reposition();
    }

    private void _InvokeThirdSeriesTable()
    {
        _thirdSeriesTable.Reposition();
    }

    public void SetToFirstSeriesText()
    {
        _lastSeriesName.text = _lastFirst_SeriesName;
    }
}
