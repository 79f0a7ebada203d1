/*
 * Product list on the interaction screen: Start loads every product by searching with an empty
 * string, and a click marks the item, makes its model current and passes it to _selectProduct.
 */
using System;
using UnityEngine;
using com.sytelor;

//交互界面的产品列表：PaveViewModel 的产品部分（搜索、收藏），选中的产品交给铺贴面板
public class ProductPanel : PaveViewModel
{
    public static ProductPanel _Instance;

    public Action<GoodsCommonItemModel> _selectProduct;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    void Start()
    {
        _Start_Product();
        ModelManager.GetSearchInAllProducts(string.Empty, InstProduct);
    }

    //点选或拖出产品
    public override void _ClickProduct(GameObject g)
    {
        _currentProductItem = _productItemList[g];
        _currentProductItem.SelectEffct2();
        _currentProduct = _currentProductItem.ProductModel;
        _selectProduct(_currentProduct);
    }
}
