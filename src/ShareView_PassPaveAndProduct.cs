/*
 * Fills a pave view and up to four product slots; _productList needs at least four entries.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class ShareView_PassPaveAndProduct : MonoBehaviour {

  #region 成员
  [SerializeField]
  private Pave _pave;
  [SerializeField]
  private List<Product> _productList;
  #endregion

  public void SetPassPaveAndProduct(PavingTypeItemModel paveModel,List<GoodsCommonItemModel> product)
  {
    _pave.SetPaveInfo1(paveModel);
    int count = product.Count;
    // With 2 products, slots 0 and 1 are filled and slots 2 and 3 are hidden. With 6 products,
    // only the first four are shown.
    count = count > 4 ? 4 : count;
    for (int i = 0; i < 4; i++)
    {
      if (i < count)
      {
        this._productList[i].SetProductInfo(product[i]);
      }
      else
      {
        this._productList[i].gameObject.SetActive(false);
      }
    }
  }
}
