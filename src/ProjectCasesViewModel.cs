/*
 * Fetches the company resource categories and loads the items of the second one. Their count goes
 * to the WrapContent list along with _SetInfo, _ClickProduct and _ProjectItemListAddComponent as
 * callbacks. A tap zooms the tapped picture and readies the big-image list. The tap's arguments
 * wait in fields until _CreatBigImageListView, handed to the zoom view, passes them to
 * BigImageList. _BackToProjectList maps a data index back to its pooled item.
 */
using System.Collections.Generic;
using UnityEngine;

public class ProjectCasesViewModel : MonoBehaviour
{
    [SerializeField]
    private WrapContent _projectCasesList;
    private UIPanel _bigPictureListPanel;

    //工程案例数据
    private List<com.sytelor.CompanyResourceItemModel> _projectCasesData = new List<com.sytelor.CompanyResourceItemModel>();
    //工程案例视图列表
    private Dictionary<GameObject, PictureInfo> _projectItemList = new Dictionary<GameObject, PictureInfo>();

    private void Start()
    {
        com.sytelor.ModelInfo.GetCompanyResourceCategory((KeyValuePair => {
            bool isOk = KeyValuePair.Key;
            com.sytelor.CompanyResourceCategoryResponseModel model = KeyValuePair.Value;
            // A failed call, a null model or fewer than two categories all take the empty path,
            // which shows a toast.
            if (!isOk || model == null || model.list == null || model.list.Count < 2)
            {
                _InitListItem(null);
                return;
            }
            com.sytelor.ModelManager.GetCompanyResourceData(model.list[1],(list=> {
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
            com.sytelor.PopupsManager.ShowToast("工程案例没有数据！");
        }
        else
        {
            dataCount = listData.Count;
        }
        // Stored as given, so the field is null after a failed load while the list is told the
        // count is 0.
        _projectCasesData = listData;
        _projectCasesList.SetItemInfo(dataCount, _SetInfo, _ClickProduct, _ProjectItemListAddComponent);
    }

    private void _SetInfo(Transform t, int i)
    {
        PictureInfo picInfo = t.GetComponent<PictureInfo>();
        if (picInfo == null)
        {
            Debug.Log("工程案例Item没有绑定脚本");
            return;
        }
        picInfo.LoadDefaultImage();
        // Set before the thumbnail request so the callback can tell whether the item still shows
        // row i.
        picInfo.Index = i;
        _projectCasesData[i].GetThumbnail((image =>
        {
            if(image==null)
                Debug.Log("没有图片！");
            // A thumbnail that arrives after the item was refilled for another row is dropped.
            if (picInfo.Index != i)
                return;
            picInfo.SetPictureInfo(image, _projectCasesData[i].name, i);
        }));
        picInfo.RollEffct();
    }

    private void _ProjectItemListAddComponent(GameObject g)
    {
        // Dictionary.Add throws on a repeated key, so each item object must be registered once.
        _projectItemList.Add(g, g.GetComponent<PictureInfo>());
    }

    private void _ClickProduct(GameObject g)
    {
        PictureInfo pi = g.GetComponent<PictureInfo>();
        pi.SetBorderColor();
        _OpenBigPictureList(pi.UITex, g.transform, pi.Index, ref _projectCasesData, _BackToProjectList);
    }


    List<com.sytelor.CompanyResourceItemModel> dataList1 ;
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
        // Both panels stay off while the zoom plays; _CreatBigImageListView turns them back on.
        _bigPictureListPanel.enabled = false;
        BigImageList.Instance.BigPictureListPanel.enabled = false;

        // _CreatBigImageListView takes no arguments, so these fields carry this tap's values to
        // it; a second tap before it runs overwrites them.
        dataList1 = dataList;
        index1 = index;
        backToMinList1 = backToMinList;
        uiTexture1 = uiTexture;
    }

    private void _CreatBigImageListView()
    {
        _bigPictureListPanel.enabled = true;
        BigImageList.Instance.BigPictureListPanel.enabled = true;
        BigImageList.Instance.SetListData(ref dataList1, index1,backToMinList1, () => { ViewManager.HideView(ViewName.PictureZoomView);com.sytelor.PopupsManager.Close(); }, uiTexture1);
    }

    private Transform _BackToProjectList(int index)
    {
        return _BackToList(index, _projectCasesList, _projectItemList);
    }

    private Transform _BackToList(int index, WrapContent list,Dictionary<GameObject, PictureInfo> listDic)
    {
        // Picks the pooled item by remainder: with 8 items, index 13 gives item 5. That item must
        // be registered in listDic, or the indexer throws KeyNotFoundException.
        Transform product = list.ItemList[index % list.ItemList.Count];
        list.BackToList(index, product);
        listDic[product.gameObject].SetBorderColor();
        return product;
    }
}
