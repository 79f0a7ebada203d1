/*
 * Builds and caches the paving-category tabs and paving-style items for a product, one tab table
 * per product type string. GetPaveSeries hides the previous type's table and either re-shows a
 * cached table or fetches categories through ModelManager, instantiating a table and one
 * PaveSeries per category. Clicking a category, or selecting the first one, calls _InstPave, which
 * fetches styles and fills a pool of Pave children, selecting the first and storing it in
 * PavingManager.PavingTypeItem. The open/close tween of the group is guarded by two flags so it
 * plays only on a real state change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

/// <summary>
///     为了适应所有平台
/// </summary>
public class PaveView_PaveAll : MonoBehaviour
{
    [Header("------------ 新的铺贴样式，不区分平台 -------------")]
    public static PaveView_PaveAll _Instance;
    [SerializeField] private UITable _paveParent;
    [SerializeField] private Pave _pavePrefab;
    private SpringPanel _mPaveSpring;
    private UIScrollView _mScrollView;

    /// <summary>
    /// Every category table ever built, each named by its product type string; _SwitchPave finds
    /// cached tables by that name.
    /// </summary>
    private List<GameObject> _paveCategoryParentList = new List<GameObject>();
    /// <summary>
    /// Maps a product type string to the PaveSeries built for its first category, so a reused table
    /// can reselect it. Keys come from the table name and are added with Add, so each type string
    /// may be added only once.
    /// </summary>
    private Dictionary<string, PaveSeries> _paveCategoryFirstItem = new Dictionary<string, PaveSeries>();

    [SerializeField] private Transform _allPaveSeriesParent;
    [SerializeField] private UITable _paveCategoryParentPrefab;
    [SerializeField] private PaveSeries _paveSeries;
    private UITable _paveCategoryTable;
    /// <summary>
    /// 铺贴弹出框动画
    /// </summary>
	[SerializeField] private TweenPosition _openPaveGroup;
	private bool _isOpenedPaveGroup;
	/// <summary>
	/// The two flags are kept opposite; starting closed means ClosePaveGroup does nothing until the
	/// group has been opened once.
	/// </summary>
	private bool _isClosePaveGroup = true;
	/// <summary>
	/// The type currently shown. It is set before the category fetch returns, so a type with no
	/// categories still counts as last, and a repeat call with it only returns because _hasPave is
	/// false.
	/// </summary>
	private string _lastPaveType;
    private bool _hasPave;

    /// <summary>
    /// Lazily fetched from the parent of _paveParent and cached; the same parent supplies the
    /// UIScrollView below.
    /// </summary>
    private SpringPanel _paveSpring
    {
        get
        {
            if (_mPaveSpring == null)
            {
                _mPaveSpring = _paveParent.transform.parent.GetComponent<SpringPanel>();
            }
            return _mPaveSpring;
        }
    }

	private UIScrollView _scrollView
	{
		get
		{
            if (_mScrollView == null)
			{
                _mScrollView = _paveParent.transform.parent.GetComponent<UIScrollView>();
			}
            return _mScrollView;
		}
	}

    /// <summary>
    /// Whatever value is assigned, the setter moves the series container's parent back to local
    /// zero and clears its UIPanel clip offset, scrolling the category list to its start.
    /// </summary>
    private Vector3 _setPaveSeriesPos
	{
		set
		{
            _allPaveSeriesParent.parent.localPosition = Vector3.zero;

            _allPaveSeriesParent.parent.GetComponent<UIPanel>().clipOffset = Vector2.zero;
		}
	}

    void Awake()
	{
        _Instance = this;
	}

    void OnDestroy()
	{
        _Instance = null;
	}

    /// <summary>
    ///     获取铺贴
    /// </summary>
    public void GetPaveSeries(GoodsCommonItemModel productModel, Action<GoodsCommonItemModel> openPaveGroup, Action closePaveGroup)
    {
        // The combined use string is the cache key and table name; it must parse as an int,
        // because the fetch path passes int.Parse(paveType) to each series.
        var paveType = productModel.goods_common_use.Combine();
        if (paveType == _lastPaveType)
        {
            if (_hasPave && openPaveGroup != null)
            {
                openPaveGroup(productModel);
                _OpenPaveGroup();
            }
            return;
        }

        // Hide the previous type's table before switching so only one category table is active at
        // a time.
        if (!String.IsNullOrEmpty(_lastPaveType))
        {
            _SwitchPave(_lastPaveType, false);
        }
        _lastPaveType = paveType;
        // True when a table for this type was built earlier; it is re-shown and its first category
        // reselected without another fetch.
        if (_SwitchPave(paveType, true))
        {
            _SelectFirstPaveCategoryItem(paveType);
            _hasPave = true;
            if (openPaveGroup != null)
            {
                openPaveGroup(productModel);
                _OpenPaveGroup();
            }
            return;
        }

        // Runs asynchronously; the view state below is updated only when the callback arrives.
        ModelManager.GetPavingCategory(productModel, categoryList =>
        {
			// With no categories the style selection is cleared and the caller's close callback
			// runs instead of opening the group.
			if (categoryList == null || categoryList.Count < 1)
			{
                Debug.LogWarning("产品类型：" + paveType + " 没有铺贴分类");
                PopupsManager.ShowToast("该产品没有铺贴分类和铺贴样式图，请确认产品类型！", 1);
                PavingManager.PavingTypeItem = null;
				_hasPave = false;
                if (closePaveGroup != null)
                {
                    closePaveGroup();
                }
				return;
			}

			// The new table sits at the origin of _allPaveSeriesParent and is named with paveType,
			// which is what _SwitchPave and _paveCategoryFirstItem later match on.
			var paveTable = _InstParent(_allPaveSeriesParent, Vector3.zero, paveType);
			_paveCategoryParentList.Add(paveTable.gameObject);
			_paveCategoryTable = paveTable;
			for (int i = 0, imax = categoryList.Count; i < imax; i++)
			{
                // Index i is passed so that only the first series (i == 0) is selected and
                // recorded as the type's first item.
                var paveSeries = _InstPaveSeries(paveTable.transform, categoryList[i], int.Parse(paveType), i);
                UIEventListener.Get(paveSeries.gameObject).onClick += _ClickPaveTypeBtn;
			}

			// The table is repositioned twice, after 0.1 s and 0.5 s, giving newly instantiated
			// items time to settle their sizes before layout.
			Invoke("_RestTable", 0.1f);
			Invoke("_RestTable", 0.5f);
            // Only the first category's styles are loaded now; other categories load when their
            // tab is clicked.
            _InstPave(categoryList[0], _paveParent.transform);

            _hasPave = true;
            _OpenPaveGroup();
            if (openPaveGroup != null)
            {
                openPaveGroup(productModel);
            }
        });
    }

	private void _RestTable()
	{
        _paveCategoryTable.Reposition();
	}

	/// <summary>
	/// Fills paveParent from the fetched style list by reusing existing children as a pool. With 3
	/// children and 5 styles, children 0 to 2 are updated and 2 new Pave objects are instantiated;
	/// with 5 children and 3 styles, children 0 to 2 are updated and 3 and 4 are hidden. In both
	/// cases item 0 is selected and becomes PavingManager.PavingTypeItem.
	/// </summary>
	private void _InstPave(PavingCategoryItemModel paveCategory, Transform paveParent)
	{
		if (paveCategory == null)
		{
			return;
		}
		ModelManager.GetPavingTypes(paveCategory, paveList =>
		{
			// Child count is read when the callback runs, so it reflects any items created by
			// earlier loads.
			var paveCount = paveParent.childCount;
			if (paveList == null || paveList.Count < 1)
			{
				Debug.LogError("这里应该不会进来了");
				PavingManager.PavingTypeItem = null;
				PopupsManager.ShowToast("该分类下没有铺贴样式，请切换下一个铺贴分类试试或修改后台数据！", 1.5f);
				// Every leftover child is hidden.
				if (paveCount > 0)
				{
					for (int i = 0; i < paveCount; i++)
					{
						paveParent.GetChild(i).gameObject.SetActive(false);
					}
				}
				return;
			}

            // Snap the item list back to its start before refilling it.
            _paveSpring.target = Vector3.zero;
            _paveSpring.enabled = true;

			var paveModelCount = paveList.Count;
			if (paveModelCount >= paveCount)
			{
				for (int i = 0; i < paveModelCount; i++)
				{
					// Reuse an existing child, re-activating it if a shorter earlier list had
					// hidden it.
					if (i < paveCount)
					{
					    var paveItem = paveParent.GetChild(i);
					    if (!paveItem.gameObject.activeSelf)
					    {
					        paveItem.gameObject.SetActive(true);
					    }
					    var pave = paveItem.GetComponent<Pave>();
					    pave.SetPaveInfo(paveList[i]);
                        if (i == 0)
                        {
                            pave.SelectPave();
                            var paveModel = pave._PaveModel;
                            Debug.LogError("这里若来就是Bug");
                            _SetPaveModel(paveModel);
                        }
                        // _isAddEvent keeps a pooled item from collecting a second click handler
                        // each time it is refilled.
                        if (!pave._isAddEvent)
                        {
                            pave._isAddEvent = true;
                            UIEventListener.Get(paveItem.gameObject).onClick += g =>
                            {
                                PaveViewModel_PaveInOut._Instance.ClosePaveSeries();
                                var paveModel = g.GetComponent<Pave>()._PaveModel;
                                Debug.LogError("这里若来就是Bug");
                            };
                        }
					}
					else
					{
						// Beyond the pool size a new Pave is created, parented at local zero with
						// unit scale, and flagged so later refills skip adding its handler again.
						var pave = Instantiate<Pave>(_pavePrefab);
						var tr = pave.transform;
						tr.parent = paveParent;
						tr.localPosition = Vector3.zero;
						tr.localScale = Vector3.one;
						pave.SetPaveInfo(paveList[i]);
						if (i == 0)
						{
							pave.SelectPave();
							var paveModel = pave._PaveModel;
                            Debug.LogError("这里若来就是Bug");
							_SetPaveModel(paveModel);
						}
						pave._isAddEvent = true;
						UIEventListener.Get(tr.gameObject).onClick += g =>
                        {
                            PaveViewModel_PaveInOut._Instance.ClosePaveSeries();
                            var paveModel = g.GetComponent<Pave>()._PaveModel;
                            Debug.LogError("这里若来就是Bug");
						};
					}
				}
			}
			else
			{
				// Fewer styles than children: surplus children are hidden rather than destroyed so
				// they can be reused by a longer list.
				for (int i = 0; i < paveCount; i++)
				{
					var paveItem = paveParent.GetChild(i);
					if (i >= paveModelCount)
					{
						paveItem.gameObject.SetActive(false);
						continue;
					}
                    if (!paveItem.gameObject.activeSelf)
                    {
                        paveItem.gameObject.SetActive(true);
                    }
					var pave = paveItem.GetComponent<Pave>();
					pave.SetPaveInfo(paveList[i]);
					if (i == 0)
					{
						pave.SelectPave();
						var paveModel = pave._PaveModel;
                        Debug.LogError("这里若来就是Bug");
						_SetPaveModel(paveModel);
					}
                    if (!pave._isAddEvent)
                    {
                        pave._isAddEvent = true;
						UIEventListener.Get(paveItem.gameObject).onClick += g =>
						{
							PaveViewModel_PaveInOut._Instance.ClosePaveSeries();
							var paveModel = g.GetComponent<Pave>()._PaveModel;
							Debug.LogError("这里若来就是Bug");
						};
                    }
				}
			}
            // Relayout and reset scrolling once all children have their new data and visibility.
            _paveParent.Reposition();

            _scrollView.ResetPosition();
        });
	}

    /// <summary>
    /// Resets the item spring and the category scroll position, then shows or hides the table whose
    /// name equals paveType. Returns true only if such a table already exists, which is how the
    /// caller tells a cached type from a new one.
    /// </summary>
    private bool _SwitchPave(string paveType, bool isOpen)
	{
        _paveSpring.target = Vector3.zero;
        _paveSpring.enabled = true;
		_setPaveSeriesPos = Vector3.zero;
        for (int i = 0; i < _paveCategoryParentList.Count; i++)
		{
            if (_paveCategoryParentList[i].name == paveType)
			{
                _paveCategoryParentList[i].SetActive(isOpen);
				return true;
			}
		}
        return false;
	}

    /// <summary>
    /// The dictionary holds at most one entry per key, so at most one series is selected and its
    /// styles loaded.
    /// </summary>
    private void _SelectFirstPaveCategoryItem(string paveType)
	{
        foreach (var key in _paveCategoryFirstItem.Keys)
		{
            if (key == paveType)
			{
                _paveCategoryFirstItem[key].Select();
                _InstPave(_paveCategoryFirstItem[key]._paveCategory, _paveParent.transform);
			}
		}
	}

	private UITable _InstParent(Transform parent, Vector3 localPos, string name)
	{
        var paveCategory = Instantiate<UITable>(_paveCategoryParentPrefab);
        paveCategory.transform.parent = parent;
        paveCategory.transform.localPosition = localPos;
        paveCategory.transform.localScale = Vector3.one;
        paveCategory.name = name;

        return paveCategory;
	}

    /// <summary>
    ///     铺贴分类
    /// </summary>
    private PaveSeries _InstPaveSeries(Transform parent, PavingCategoryItemModel paveCategoryModel, int group, int i)
    {
        var paveSeries = Instantiate<PaveSeries>(_paveSeries);
        var tr = paveSeries.transform;
        tr.parent = parent;
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;
        paveSeries.SetPaveSeries(paveCategoryModel, group);
        if (i == 0)
        {
            paveSeries.Select();
            // Keyed by the parent table's name, which _InstParent set to the product type string.
            _paveCategoryFirstItem.Add(parent.name, paveSeries);
        }
        return paveSeries;
    }

	/// <summary>
	/// Category tab click: selects that series and reloads the style list for its category; a
	/// series without a category only gets selected.
	/// </summary>
	private void _ClickPaveTypeBtn(GameObject g)
	{
        var series = g.GetComponent<PaveSeries>();
        series.Select();
        _paveSpring.target = Vector3.zero;
        _paveSpring.enabled = true;
        if (series._paveCategory != null)
		{
            _InstPave(series._paveCategory, _paveParent.transform);
		}
	}

	/// <summary>
	/// Plays the open tween only on a closed-to-open change, so repeated GetPaveSeries calls do not
	/// restart it.
	/// </summary>
	private void _OpenPaveGroup()
	{
		if (_isOpenedPaveGroup)
		{
			return;
		}
		_isOpenedPaveGroup = true;
		_isClosePaveGroup = false;
		if (_openPaveGroup != null)
		{
			_openPaveGroup.Play(true);
		}
	}

	/// <summary>
	/// Mirror of _OpenPaveGroup: a second close in a row is ignored until the group is opened
	/// again.
	/// </summary>
	public void ClosePaveGroup()
	{
		if (_isClosePaveGroup)
		{
			return;
		}
		_isClosePaveGroup = true;
		_isOpenedPaveGroup = false;

		if (_openPaveGroup != null)
		{
			_openPaveGroup.Play(false);
		}
	}

	private void _SetPaveModel(PavingTypeItemModel paveModel)
	{
		// Every style shown first in a list or selected through this view is published to
		// PavingManager, where other code reads the current paving style.
		PavingManager.PavingTypeItem = paveModel;
	}
}
