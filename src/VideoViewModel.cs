/*
 * Loads the company resource categories, takes the fourth one and fetches its items. The items
 * feed a wrap list that fills each reused item object with a thumbnail and name, and clicking an
 * item plays its video. Any failure along the way shows an empty list with a toast.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;

public class VideoViewModel : MonoBehaviour {

  #region 成员
  [SerializeField]
  private WrapContent _videoList;
  private List<CompanyResourceItemModel> _videoData = new List<CompanyResourceItemModel>();
  Dictionary<GameObject, CompanyResourceItemModel> _videlDataList = new Dictionary<GameObject, CompanyResourceItemModel>();
  #endregion

  #region function

  void Start()
  {
    _InstVideo();
  }

  /// <summary>
  /// 实例化视频资源列表
  /// </summary>
  void _InstVideo()
  {
    ModelInfo.GetCompanyResourceCategory((keyValue) => { //所有类型
      bool isSuccess = keyValue.Key;
      var model = keyValue.Value;
      if (!isSuccess || model == null || model.list == null || model.list.Count < 4 || model.list[3] == null)
      {
        _InitListItem(null); 
        return;
      }

      ModelManager.GetCompanyResourceData(model.list[3], (listData) => {
        _InitListItem(listData);
      });
    });
  }

  void _InitListItem(List<CompanyResourceItemModel> listData)
  {
    int itemCount = 0;
    if (listData == null || listData.Count < 1)
    {
      itemCount = 0;
      PopupsManager.ShowToast("视频资源没有数据！", 2f);
    }
    else
    {
      itemCount = listData.Count;
    }
    _videoData = listData;
    // The wrap list asks for items by index through _SetInfo and reports clicks through
    // _ClickProduct.
    _videoList.SetItemInfo(itemCount, _SetInfo, _ClickProduct);
  }

  void _SetInfo(Transform t, int i)
  {
    var picInfo = t.GetComponent<PictureInfo>();
    if (picInfo == null)
    {
      Debug.Log("视频没有绑定脚本！");
      return;
    }
    if (_videoData == null || _videoData.Count < 1)
    {
      Debug.Log("没有视频数据！"); return;
    }
    picInfo.LoadDefaultImage();
    // Item objects are reused by the wrap list, so each fill maps the object to the video it now
    // shows.
    _videlDataList[t.gameObject] = _videoData[i];
    picInfo.Index = i;
    _videoData[i].GetThumbnail((image) => { 
      if (image == null)
      {
        Debug.Log("视频资源没有图片！");
      }
      // A thumbnail that arrives after the object was refilled for another video is dropped.
      if (picInfo.Index != i)
        return;
      picInfo.SetPictureInfo(image, _videoData[i].name,i);
    });
    picInfo.RollEffct();

  }

  void _ClickProduct(GameObject g)
  {
    g.GetComponent<PictureInfo>().SetBorderColor();
    // This relies on _SetInfo having mapped the clicked object to a video first.
    _videlDataList[g].PlayVideo();
  }
  #endregion
}
