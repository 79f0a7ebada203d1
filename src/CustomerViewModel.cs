/*
 * Shows the customer list. At start it loads guests from ModelInfo.GetGuest and lays them out
 * under a UIGrid, reusing existing row objects, creating more from the prefab when needed and
 * hiding any extras. Each change in the search box refetches the whole list and shows only guests
 * whose name or mobile number contains the typed text. A static _Instance lets the add-guest view
 * append a newly created guest, and the header buttons open that view or return home.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;

public class CustomerViewModel : MonoBehaviour {

    /// <summary>
    /// Set in Awake; AddGuestViewModel uses it to append newly added guests.
    /// </summary>
    public static CustomerViewModel _Instance;

    [SerializeField]
    private GameObject _back;
    [SerializeField]
    private Transform _guestListParent;
    [SerializeField]
    private Guest _guestPrefab;
    [SerializeField]
    private GameObject _openAddGuest;
    [SerializeField]
    private UIInput _search;

    private UIGrid _mGuestListGrid;
    /// <summary>
    /// Fetched from the parent on first use and cached.
    /// </summary>
    private UIGrid _guestListGrid
    {
        get
        {
            if (_mGuestListGrid == null) _mGuestListGrid = _guestListParent.GetComponent<UIGrid>();
            return _mGuestListGrid;
        }
    }

    private void Awake()
    {
        _Instance = this;
    }

    void Start () {
        UIEventListener.Get(_back).onClick += _OnBack;
        UIEventListener.Get(_openAddGuest).onClick += _OnOpenAddGuest;
        EventDelegate.Add(_search.onChange, _OnSearch);

        ModelInfo.GetGuest(result => {
            if (!result.Key)
            {
                PopupsManager.ShowToast("获取客户失败！", 2);
                _guestListParent.gameObject.SetActive(false);
                return;
            }
            var response = result.Value;
            if(response == null || response.list == null || response.list.Count < 1)
            {
                PopupsManager.ShowToast("没有客户数据！", 2);
                _guestListParent.gameObject.SetActive(false);
                return;
            }
            _guestListParent.gameObject.SetActive(true);
            _InstGuest(result.Value.list);
        });
	}

    /// <summary>
    /// Rows are matched to data by child index: existing children are refilled and activated,
    /// surplus children are hidden, and new rows are created only when there are more guests than
    /// children. For example, 3 children and 5 guests means 3 refilled and 2 created; 5 children
    /// and 2 guests means 2 refilled and 3 hidden.
    /// </summary>
    private void _InstGuest(List<GuestItemModel> guestList)
    {
        int rowCount = _guestListParent.childCount;
        // 数据数
        int guestCount = guestList.Count;

        // 数据数大于或等于物体数
        if(guestCount >= rowCount)
        {
            for (int i = 0; i < guestCount; i++)
            {
                // 小于，填充数据
                if (i < rowCount)
                {
                    Transform tf0 = _guestListParent.GetChild(i);
                    tf0.gameObject.SetActive(true);
                    tf0.GetComponent<Guest>().SetGuestInfo(guestList[i], i);
                }
                // 大余，填充数据及实例化物体
                else
                {
                    Guest guest = Instantiate(_guestPrefab);
                    Transform tf = guest.transform;
                    // Assigning parent keeps the world transform, so the local scale is reset to
                    // one afterwards.
                    tf.parent = _guestListParent;
                    tf.localScale = Vector3.one;
                    guest.SetGuestInfo(guestList[i], i);
                }
            }
        }
        // 数据数量小于物体数
        else
        {
            for (int i = 0; i < rowCount; i++)
            {
                Transform tf0 = _guestListParent.GetChild(i);
                // 小于，填充数据
                if (i < guestCount)
                {
                    tf0.gameObject.SetActive(true);
                    tf0.GetComponent<Guest>().SetGuestInfo(guestList[i], i);
                }
                // 大于，隐藏物体
                else
                {
                    tf0.gameObject.SetActive(false);
                }
            }
        }

        // Lays the rows out again after the activation and creation changes above.
        _guestListGrid.Reposition();
    }

    public void AddGuest(GuestItemModel guestModel)
    {
        _guestListParent.gameObject.SetActive(true);
        Guest guest = Instantiate(_guestPrefab);
        Transform tf = guest.transform;
        tf.parent = _guestListParent;
        tf.localScale = Vector3.one;
        tf.localPosition = Vector3.zero;
        // The new row is given index 0, and OnAddGuest is called after its data is set.
        guest.SetGuestInfo(guestModel, 0);
        guest.OnAddGuest();
    }

    private void _OnBack(GameObject g)
    {
        ViewManager.ShowView(ViewName.HomeView, Vector3.zero);
        ViewManager.DeleView(ViewName.CustomerView);
    }

    private void _OnOpenAddGuest(GameObject g)
    {
        ViewManager.ShowView(ViewName.AddGuestView, Vector3.zero);
    }

    /// <summary>
    /// Each change sends a new request, and the filter uses the search text as it is when the reply
    /// arrives.
    /// </summary>
    private void _OnSearch()
    {
        ModelInfo.GetGuest(result => {
            if (!result.Key)
            {
                PopupsManager.ShowToast("获取客户失败！", 2);
                return;
            }
            var response = result.Value;
            if (response == null || response.list == null || response.list.Count < 1)
            {
                PopupsManager.ShowToast("没有客户数据！", 2);
                return;
            }

            var list = result.Value.list;
            List<GuestItemModel> matches = new List<GuestItemModel>();
            foreach (var cell in list)
            {
                // Contains is case-sensitive, and an empty search string matches every guest.
                if (cell.guest_name.Contains(_search.value))
                {
                    matches.Add(cell);
                    continue;
                }
                if (cell.guest_mobile.Contains(_search.value))
                {
                    matches.Add(cell);
                    continue;
                }
            }
            // Zero matches still reach _InstGuest, which then hides every existing row.
            _guestListParent.gameObject.SetActive(true);
            _InstGuest(matches);
        });
    }

}
