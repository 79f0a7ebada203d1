/*
 * Shows the honour certificate gallery. It fetches the company resource categories, takes the
 * first subcategory of the first category, loads that subcategory's items and feeds them to a
 * recycling WrapContent list. Each pooled list item is mapped to its PictureInfo, which first gets
 * a default image and then the item's thumbnail. Tapping an item starts a zoom from its thumbnail.
 * When the zoom finishes, the big image list is enabled and given the data, the index, and a
 * callback that scrolls the small list back to that index. The big-view parameters are kept in
 * fields between the tap and the zoom-finished callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;

//// 企业资料-Certificate(荣誉证书)
public class CertificateViewModel : MonoBehaviour {

    [SerializeField]
    private UIPanel _CateGroup;

    [Header("--------------- 荣誉证书数据 ----------------")]
    [SerializeField]
    private WrapContent _cateList;// 分类
    /// <summary>
    /// The subcategory whose items are listed; it stays null until the category request succeeds.
    /// </summary>
    private CompanyResourceCategoryItemModel _cateCategoryModel;// 分类CompanyResourceModel
    private List<CompanyResourceItemModel> _cateDataList = new List<CompanyResourceItemModel>(); // 分类列表数据
    /// <summary>
    /// Keys are the pooled WrapContent item objects, registered by _CateItemListAddComponent. The
    /// lookups in _SetItemInfo and _BackToList need every pooled item to be registered here.
    /// </summary>
    private Dictionary<GameObject, PictureInfo> _cateItemList = new Dictionary<GameObject, PictureInfo>();// 分类WrapContent所有的Item

    private UIPanel _bigPictureListPanel;

    // 大图会用到的参数
    private List<CompanyResourceItemModel> dataList1;
    /// <summary>
    /// These fields and dataList1 are stored by _OpenBigPictureList and read only when the zoom
    /// calls _CreatBigImageListView. A second tap before that overwrites them.
    /// </summary>
    private int index1;
    private BackTransDel backToMinList1;
    private UITexture uiTexture1;


    private void Start()
    {
        // Registers the parent Control_Cate as the static LastView before any data loads.
        Control_Cate.LastView = _CateGroup.transform.parent.GetComponent<Control_Cate>();
        Start_Data();
    }

    private void Start_Data()
    {
        ModelInfo.GetCompanyResourceCategory(OnGetCompanyResource);
    }

    // 获取企业资料资源
    private void OnGetCompanyResource(KeyValuePair<bool, CompanyResourceCategoryResponseModel> result)
    {
        // Any failed or empty level calls _GetCateData(null), which shows the no-data toast and
        // sets the list to zero items.
        if (!result.Key || result.Value == null || result.Value.list == null || result.Value.list.Count == 0 ||
            result.Value.list[0].subcategories == null || result.Value.list[0].subcategories.Count == 0)
        {
            _GetCateData(null);
            return;
        }
        // Only the first subcategory of the first category is shown.
        _cateCategoryModel = result.Value.list[0].subcategories[0];
        _InstCate();
    }

    private void _InstCate()
    {
        _InstListInfo(0, _cateCategoryModel, _GetCateData);
    }

    private void _CateInfo(Transform t, int i)
    {
        _SetItemInfo(_cateItemList, _cateDataList, t.gameObject, i);
    }

    private void _CateItemListAddComponent(GameObject g)
    {
        _cateItemList.Add(g, g.GetComponent<PictureInfo>());
    }

    // 荣誉证书点击
    private void _ClickCate(GameObject g)
    {
        var info = g.GetComponent<PictureInfo>();

        info.SetBorderColor();
        // info.Index is the data index set by _SetItemInfo, not the pool slot.
        _OpenBigPictureList(info.UITex, g.transform, info.Index, ref _cateDataList, BackToCateList);
    }

    /// <summary>
    /// listIndex selects which entry of the resource response is checked; the items themselves come
    /// from ModelManager.GetCompanyResourceData for dataCategory. Each failed check logs a message
    /// and returns without calling listData, so the list stays as it was.
    /// </summary>
    private void _InstListInfo(int listIndex, CompanyResourceCategoryItemModel dataCategory, System.Action<List<CompanyResourceItemModel>> listData)
    {
        ModelInfo.GetCompanyResource(result => {
            if (!result.Key || result.Value == null)
            {
                Debug.Log("企业资源没有！");
                return;
            }
            // With listIndex 0, a nonzero Count guarantees that list[listIndex] exists.
            if (result.Value.list == null || result.Value.list.Count == 0 || result.Value.list[listIndex] == null ||
                result.Value.list[listIndex].resource_list == null || result.Value.list[listIndex].resource_list.Count == 0)
            {
                Debug.Log("ModelInfo.GetCompanyResource的" + listIndex + "没有数据");
                return;
            }
            if (dataCategory == null)
            {
                Debug.Log(dataCategory + " 分类没有数据！");
                return;
            }

            ModelManager.GetCompanyResourceData(dataCategory, list => { listData(list); });
        });
    }

    // 获取企业资料资源列表
    private void _GetCateData(List<CompanyResourceItemModel> list)
    {
        _GetData(list, ref _cateDataList, _cateList, _CateInfo, _ClickCate, _CateItemListAddComponent);
    }

    private void _GetData(List<CompanyResourceItemModel> list, ref List<CompanyResourceItemModel> recoderData, WrapContent scrollingList, System.Action<Transform, int> setItemInfo, 
        UIEventListener.VoidDelegate clickEvent, System.Action<GameObject> addComponent)
    {
        int count = 0;
        // A null list and an empty list both give a count of 0 and a toast.
        if (list == null || list.Count < 1)
        {
            count = 0;
            PopupsManager.ShowToast("荣誉证书没有数据！", 2);
        }
        else count = list.Count;
        // Assigned through ref, so the caller's field (here _cateDataList) is replaced, even with
        // null.
        recoderData = list;
        // 初始化UI列表
        scrollingList.SetItemInfo(count, setItemInfo, clickEvent, addComponent);
    }

    private void _SetItemInfo(Dictionary<GameObject, PictureInfo> itemList, List<CompanyResourceItemModel> listData, GameObject item, int index)
    {
        // The Dictionary indexer throws KeyNotFoundException if this item was never registered
        // through addComponent.
        var info = itemList[item];
        info.LoadDefaultImage();
        // The thumbnail may arrive after the item has been recycled for another index; it is then
        // dropped. The default image is loaded first so old content is never shown while it waits.
        info.Index = index;
        listData[index].GetThumbnail(image => { 
            // A missing thumbnail falls back to the shared default image, and the item's name is
            // still set.
            if (image == null) image = Manager.DefaultImage;
            if (info.Index != index) return;
            info.SetPictureInfo(image, listData[index].name, index);
        });
        info.RollEffct();
    }


    static System.Action nn, np;

    private void _OpenBigPictureList(UITexture uiTexture, Transform t, int index, ref List<CompanyResourceItemModel> dataList, BackTransDel backToMinList)
    {
        Transform picZoomTf = ViewManager.ShowView(ViewName.PictureZoomView, Vector3.zero);
        PictureZoomView zoom = picZoomTf.GetComponent<PictureZoomView>();
        // _CreatBigImageListView is passed as the callback the zoom calls when it finishes.
        zoom.OnImageZoom(uiTexture, t, _CreatBigImageListView, delegate () { });

        Transform bigImgTf = ViewManager.ShowView(ViewName.BigImageView, Vector3.zero);
        if (_bigPictureListPanel == null) _bigPictureListPanel = bigImgTf.GetComponent<UIPanel>();
        // Both big-image panels stay disabled during the zoom and are enabled again in
        // _CreatBigImageListView.
        _bigPictureListPanel.enabled = false;
        BigImageList.Instance.BigPictureListPanel.enabled = false;

        dataList1 = dataList;
        index1 = index;
        backToMinList1 = backToMinList;
        uiTexture1 = uiTexture;
    }

    private Transform BackToCateList(int index)
    {
        return _BackToList(index, _cateList, _cateItemList);
    }

    private Transform _BackToList(int index, WrapContent list, Dictionary<GameObject, PictureInfo> listDic)
    {
        // A data index maps to the pool slot index modulo pool size; for example, index 13 with 6
        // pooled items gives slot 1.
        var t = list.ItemList[index % list.ItemList.Count];
        list.BackToList(index, t);

        listDic[t.gameObject].SetBorderColor();
        return t;
    }

    private void _CreatBigImageListView()
    {
        _bigPictureListPanel.enabled = true;
        BigImageList.Instance.BigPictureListPanel.enabled = true;
        // The close callback hides the zoom view and closes any popups.
        BigImageList.Instance.SetListData(ref dataList1, index1, backToMinList1, delegate ()
        {
            ViewManager.HideView(ViewName.PictureZoomView);
            PopupsManager.Close();
        }, uiTexture1);
    }

}
