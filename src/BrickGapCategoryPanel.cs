/*
 * Loads the seam category list shortly after start-up and shows it in a single-column scroll list.
 * The scroll list calls back into this panel: each new item object is cached with its
 * Series_ShowBg, each shown index is bound to its category model, and a click selects the item and
 * passes its model to clickDel.
 */
using com.sytelor;
using System.Collections.Generic;
using UnityEngine;

public class BrickGapCategoryPanel : MonoBehaviour
{

    [SerializeField]
    private ScrollList_Single _brickGapList;

    private List<SeamCategoryItemModel> _brickGapDataList = new List<SeamCategoryItemModel>();
    private Dictionary<GameObject, Series_ShowBg> _itemList = new Dictionary<GameObject, Series_ShowBg>();

    public System.Action<SeamCategoryItemModel> clickDel;

    void Start()
    {
        // The load runs 0.2 seconds later and is looked up by method name, so renaming _Inst
        // breaks it.
        Invoke("_Inst", 0.2f);
    }

    /// <summary>
    /// 初始化砖缝分类
    /// </summary>
    private void _Inst()
    {
        Debug.Log("实例化砖缝分类");
        ModelInfo.GetSeamCategory((kv) =>
        {
            if (kv.Key && kv.Value != null)
            {
                _brickGapDataList = kv.Value.list;
                _brickGapList.SetItemInfo(_brickGapDataList.Count, _InfoSet, _Click, _CacheComponent, false);
                _brickGapList.RestListTrans();
            }
        }, false);
    }

    /// <summary>
    /// 设置相关信息
    /// </summary>
    private void _InfoSet(Transform t, int i)
    {
        // Expects _CacheComponent to have registered this object first; an unknown object throws.
        var item = _itemList[t.gameObject];
        item.InfoSet(_brickGapDataList[i]);
    }

    /// <summary>
    /// 缓存item中的组件
    /// </summary>
    private void _CacheComponent(GameObject g)
    {
        // Each object can be cached only once; Dictionary.Add throws on a repeated key.
        _itemList.Add(g, g.GetComponent<Series_ShowBg>());
    }

    /// <summary>
    /// 单击
    /// </summary>
    private void _Click(GameObject g)
    {
        Series_ShowBg item = _itemList[g];
        item.Select();

        if (clickDel != null)
        {
            clickDel(item.GetModel);
        }
    }
}
