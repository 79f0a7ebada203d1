/*
 * Drives a three-level product category browser built on WrapContent lists. Start hands
 * SetToFirstSeriesText to PaveView_SeriesControl, and one second later the first level is loaded
 * from the server. Clicking an item that has children fills the next list and asks
 * PaveView_SeriesControl to slide to that column. Each level pairs a data list with a dictionary
 * that maps an item GameObject to its ProductSeries. WrapContent fills that dictionary through the
 * add callback, and the fill callback binds item i to entry i of the data list.
 */
using com.sytelor;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PaveView_ProductAndSeries : MonoBehaviour
{
    [HeaderAttribute("------------- 系列 --------------")]
    [SerializeField]
    private WrapContent _FirstList;
    [SerializeField]
    private WrapContent _SecendList;
    [SerializeField]
    private WrapContent _ThirdList;

    [SerializeField]
    private UILabel _lastSeriesName;

    [SerializeField]
    private GameObject _backLastSeries;
    [SerializeField]
    private GameObject _productSeriesText;

    /// <summary>
    /// First-level data from the server. FiestSeriesInfo indexes it with the item index that
    /// WrapContent passes in.
    /// </summary>
    private List<GoodsClassItemModel> _firstSeriesList = new List<GoodsClassItemModel>();

    /// <summary>
    /// Filled by _AddFirstSeriesComponent. Lookups use the indexer, so each item must be registered
    /// before WrapContent asks to fill it or click it.
    /// </summary>
    private Dictionary<GameObject, ProductSeries> _firstSeriesItemList = new Dictionary<GameObject, ProductSeries>();

    private List<GoodsClassItemModel> _secendSeriesList = new List<GoodsClassItemModel>();

    private Dictionary<GameObject, ProductSeries> _secendSeriesItemList = new Dictionary<GameObject, ProductSeries>();

    private Dictionary<GameObject, ProductSeries> _thirdProductSeries = new Dictionary<GameObject, ProductSeries>();

    private List<GoodsClassItemModel> _thirdSeriesDataList = new List<GoodsClassItemModel>();

    /// <summary>
    /// Name of the last clicked first-level item. SetToFirstSeriesText puts it back into the header
    /// when the user returns from level three to level two.
    /// </summary>
    private string _lastFirst_SeriesName;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy. Other scripts reach the live view through it.
    /// </summary>
    public static PaveView_ProductAndSeries Instance;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        Instance = null;
    }


    private void Start()
    {
        if (PaveView_SeriesControl.Instance != null)
        {
            // Awake runs on every active object before any Start, so the control's Instance is
            // already set here when it exists in the scene.
            PaveView_SeriesControl.Instance._SetToFirstSeriesText = SetToFirstSeriesText;
        }
        // Invoke finds the method by its name string, so renaming _InvokeInstFirstSeries without
        // changing this string stops the first level from loading.
        Invoke("_InvokeInstFirstSeries",1.0f);
    }

    /// <summary>
    /// 进入页面先添加第一个系列.
    /// </summary>
    private void _InvokeInstFirstSeries()
    {
        ModelInfo.GetGoodsClass((keyValue) => {
            bool request = keyValue.Key;
            GoodsClassResponseModel data = keyValue.Value;
            // A failed request or a missing body leaves every list empty.
            if (!request || data == null)
            {
                Debug.Log("第一级系列数据为空!");
                return;
            }
            // From here on the first level shows exactly the server list; an empty list has no first
            // category to preload.
            _firstSeriesList = data.list;

            //实例化系列一
            _FirstList.SetItemInfo(_firstSeriesList.Count, FiestSeriesInfo, _ClickFirstSeries, _AddFirstSeriesComponent);
            if (data.list.Count < 1) return;
            ModelManager.GetCategoryProducts(data.list[0],(productList) =>{
               Debug.LogError("这里若来就是Bug");
            });
        });
    }

    /// <summary>
    /// 赋值第一级系列-
    /// </summary>
    /// <param name="t"></param>
    /// <param name="i"></param>
    public void FiestSeriesInfo(Transform t, int i)
    {
        ProductSeries _series = _firstSeriesItemList[t.gameObject];
        // This branch is taken only when the item is registered but has no ProductSeries
        // component, because GetComponent then stored null. An item that was never registered
        // makes the indexer throw before this check.
        if (_series == null)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        _series.SetSeriesInfo1(_firstSeriesList[i], _firstSeriesList[i].stc_children, i);
    }


    /// <summary>
    /// 添加第一级系列组件.,点击功能
    /// </summary>
    /// <param name="g"></param>
    private void _AddFirstSeriesComponent(GameObject g)
    {
        _firstSeriesItemList.Add(g,g.GetComponent<ProductSeries>());
    }

    private void _ClickFirstSeries(GameObject g)
    {
        Debug.LogError("这里若来就是Bug");
        ProductSeries _series = _firstSeriesItemList[g];
        _series.SelectEffct1();
        Debug.LogError("这里若来就是Bug");
        // A category with no children only shows the selection effect. The view stays on the first
        // column.
        if (_series._ChildList == null)
        {
            return;
        }
        _lastSeriesName.text = _series.Name.text;
        _lastFirst_SeriesName = _series.Name.text;
        _backLastSeries.SetActive(true);
        _productSeriesText.SetActive(false);
        // The control slides from 0 to its second-column position and sets its back button to
        // return to level one.
        PaveView_SeriesControl.Instance.ClickFirstSeries();

        // This must be assigned before SetItemInfo, because SecendSeriesInfo reads
        // _secendSeriesList while the list is being filled.
        _secendSeriesList = _series._ChildList;
     
        _SecendList.SetItemInfo(_series._ChildList.Count, SecendSeriesInfo, _ClickSecendSeries, _AddSecendSeriesComponent);

    }

  

    public void SecendSeriesInfo(Transform t, int i)
    {

        ProductSeries _series = _secendSeriesItemList[t.gameObject];
        if (_series == null)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        _series.SetSeriesInfo1(_secendSeriesList[i], _secendSeriesList[i].stc_children, i);
    }


    private void _AddSecendSeriesComponent(GameObject g)
    {
        _secendSeriesItemList.Add(g, g.GetComponent<ProductSeries>());
    }


    private void  _ClickSecendSeries(GameObject g)
    {
        ProductSeries _series = _secendSeriesItemList[g];
        _series.SelectEffct1();
        // Products for the clicked category are requested whether or not it has children.
        ModelManager.GetCategoryProducts(_series.SeriesModel, (productList) =>
        {
            
        });
        Debug.LogError("这里若来就是Bug");
        if (_series._ChildList == null)
        {
            return;
        }
        // The header now shows the level-two name. The back step to level two restores the
        // level-one name through SetToFirstSeriesText.
        _lastSeriesName.text = _series.Name.text;
        PaveView_SeriesControl.Instance.ClickSecendSeries();

        // The control calls this when the user goes back to level one, which clears this item's
        // highlight.
        PaveView_SeriesControl.Instance._RestSecendSeriesEffect = _series.RestSelectEffct3;
        // As on level two, the data list is replaced before SetItemInfo so that ThirdSeriesInfo
        // binds against the new children.
        _thirdSeriesDataList = _series._ChildList;
  
        _ThirdList.SetItemInfo(_series._ChildList.Count, ThirdSeriesInfo, _ClickThirdSeries, _AddThirdSeriesComponent);
    }

    private void _AddThirdSeriesComponent(GameObject g)
    {
        _thirdProductSeries.Add(g,g.GetComponent<ProductSeries>());
    }

    public void ThirdSeriesInfo(Transform t, int i)
    {

        ProductSeries _series = _thirdProductSeries[t.gameObject];
        if (_series == null)
        {
            Debug.LogError("没有添加 ItemInfo 组件");
            return;
        }
        _series.SetSeriesInfo1(_thirdSeriesDataList[i], _thirdSeriesDataList[i].stc_children, i);
    }


    private void _ClickThirdSeries(GameObject g)
    {
        ProductSeries _series = _thirdProductSeries[g];
        Debug.Log(_series.Name.text);
        _series.SelectEffct1();
        // Level three is the last level: a click only selects the item, requests its products and
        // replays the control's slide at the third position.
        ModelManager.GetCategoryProducts(_series.SeriesModel, (productList) =>
        {
            Debug.LogError("这里若来就是Bug");
        });
        Debug.LogError("这里若来就是Bug");
        PaveView_SeriesControl.Instance.ClickThirdSeries();
        // The control calls this when the user goes back to level two, which clears this item's
        // highlight.
        PaveView_SeriesControl.Instance._RestThirdSeriesEffect = _series.RestSelectEffct3;
    }

    public void BackToFirstSeries()
    {
        _backLastSeries.SetActive(false);
        _productSeriesText.SetActive(true);
    }

    public void SetToFirstSeriesText()
    {
        _lastSeriesName.text = _lastFirst_SeriesName;
    }
}
