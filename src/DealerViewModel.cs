/*
 * Dealer directory panel. At Start it asks for company agency data and builds a dropdown of area
 * names from the response. It then lists the dealers of the first area. The current-area button
 * toggles the dropdown's scale tweens. Picking an area closes the dropdown and rebuilds the
 * address list from recoderAddressList, which is keyed by the label object that was clicked. The
 * dropdown background's height comes from the summed label heights and stops at a maximum, where a
 * scrollbar is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
/// 经销商
/// </summary>
public class DealerViewModel : MonoBehaviour {

    [SerializeField]
    private GameObject _currentAreaBtn;
    [SerializeField]
    private UILabel _areaName;
    [SerializeField]
    private TweenScale _areaNameTween;
    [SerializeField]
    private TweenScale _areaNameBgTween;
    [SerializeField]
    private Transform _areaNameParent;
    [SerializeField]
    private UITable _areaNameTabel;
    [SerializeField]
    private UIScrollView _areaNameScroll;
    [SerializeField]
    private UISprite _areaListBtnBg;
    [SerializeField]
    private GameObject _areaListBtnScrollBar;
    [SerializeField]
    private int _areaListBtnBgMaxHeight = 728;
    [Header(" ------- 地址 -----------")]
    [SerializeField]
    private UILabel _dealerAddressPrefab;
    [SerializeField]
    private Transform _dealerAddressParent;

    private Transform _lastAreaName;
    private UILabel _currentAreaName;
    private UIPanel _areaNamePanel;
    private bool _isOpenedAreaNameList;//false
    /// <summary>
    /// Running sum of the label heights. InstAreaName fills it in, and the background-height
    /// formula reads it.
    /// </summary>
    private float areaNamesHeight;
    private GameObject _lastAddress;
    private Dictionary<GameObject, List<CompanyAgencyItemModel>> recoderAddressList = new Dictionary<GameObject, List<CompanyAgencyItemModel>>();//记录地区的地址

    private void Start() {
        // The current-area button must have a child named "Name" carrying a UILabel.
        _currentAreaName = _currentAreaBtn.transform.Find("Name").GetComponent<UILabel>();
        _areaNamePanel = _areaNameScroll.panel;
        UIEventListener.Get(_currentAreaBtn).onClick += _OpenAreaNameList;
        _SetAreaListBtn();
    }

    private void _SetAreaListBtn() {
        ModelInfo.GetCompanyAgency((keyValue) => {
            var code = keyValue.Key;
            var response = keyValue.Value;
            // A failed call, a missing body, a missing list or an empty list only shows a toast.
            // Nothing is built in that case.
            if (!code || response == null || response.list == null || response.list.Count < 1) {
                PopupsManager.ShowToast("经销商网络数据为空！", 2);
                return;
            }
            _currentAreaName.text = response.list[0].area;

            int count = response.list.Count;
            InstAreaName(response.list);
            // Example: 3 areas, areaNamesHeight 120, padding.y 5 gives 6 + 120 + 3*5*2 = 156.
            int btnBgHeight = 6 + (int)(areaNamesHeight + count * _areaNameTabel.padding.y * 2f);

            // Past the maximum the height is capped and the scrollbar is switched on.
            if (btnBgHeight > _areaListBtnBgMaxHeight) {
                btnBgHeight = _areaListBtnBgMaxHeight;
                _areaListBtnScrollBar.SetActive(true);
            }
            _areaListBtnBg.height = btnBgHeight;
            // _lastAddress is still null here, so the first click on the first area rebuilds this
            // same list once.
            _InstDealerAddress(response.list[0].area_list);
        }, false);
    }

    private void _OpenAreaNameList(GameObject g) {
        if (!_isOpenedAreaNameList) {
            _areaNameTween.Play(true);
            _areaNameBgTween.Play(true);
            _areaNameTabel.repositionNow = true;
            _areaNameScroll.ResetPosition();
            // Repositions a second time 0.2 s later, after the open tween has had time to start.
            Invoke("_Invoke", 0.2f);
        }
        else {
            _areaNameTween.Play(false);
            _areaNameBgTween.Play(false);
        }
        _isOpenedAreaNameList = !_isOpenedAreaNameList;
    }

    private void _Invoke() {
        _areaNameTabel.repositionNow = true;
        _areaNameScroll.ResetPosition();
    }

    /// <summary>
    /// 添加工艺地区
    /// </summary>
    /// <param name="nameList"></param>
    private void InstAreaName(List<CompanyAgencyDictItemModel> nameList) {
        for (int i = 0; i < nameList.Count; i++) {
            var go = Instantiate(_areaName);
            Transform trans = go.transform;
            trans.parent = _areaNameParent;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            go.text = nameList[i].area;
            UIEventListener.Get(trans.gameObject).onClick += _ClickAreaName;
            // Each key is a freshly instantiated label, so keys never repeat within one build.
            recoderAddressList.Add(trans.gameObject, nameList[i].area_list);

            var underline = trans.Find("UnderLine");
            // Each label adds the distance down to its underline plus 2. An underline at y = -38
            // adds 40.
            areaNamesHeight += -underline.localPosition.y + 2;
            // The last area gets no underline. Then _ColoseParent collapses the dropdown to zero
            // height and makes its panel visible, so the list starts closed.
            if (i == nameList.Count - 1) {
                underline.gameObject.SetActive(false);
                Invoke("_ColoseParent", 0.2f);
            }
        }
        _areaNameTabel.repositionNow = true;
        _areaNameScroll.ResetPosition();
    }

    /// <summary>
    /// 点击某地区
    /// </summary>
    /// <param name="g"></param>
    private void _ClickAreaName(GameObject g) {
        // Clears the open flag even when the same area is clicked again, because the list closes
        // in both cases.
        _isOpenedAreaNameList = false;
        _areaNameTween.Play(false);
        _areaNameBgTween.Play(false);
        // Clicking the area already shown skips the rebuild.
        if (g == _lastAddress) {
            return;
        }
        _lastAddress = g;
        _currentAreaName.text = g.GetComponent<UILabel>().text;
        _InstDealerAddress(recoderAddressList[g]);
    }

    private void _ColoseParent() {
        // A Y scale of 0 is the tween's closed state.
        _areaNameTween.transform.localScale = new Vector3(1f, 0f, 1f);
        _areaNamePanel.alpha = 1f;
    }

    /// <summary>
    /// 添加工艺地址
    /// </summary>
    /// <param name="addressList"></param>
    private void _InstDealerAddress(List<CompanyAgencyItemModel> addressList) {
        int childcount = _dealerAddressParent.childCount;
        if (childcount > 0) {
            for (int i = 0; i < childcount; i++) {
                // Hidden at once, as the table leaves inactive children out and a destroy waits for
                // the end of the frame.
                _dealerAddressParent.GetChild(i).gameObject.SetActive(false);
                Destroy(_dealerAddressParent.GetChild(i).gameObject);
            }
        }
        // Old entries have already been removed, so a null list leaves the address area empty.
        if (addressList == null) {
            Debug.Log("地址数据为空");
            return;
        }

        int count = addressList.Count;
        if (count < 1) {
            return;
        }
        for (int i = 0; i < count; i++) {
            var go = Instantiate(_dealerAddressPrefab);
            Transform trans = go.transform;
            trans.parent = _dealerAddressParent;
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            CompanyAgencyItemModel dealerModel = addressList[i];
            // Each entry shows three lines: name, address and mobile.
            go.text = dealerModel.name + "\n" + dealerModel.address + "\n" + dealerModel.mobile;
        }
        // The table is positioned now, in the same frame the children were added.
        _dealerAddressParent.GetComponent<UITable>().Reposition();
    }
}
