/*
 * Loads the items of the third company resource category into a WrapContent list. _SetInfo,
 * _ClickProduct and _qualificationsItemListAddComponent are passed to the list as callbacks. A tap
 * starts a zoom of the tapped picture, disables the big-image panels and keeps the tap's arguments
 * in fields. _CreatBigImageListView, given to the zoom view, later enables the panels and passes
 * those arguments to BigImageList. _BackToQualificationsList turns a data index back into its
 * pooled item and marks its border.
 */
using System.Collections.Generic;
using UnityEngine;

public class QualificationsViewModel : MonoBehaviour
{
    [SerializeField]
    private WrapContent _panoramicList;
    private UIPanel _bigPictureListPanel;
    //施工资质数据
    private List<com.sytelor.CompanyResourceItemModel> _qualificationsData = new List<com.sytelor.CompanyResourceItemModel>();
    //施工资质视图列表
    private Dictionary <GameObject,PictureInfo> _qualificationsItemList = new Dictionary<GameObject, PictureInfo>();

    private void Start()
    {
        _InstQualifications();
    }

    private void _InstQualifications()
    {
        com.sytelor.ModelInfo.GetCompanyResourceCategory((KeyValuePair => {
            bool isOk = KeyValuePair.Key;
            com.sytelor.CompanyResourceCategoryResponseModel model = KeyValuePair.Value;
            // Requires at least three categories and a non-null third one; any failure ends in the
            // empty path with a toast.
            if (!isOk || model == null || model.list == null || model.list.Count < 3|| model.list[2] ==null)
            {
                _InitListItem(null);
                return;
            }
            com.sytelor.ModelManager.GetCompanyResourceData(model.list[2], (list => {
                _InitListItem(list);
            }));
        }), false);
    }

    private void _InitListItem(List<com.sytelor.CompanyResourceItemModel> listData)
    {
        int dataCount = 0;
        if (listData == null || listData.Count < 1)
        {
            dataCount = 0;
            com.sytelor.PopupsManager.ShowToast("施工资质没有数据！");
        }
        else
        {
            dataCount = listData.Count;
        }
        // Taken as is, so after a failed load this field is null and the list gets a count of 0.
        _qualificationsData= listData;
        _panoramicList.SetItemInfo(dataCount, _SetInfo, _ClickProduct, _qualificationsItemListAddComponent);
    }

    private void _SetInfo(Transform t, int i)
    {
        PictureInfo picInfo = t.GetComponent<PictureInfo>();
        if (picInfo == null)
        {
            Debug.Log("施工资质Item没有绑定脚本！");
            return;
        }
        picInfo.LoadDefaultImage();
        // Stamped before the request starts, so a late thumbnail can be checked against the row
        // the item now holds.
        picInfo.Index = i;
        _qualificationsData[i].GetThumbnail((image =>
        {
            if (image == null)
                Debug.Log("施工资质没有图片！");
            // A thumbnail that arrives after the item was refilled for another row is dropped.
            if (picInfo.Index != i)
                return;
           picInfo.SetPictureInfo(image, _qualificationsData[i].name, i);
        }));
        picInfo.RollEffct();
    }

    private void _qualificationsItemListAddComponent(GameObject g)
    {
        // Each item object may be added only once, since Dictionary.Add throws on a key it already
        // has.
        _qualificationsItemList.Add(g, g.GetComponent<PictureInfo>());
    }

    private void _ClickProduct(GameObject g)
    {
        PictureInfo pi = g.GetComponent<PictureInfo>();
        pi.SetBorderColor();
        _OpenBigPictureList(pi.UITex, g.transform, pi.Index, ref _qualificationsData, _BackToQualificationsList);
    }


    List<com.sytelor.CompanyResourceItemModel> dataList1;
    int index1;
    BackTransDel backToMinList1;
    UITexture uiTexture1;
    private void _OpenBigPictureList(UITexture uiTexture, Transform t, int index, ref List<com.sytelor.CompanyResourceItemModel> dataList, BackTransDel backToMinList)
    {
        Transform pvt = ViewManager.ShowView(ViewName.PictureZoomView);
        PictureZoomView pzv = pvt.GetComponent<PictureZoomView>();
        pzv.OnImageZoom(uiTexture, t, _CreatBigImageListView, () => { });

        Transform cpt = ViewManager.ShowView(ViewName.BigImageView);
        if (_bigPictureListPanel == null)
        {
            _bigPictureListPanel = cpt.GetComponent<UIPanel>();
        }
        // Kept disabled until _CreatBigImageListView re-enables both panels.
        _bigPictureListPanel.enabled = false;
        BigImageList.Instance.BigPictureListPanel.enabled = false;

        // These hold this tap's values for _CreatBigImageListView, which has no parameters; a
        // newer tap replaces them.
        dataList1 = dataList;
        index1 = index;
        backToMinList1 = backToMinList;
        uiTexture1 = uiTexture;
    }

    private void _CreatBigImageListView()
    {
        _bigPictureListPanel.enabled = true;
        BigImageList.Instance.BigPictureListPanel.enabled = true;
        BigImageList.Instance.SetListData(ref dataList1, index1, backToMinList1, () => { ViewManager.HideView(ViewName.PictureZoomView); com.sytelor.PopupsManager.Close(); }, uiTexture1);
    }

    private Transform _BackToQualificationsList(int index)
    {
        return _BackToList(index, _panoramicList, _qualificationsItemList);
    }

    private Transform _BackToList(int index, WrapContent list, Dictionary<GameObject, PictureInfo> listDic)
    {
        // The data index wraps onto the pool: with 6 items, index 14 picks item 2. The item needs
        // an entry in listDic, or the lookup throws KeyNotFoundException.
        Transform item = list.ItemList[index % list.ItemList.Count];
        list.BackToList(index, item);
        listDic[item.gameObject].SetBorderColor();
        return item;
    }
}
