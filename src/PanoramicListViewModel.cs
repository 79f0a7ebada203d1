/*
 * Shows the panorama list. Start shows a loading toast and, 0.2 seconds later, requests the
 * company panorama data. The callback stores the list, sizes the WrapContent and closes the popup.
 * _SetInfo and _ClickProduct are handed to WrapContent as the row fill and click callbacks, and
 * each works through the row's Panoramic component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

//全景视频列表
public class PanoramicListViewModel : MonoBehaviour
{
    //返回
    [SerializeField]
    private GameObject _Back;
    //全景视频列表
    [SerializeField]
    private WrapContent _panoramicList;
    //全景视频列表数据
    private List<CompanyPanoramaItemModel> panoramicListData = new List<CompanyPanoramaItemModel>();

    void Start ()
    {
        PopupsManager.ShowToastLongTime("正在加载，请稍后……");
        Invoke("_InstPanoramic", 0.2f);
        UIEventListener.Get(_Back).onClick += OnBack;
    }
    
    //返回
    private void OnBack(GameObject g)
    {
        PopupsManager.ShowLoading();
        // Unloads unused resources and forces a garbage collection behind a loading popup, then
        // waits 0.5 seconds before switching back to the home view.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        Invoke("_InvokeBack", 0.5f);
    }

    private void _InvokeBack()
    {
        PopupsManager.Close();
        ViewManager.ShowView(ViewName.HomeView);
        ViewManager.DeleView(ViewName.PanoramicListView);
    }

    //加载全景视频基本信息
    private void _InstPanoramic()
    {
        ModelInfo.GetCompanyPanorama((keyValue) =>
        {
            bool success = keyValue.Key;
            CompanyPanoramaResponseModel panorama = keyValue.Value;

            int maxCount = 0;

            // A failed request, a null response or an empty list gives a count of zero, so the
            // list is built empty.
            if (!success || panorama == null)
            {
                Debug.LogError("全景没有数据！");
                maxCount = 0;
            }
            else if (panorama.list == null || panorama.list.Count == 0)
            {
                Debug.Log("全景数据有问题！");
                maxCount = 0;
            }
            else
            {
                maxCount = panorama.list.Count;
            }

            panoramicListData = panorama != null ? panorama.list : null;
            _panoramicList.SetItemInfo(maxCount, _SetInfo, _ClickProduct, null, false);
            PopupsManager.Close();
        }, false);
    }

    //设置全景视频基本信息
    private void _SetInfo(Transform t, int i)
    {
        // Returns early for rows requested while the data is null or empty.
        if (panoramicListData == null || panoramicListData.Count < 1)
        {
            Debug.Log("全景没数据！");
            return;
        }

        //设置全景视频基本信息
        Panoramic panoramic = t.GetComponent<Panoramic>();
        panoramic.SetPanoramicVideoInfo(panoramicListData[i], i);
        panoramic.RollingItem();
    }

    //点击全景视频
    private void _ClickProduct(GameObject g)
    {
        //选择全景视频
        Panoramic panoramic = g.GetComponent<Panoramic>();
        panoramic.ClickItem();
    }
}
