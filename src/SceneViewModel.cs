/*
 * Runs a scene-browsing view: a wrap list of scene thumbnails filtered by space, style, download
 * state, sort order and search text, plus a filter menu that slides in. _InstSceneMinImage holds
 * the current loader, either room scenes or house scenes. The filter handlers store their choice
 * in a shared field such as _spaceId, _styleId, _mCacheTypeId, _sortTypeId or _searchText, then
 * call that loader, which reads all of those fields. The loader passes the result count and a fill
 * callback to the WrapContent. List items register in _sceneList through _GetListItemInfo, and
 * item clicks go through _clickSceneImageAction, which is _IntoScene in room mode and
 * _OpenHotSpotImage in house mode.
 */
using UnityEngine;
using System.Collections.Generic;
using com.sytelor;
using System;
using System.Linq;


public class SceneViewModel : MonoBehaviour
{
	#region 场景列表 SceneViewModel
	[Header ("--------------- 场景列表 SceneViewModel---------------")]
	[SerializeField]
	private GameObject _back;
	[SerializeField]
	private UIInput _search;
	[SerializeField]
	private GameObject _clearSearch;
	[SerializeField]
	private BoxCollider _openSceneMenu;
	private UISprite _mOpenSceneMenuSp;
	/// <summary>
	/// The sprite is looked up on first access and cached; this needs _openSceneMenu to be
	/// assigned.
	/// </summary>
	private UISprite _openSceneMenuSp { get { if (_mOpenSceneMenuSp == null) _mOpenSceneMenuSp = _openSceneMenu.GetComponent<UISprite> (); return _mOpenSceneMenuSp; } }

	[SerializeField]
	private GameObject _sceneMenu;
	private TweenPosition _sceneMenuTween;
	[SerializeField]
	private GameObject _closeSceneMenu1;
	[SerializeField]
	private GameObject _closeSceneMenu2;
	[SerializeField]
	private GameObject _background;
	[SerializeField]
	private UIPanel _SceneList_Panel;
	[SerializeField]
	private GameObject _backToTopBtn;

	private int _spaceId;
	private int _styleId;
	private CacheType _mCacheTypeId;
	/// <summary>
	/// Loaders read _mCacheTypeId, so a value set here takes effect on the next load.
	/// </summary>
	public CacheType _CacheType { get { return _mCacheTypeId; } set { _mCacheTypeId = value; } }
	private string _searchText;

	private Transform _sceneList_PanelTrans;
	private Transform _SceneList_PanelTrans { get { if (_sceneList_PanelTrans == null) _sceneList_PanelTrans = _SceneList_Panel.transform; return _sceneList_PanelTrans; } }

	/// <summary>
	/// The static instance is set in Awake and cleared in OnDestroy, so callers see null before the
	/// view wakes and after it is destroyed.
	/// </summary>
	public static SceneViewModel Instance;

	void Awake ()
	{
		Instance = this;
	}

	void OnDestroy ()
	{
		Instance = null;
	}
	//---------------------------------------------------------------------------------------
	private Action _clearSeachAction;

	void Start ()
	{
		// The tween is taken from the first child of _sceneMenu, so Start depends on that child
		// existing.
		_sceneMenuTween = _sceneMenu.transform.GetChild (0).GetComponent<TweenPosition> ();

		UIEventListener.Get (_back.gameObject).onClick += _OnBack;
		EventDelegate.Add (_search.onChange, _OnSearch);
		UIEventListener.Get (_clearSearch).onClick += _ClearSeach;
		UIEventListener.Get (_openSceneMenu.gameObject).onClick += _OpenSceneMenu;
		EventDelegate.Add (_sceneMenuTween.onFinished, _SceneMenuTweenFinish);
		UIEventListener.Get (_closeSceneMenu1).onClick += _CloseSceneMenu;
		UIEventListener.Get (_closeSceneMenu2).onClick += _CloseSceneMenu;
		UIEventListener.Get (_backToTopBtn).onClick += _BackToTop;

		// The wrap list reports panel movement to _SwitchBackTopBtn, which shows or hides the
		// back-to-top button.
		_sceneMinImageList._panelMoveAction = _SwitchBackTopBtn;

		// A tap on the background only cancels SceneImage delete mode; it has no effect otherwise.
		UIEventListener.Get (_background).onClick += delegate(GameObject g) {
			if (SceneImage._IsOpenDelete)
				SceneImage.CancelDele ();
		};

		_Start_Menu ();
		Start_SceneViewData ();
	}

	void _InvokeBackHome ()
	{
		PopupsManager.Close ();

		ViewManager.ShowView (ViewName.ProductContainerView, Vector3.zero);
		ViewManager.HideView (ViewName.SceneView);
	}

	private void _OnBack (GameObject g)
	{
		ViewManager.ShowView (ViewName.HomeView, Vector3.zero);
		ViewManager.HideView (ViewName.SceneView);
	}

	/// <summary>
	/// The flag stays true while the clear button is hidden. It acts as a latch, so SetActive(true)
	/// runs once per stretch of non-empty input rather than on every keystroke.
	/// </summary>
	private bool _isOpenClear = true;

	//搜索空间
	private void _OnSearch ()
	{
		if (!string.IsNullOrEmpty (_search.value)) {
			if (_isOpenClear) {
				_clearSearch.SetActive (true);
				_isOpenClear = false;
				_clearSeachAction = _ClearSeach;
			}
		} else {
			_clearSearch.SetActive (false);
			_isOpenClear = true;
		}

		// The trimmed text is what the loaders send as the search term, matched as
		// SceneSearchType.SceneName.
		_searchText = _search.value.Trim ();
		_InstSceneMinImage.Invoke ();
		_InstSceneMinImage.Invoke ();
	}

	//清楚搜索的内容
	private void _ClearSeach (GameObject g)
	{
		_ClearSeach ();
	}

	/// <summary>
	/// Empty input returns early, leaving the button and latch as they are.
	/// </summary>
	private void _ClearSeach ()
	{
		if (string.IsNullOrEmpty (_search.value))
			return;
		_clearSearch.SetActive (false);
		_isOpenClear = true;
		_search.value = null;
		_clearSeachAction = null;
	}

	//-----------------------------------

	/// <summary>
	/// 开关场景滤镜菜单条
	/// </summary>
	/// <param name="g">G.</param>
	private bool _isOpenMenu;

	/// <summary>
	/// The open button's collider is disabled so it can't be triggered again while the menu is
	/// open; the two close targets become clickable.
	/// </summary>
	private void _OpenSceneMenu (GameObject g)
	{
		_isOpenMenu = true;
		_sceneMenu.SetActive (true);
		_sceneMenuTween.Play (true);
		_openSceneMenu.enabled = false;
		_closeSceneMenu1.SetActive (true);
		_closeSceneMenu2.SetActive (true);
		_openSceneMenuSp.color = Color.white;
	}

	/// <summary>
	/// Play(false) runs the tween in reverse. Hiding the menu waits for _SceneMenuTweenFinish.
	/// </summary>
	private void _CloseSceneMenu (GameObject g)
	{
		_sceneMenuTween.Play (false);
		_isOpenMenu = false;
	}

	/// <summary>
	/// onFinished fires after both directions, and _isOpenMenu tells them apart. After opening, the
	/// flag is true and the method returns; after closing, it is false, so the menu hides and the
	/// open button is restored.
	/// </summary>
	private void _SceneMenuTweenFinish ()
	{
		if (_isOpenMenu)
			return;
		_openSceneMenu.enabled = true;
		_closeSceneMenu1.SetActive (false);
		_closeSceneMenu2.SetActive (false);
		_sceneMenu.SetActive (false);
		_openSceneMenuSp.color = Manager.SelectColor;
	}

	//------------------------------------

	private bool _isOpen = true;
	/// <summary>
	/// The pair makes the button's parent change only when the panel crosses y = 4600, not on every
	/// move. Example: from 4500 to 4700 it shows, at 4800 nothing changes, and at 4000 it hides.
	/// </summary>
	private bool _isClose = false;

	private void _SwitchBackTopBtn (UIPanel panel)
	{
		if (_sceneMinImageList.PanelTrans.localPosition.y > 4600) {
			if (_isOpen) {
				_backToTopBtn.transform.parent.gameObject.SetActive (true);
				_isOpen = false;
				_isClose = true;
			}
		} else {
			if (_isClose) {
				_backToTopBtn.transform.parent.gameObject.SetActive (false);
				_isOpen = true;
				_isClose = false;
			}
		}
	}

	/// <summary>
	/// Item positions are reset, then the list reloads at once and again 0.2 s later. Invoke calls
	/// the method by its string name, so renaming _InvokeInstScene silently stops the second
	/// reload.
	/// </summary>
	private void _BackToTop (GameObject g)
	{
		_sceneMinImageList.RestItemPos ();

		_InstSceneMinImage.Invoke ();
		Invoke ("_InvokeInstScene", 0.2f);
	}

	private void _InvokeInstScene ()
	{
		_InstSceneMinImage.Invoke ();
	}

	#endregion

	#region 场景小图 ------------页面数据  SceneViewModel_Data ------------
	[Header ("----------- 场景小图页面数据 SceneViewModel_Data ------------")]
	[SerializeField]
	private WrapContent _sceneMinImageList;

	/// <summary>
	/// 返回Scene View小图列表的实例化方法
	/// </summary>
	/// <value>The inst scene minimage action.</value>
	private Action _InstSceneMinImage;

	public WrapContent _SceneListWrapContent {
		get {
			return _sceneMinImageList;
		}
	}

	/// <summary>
	/// This returns the delegate held at the time of reading; a caller that keeps the Action won't
	/// follow a later switch between room and house loaders.
	/// </summary>
	public Action InstSceneMinImageAction {
		get {
			return _InstSceneMinImage;
		}
	}

	void Start_SceneViewData ()
	{
		//实例方法字典 给第一个的List 添加实例化方法
		_InstSceneMinImage = _InstRoomImage;

		// The first room load is delayed 0.5 s, again through a string method name.
		Invoke ("_InstRoomImage", 0.5f);

		//绑定点击事件
		_ClickRoomImage ();
	}

	/// <summary>
	/// 实例房间的场景小图
	/// </summary>
	private void _InstRoomImage ()
	{
		// If the list is null, an error is logged and the previous list and items stay on screen.
		ModelManager.GetRoomScenes ((scenesList) => {
			if (scenesList == null) {
				Debug.LogError ("场景数据为空");
				return;
			}
			sceneItemModelList = scenesList;
			// _restChildAction is passed by ref here; RestSceneImageList later invokes whatever it
			// holds.
			_sceneMinImageList.SetItemInfo (scenesList.Count, _SceneMinImageInfo, ClickSceneImage, ref _restChildAction, _GetListItemInfo);
			_sceneMinImageList.RestScrollView ();
		}, _spaceId, _styleId, _mCacheTypeId, _sortTypeId, _searchText, SceneSearchType.SceneName);
	}

	#region 户型数据同步
	/// <summary>
	/// -------实例户型的场景小图   --------
	/// </summary>
	private List<HouseSceneItemModel> _houseItemList = new List<HouseSceneItemModel> ();

	/// <summary>
	/// Unlike the room loader, this resets the list transforms before making its request.
	/// </summary>
	private void _InstHouseImage ()
	{
		_sceneMinImageList.RestListTrans ();
		ModelManager.GetHouseScenes ((housesList) => {
			if (housesList == null) {
				Debug.LogError ("场景数据为空");
				return;
			}
			_houseItemList = housesList;
			_sceneMinImageList.SetItemInfo (housesList.Count, _HouseImageInfo, ClickSceneImage, ref _restChildAction, _GetListItemInfo);
			_sceneMinImageList.RestScrollView ();
		}, _spaceId, _styleId, _mCacheTypeId, _sortTypeId, _searchText, SceneSearchType.SceneName);
	}

	/// <summary>
	/// 配置户型图的数据
	/// </summary>
	/// <param name="t">T.</param>
	/// <param name="index">Index.</param>
	private void _HouseImageInfo (Transform t, int index)
	{
		// The lookup throws KeyNotFoundException for an item that never registered through
		// _GetListItemInfo.
		SceneImage _sceneImage = _sceneList [t.gameObject];
		_sceneImage.SceneImageInfo (_houseItemList [index], index);
		_sceneImage.RollEffct ();
	}


	#endregion

	#region 同步场景小图数据

	private List<RoomSceneItemModel> sceneItemModelList = new List<RoomSceneItemModel> ();

	/// <summary>
	/// The index from the wrap list indexes sceneItemModelList, so it depends on the count given to
	/// SetItemInfo matching that list.
	/// </summary>
	private void _SceneMinImageInfo (Transform t, int index)
	{
		if (sceneItemModelList == null)
			PopupsManager.ShowToast ("数据有误，请同步数据或退出重新登录！", 2f);
		SceneImage _sceneImage = _sceneList [t.gameObject];
		_sceneImage.SceneImageInfo (sceneItemModelList [index], index);
		_sceneImage.RollEffct ();
	}

	#endregion

	#region 大小变化时候刷新列表
	/// <summary>
	/// InteractionView is deleted at once, while the items refresh 1 s later.
	/// </summary>
	public void RefreshSceneList ()
	{
		Invoke ("_InvokeRefresh", 1f);
		ViewManager.DeleView (ViewName.InteractionView);
	}

	private void _InvokeRefresh ()
	{
		foreach (SceneImage si in _sceneList.Values) {
			si.RefreshInfo ();
		}
	}

	#endregion



	#endregion

	#region 场景小图数据提供 SceneViewModel_DataSupply 
	/// <summary>
	/// Returns a new list copied from the dictionary values, so editing it does not change
	/// _sceneList.
	/// </summary>
	public List<SceneImage> _SceneItemList {
		get {
			if (_sceneList.Values != null)
				return new List<SceneImage> (_sceneList.Values);
			return null;
		}
	}

	//-----------------判断是否删除---------
	#endregion
	private void ClickSceneImage (GameObject g)
	{
		// While delete mode is open, a click only cancels it. Otherwise the item plays its select
		// effect and the click passes to the current mode's action.
		if (SceneImage._IsOpenDelete) {
			SceneImage.CancelDele ();
			return;
		}


		_sceneList [g].SelectEffct ();

		if (_clickSceneImageAction != null)
			_clickSceneImageAction (g);
	}

	#region 

	/// <summary>
	/// Set by _ClickRoomImage or _ClickHouseImage whenever the mode changes.
	/// </summary>
	private Action<GameObject> _clickSceneImageAction;

	/// <summary>
	/// 房间的小图点击事件
	/// </summary>
	private void _ClickRoomImage ()
	{
		_clickSceneImageAction = _IntoScene;
	}



	/// <summary>
	/// 户型的小图点击事件
	/// </summary>
	private void _ClickHouseImage ()
	{
		_clickSceneImageAction = _OpenHotSpotImage;
	}

	private void _IntoScene (GameObject g)
	{
		SceneImage _sceneImage = _sceneList [g];
		_sceneImage._ClickRoomSceneState (g);
	}


	#endregion

	#region 户型 SceneViewModel_HotSpotImage
	private GameObject _hotSpotImage;

	/// <summary>
	/// 热点图的实例
	/// </summary>
	/// <value>The hot spot image.</value>
	public GameObject _HotSpotImageObject {
		get{ return _hotSpotImage; }
		set{ }
	}



	private SceneImage _sceneImageItem;
	private HouseSceneItemModel _houseSceneModel;
	private GameObject currentItem;

	/// <summary>
	/// 开启热点图的方法，并绑定其事件
	/// </summary>
	/// <param name="g">G.</param>
	private void _OpenHotSpotImage (GameObject g)
	{
		// The item, model and object are stored in fields because the delayed _InvokeOpenHotSpot
		// takes no parameters. The hotspot view opens only when the house is downloaded and has no
		// update; in every other case the item downloads the house scene instead.
		_sceneImageItem = _sceneList [g];
		HouseSceneItemModel houseModel = _sceneList [g]._HouseSceneModel;
		_houseSceneModel = houseModel;
		currentItem = g;
		houseModel.IsDownloaded ((download) => {
			if (download) {
				houseModel.HasUpdate ((update) => {
					if (!update) {
						ViewManager.ShowView (ViewName.SceneHotSpotView, Vector3.zero);
						
						SceneHotSpotViewModel.Instance._InitImage (houseModel, _sceneList [g].MainTexture);
						
						Invoke ("_InvokeOpenHotSpot", 0.3f);
					}else{
						_sceneList [g].DownloadHouseScene ();
					}
				});
			}else{
				_sceneList [g].DownloadHouseScene ();
			}
		});
	}


	/// <summary>
	/// This reads the fields set by the latest _OpenHotSpotImage, so a second click within 0.3 s
	/// replaces the first target.
	/// </summary>
	private void _InvokeOpenHotSpot ()
	{
		_OpenHotSpot (_houseSceneModel, currentItem);
	}

	private void _OpenHotSpot (HouseSceneItemModel houseModel, GameObject g)
	{
		Debug.Log (houseModel.name);
		Transform parent = SceneHotSpotViewModel.Instance._HotSpotParent;
		// Only children whose names contain "(Clone)", the suffix Unity adds to instantiated
		// objects, are destroyed; other children of the parent are kept.
		for (int i = 0, iMax = parent.childCount; i < iMax; i++) {
			if (parent.GetChild (i).name.Contains ("(Clone)")) {
				Destroy (parent.GetChild (i).gameObject);
			}
			Resources.UnloadUnusedAssets ();
			GC.Collect ();
		}

		houseModel.OpenHotspotMap (parent, (hotSpotImage) => {

			if (hotSpotImage == null) {
				Debug.Log ("热点图为空了");
				return;
			}
			// The map arrives inactive and is kept in _hotSpotImage, which _HotSpotImageObject
			// returns.
			hotSpotImage.SetActive (false);


			_hotSpotImage = hotSpotImage;

			// 点击事件
			Transform hotSpotBtns = hotSpotImage.transform.GetChild (0);

			// Hotspot buttons are expected as children of the map's first child, and each one gets
			// _ClickHotSpot.
			for (int i = 0; i < hotSpotBtns.childCount; i++) {
				UIEventListener.Get (hotSpotBtns.GetChild (i).gameObject).onClick += _ClickHotSpot;
			}

			if (SceneHotSpotViewModel.Instance.SwitchHotSpotImageAction != null) {
				SceneHotSpotViewModel.Instance.SwitchHotSpotImageAction ();
			}

		});
	}

	#endregion

	#region 热点图点击事件



	/// <summary>
	/// 点击户型的场景 单品的热点图，跳转场景
	/// </summary>
	/// <param name="g">G.</param>
	private void _ClickHotSpot (GameObject g)
	{

		// Nothing happens until a house model has been chosen through _OpenHotSpotImage.
		if (_houseSceneModel != null) {
			Debug.Log ("户型的场景的ID ： " + g.GetComponent<HotSpotInfo> ().RoomSceneCode);
		
			PopupsManager.ShowLoading ();
			// Opens the room by the hotspot's RoomSceneCode. When that completes, it closes the
			// loading popup, switches to InteractionView, and passes the house model and the
			// item's use time to BackSceneLsits.
			_houseSceneModel.OpenRoomScene (g.GetComponent<HotSpotInfo> ().RoomSceneCode, (obj) => {
				PopupsManager.Close ();

				ViewManager.ShowView (ViewName.InteractionView, Vector3.zero);
				ViewManager.HideView (ViewName.SceneView);
				ViewManager.HideView (ViewName.SceneHotSpotView);

				BackSceneLsits._instance.BackHotSpot (_houseSceneModel, _sceneImageItem._SceneUseTime);
			});
		}

	}

	#endregion

	/// <summary>
	/// Maps each list item's GameObject to its SceneImage. Only _GetListItemInfo adds to it, and
	/// nothing here removes entries.
	/// </summary>
	private Dictionary<GameObject, SceneImage> _sceneList = new Dictionary<GameObject, SceneImage> ();

	private void _GetListItemInfo (GameObject g)
	{
		// Dictionary.Add throws ArgumentException if the same object registers twice.
		_sceneList.Add (g, g.GetComponent<SceneImage> ());
	}


	#region 重置列表得数据

	private Action _restChildAction;

	/// <summary>
	/// The action comes from SetItemInfo, so before the first load finishes it is null and only a
	/// log line is written.
	/// </summary>
	public void RestSceneImageList ()
	{
		if (_restChildAction != null)
			_restChildAction ();
		else
			Debug.Log ("_restChildAction 委托为空");
	}

	#endregion

	#region 菜单 SceneViewModel_Menu

	[Header ("-------- 场景类型菜单 SceneViewModel_Menu ------")]
	[SerializeField]
	private SceneType _Prefab;

	[SerializeField]
	private GameObject _SingleScene;
	[SerializeField]
	private GameObject _houseScene;

	[SerializeField]
	private UITable _SpaceTypeParent;
	[SerializeField]
	private UITable _StyleTypeParent;

	[SerializeField]
	private UIPanel _SpacePanel;

	[SerializeField]
	private UIPanel _StylePanel;

	//下载项
	[SerializeField]
	private SceneType _allDownload;
	[SerializeField]
	private SceneType _hadDownload;
	[SerializeField]
	private SceneType _noDownload;

	//排序项
	[SerializeField]
	private SceneType _newest;
	[SerializeField]
	private SceneType _popularity;
	[SerializeField]
	private SceneType _areaSize;

	private SpringPanel _sp;


	/// <summary>
	/// Registers the download and sort handlers and marks All and Newest selected. It then requests
	/// the space and style menus and makes the room label the starting selected class.
	/// </summary>
	void _Start_Menu ()
	{
		//下载选择项
		UIEventListener.Get (_allDownload.gameObject).onClick += _AllDownload;
		UIEventListener.Get (_hadDownload.gameObject).onClick += _HadDownload;
		UIEventListener.Get (_noDownload.gameObject).onClick += _NoDownload;

		_allDownload.OnSelectType (null);

		// 选择条件添加点击事件
		UIEventListener.Get (_newest.gameObject).onClick += _Newest;
		UIEventListener.Get (_popularity.gameObject).onClick += _Popularity;
		UIEventListener.Get (_areaSize.gameObject).onClick += _AreaSize;


		_newest.OnSelectType (null);

		//----  开始配置空间
		InstSpace ();
		//----  开始配置风格
		InstStyle ();

		//绑定类型点击事件
		UIEventListener.Get (_SingleScene).onClick += _SelectRoomScene;
		UIEventListener.Get (_houseScene).onClick += _SelectHouseScene;
		_lastSceneClass = _SingleScene;
	}

	private GameObject _lastSceneClass;

	private static UIEventListener.VoidDelegate _clickDelegate;

	/// <summary>
	/// The default sort, Newest, matches the _newest button being marked selected at start.
	/// </summary>
	private SortType _sortTypeId = SortType.Newest;

	/// <summary>
	/// Switching to rooms resets the space filter to 0, rebuilds the space menu with room types,
	/// then swaps in the room loader and runs it before updating the label colour and click action.
	/// </summary>
	private void _SelectRoomScene (GameObject g)
	{
		_spaceId = 0;
		InstSpace ();
		_InstSceneMinImage = _InstRoomImage;
		_InstSceneMinImage ();
		_SceneClassSelect (g);
		_ClickRoomImage ();
	}

	private void _SelectHouseScene (GameObject g)
	{
		_spaceId = 0;
		_InstHouseSpace ();

		_InstSceneMinImage = _InstHouseImage;
		_InstSceneMinImage ();

		_SceneClassSelect (g);
		_ClickHouseImage ();
	}

	/// <summary>
	/// The previous label goes back to Color102 and the new one takes SelectColor.
	/// </summary>
	private void _SceneClassSelect (GameObject g)
	{
		if (_lastSceneClass != null) {
			_lastSceneClass.GetComponent<UILabel> ().color = Manager.Color102;
		}
		g.GetComponent<UILabel> ().color = Manager.SelectColor;

		_lastSceneClass = g;
	}

	/// <summary>
	/// As with the scene items, when delete mode is open the first click only cancels it.
	/// </summary>
	private void _AllDownload (GameObject g)
	{
		if (SceneImage._IsOpenDelete) {
			SceneImage.CancelDele ();
			return;
		}
		_FilterCacheScene (g);

		_allDownload.OnSelectType (g);
		RestSceneImageList ();
	}

	private void _HadDownload (GameObject g)
	{
		_FilterCacheScene (g);

		_hadDownload.OnSelectType (g);
		RestSceneImageList ();
	}

	private void _NoDownload (GameObject g)
	{
		if (SceneImage._IsOpenDelete) {
			SceneImage.CancelDele ();
			return;
		}
		_FilterCacheScene (g);

		_noDownload.OnSelectType (g);
		RestSceneImageList ();
	}

	/// <summary>
	/// The cache type is read from the SceneType on the clicked object, and the current loader
	/// reloads with it.
	/// </summary>
	private void _FilterCacheScene (GameObject g)
	{
		_mCacheTypeId = g.GetComponent<SceneType> ().CacheType;

		_InstSceneMinImage ();
	}

	private void _Newest (GameObject g)
	{
		_FilterSortScene (g);

		_newest.OnSelectType (g);
		RestSceneImageList ();
	}

	private void _Popularity (GameObject g)
	{
		_FilterSortScene (g);

		_popularity.OnSelectType (g);
		RestSceneImageList ();
	}

	private void _AreaSize (GameObject g)
	{
		_FilterSortScene (g);
		
		_areaSize.OnSelectType (g);
		RestSceneImageList ();
	}

	private void _FilterSortScene (GameObject g)
	{
		_sortTypeId = g.GetComponent<SceneType> ().SortType;
		
		_InstSceneMinImage ();
	}

	#region 空间配置

	#region 实际获取数据 赋值



	/// <summary>
	/// 空间
	/// </summary>
	void InstSpace ()
	{
		// The callback gets a KeyValuePair of success flag and response. Old buttons are cleared
		// before success is checked, so a failed request leaves the space menu empty. The first
		// button is marked selected, but _spaceId keeps the value the caller set.
		ModelInfo.GetRoomType ((keyValue) => {
			bool success = keyValue.Key;
			RoomTypeResponseModel rspModel = keyValue.Value;

			_ClearChild (_SpaceTypeParent.transform);
			
			if (!success || rspModel == null) {
				Debug.Log ("空间数据为空 ");
				return;
			}
			
			int spaceCount = rspModel.list.Count;
			// The first button is marked selected.
			for (int i = 0, iMax = spaceCount; i < iMax; i++) {
				SceneType spaceItem = InstSceneType (_SpaceTypeParent.transform, _ClickSpaceBtn, ref _spaceItemList);
				spaceItem.SetInfo (rspModel.list [i].name, rspModel.list [i].id, 1);
				if (i == 0) {
					spaceItem.OnSelectType (null);
				}
			}

			// Layout and scroll reset run 0.3 s later through _InvokeSceneSpace.
			Invoke ("_InvokeSceneSpace", 0.3f);
		}, false);
	}

	/// <summary>
	/// 空间
	/// </summary>
	void _InstHouseSpace ()
	{
		ModelInfo.GetHouseType ((keyValue) => {
			bool success = keyValue.Key;
			HouseTypeResponseModel rspModel = keyValue.Value;

			_ClearChild (_SpaceTypeParent.transform);
			
			if (!success || rspModel == null) {
				Debug.Log ("户型空间数据为空 ");
				return;
			}
			
			int spaceCount = rspModel.list.Count;
			for (int i = 0, iMax = spaceCount; i < iMax; i++) {
				SceneType spaceItem = InstSceneType (_SpaceTypeParent.transform, _ClickSpaceBtn, ref _spaceItemList);
				spaceItem.SetInfo (rspModel.list [i].name, rspModel.list [i].id, 3);

				if (i == 0) {
					spaceItem.OnSelectType (null);
				}
			}

			_SpaceTypeParent.repositionNow = true;
			_SpaceTypeParent.Reposition ();

			Invoke ("_InvokeSceneSpace", 0.3f);
		}, false);
	}

	void _InvokeSceneSpace ()
	{
		_SpaceTypeParent.repositionNow = true;
		_SpaceTypeParent.Reposition ();
		_SpaceTypeParent.transform.parent.GetComponent<UIScrollView> ().ResetPosition ();
	}

	void InstStyle ()
	{
		// Unlike the space menu, the style buttons are cleared only after success, so a failed
		// request keeps the old ones.
		ModelInfo.GetStyleType ((keyValue) => {

			bool success = keyValue.Key;
			StyleTypeResponseModel rspModel = keyValue.Value;
			
			if (!success || rspModel == null) {
				return;
			}
			
			int styleCount = rspModel.list.Count;
			
			_ClearChild (_StyleTypeParent.transform);

			for (int i = 0, iMax = styleCount; i < iMax; i++) {
				
				SceneType styleItem = InstSceneType (_StyleTypeParent.transform, _ClickStyleBtn, ref _styleItemList);
				styleItem.SetInfo (rspModel.list [i].name, rspModel.list [i].id, 2);
				if (i == 0) {
					styleItem.OnSelectType (null);
				}
			}

			_StyleTypeParent.repositionNow = true;
			_StyleTypeParent.Reposition ();


			Invoke ("_RestSceneStyle", 0.3f);
		}, false);
	}

	void _RestSceneStyle ()
	{
		_StyleTypeParent.repositionNow = true;
		_StyleTypeParent.Reposition ();
	}

	/// <summary>
	/// Unity defers Destroy to the end of the frame, so childCount does not drop during the loop
	/// and every child is visited.
	/// </summary>
	void _ClearChild (Transform parent)
	{
		for (int i = 0; i < parent.childCount; i++) {
			Destroy (parent.GetChild (i).gameObject);
			Resources.UnloadUnusedAssets ();
			GC.Collect ();
		}
	}

	/// <summary>
	/// Each button is instantiated under the parent at zero position and unit scale, given the
	/// click handler, and added to itemList so later clicks can find its SceneType.
	/// </summary>
	SceneType InstSceneType (Transform parent, UIEventListener.VoidDelegate clickSceneType, ref Dictionary<GameObject, SceneType> itemList)
	{
		SceneType spaceBtn = Instantiate (_Prefab);
		Transform _spaceBtnTransform = spaceBtn.transform;
		_spaceBtnTransform.parent = parent;
		_spaceBtnTransform.localPosition = Vector3.zero;
		_spaceBtnTransform.localScale = Vector3.one;

		GameObject _spaceBtn = _spaceBtnTransform.gameObject;

		// A fresh listener has no handler, so this comparison adds the handler unless onClick
		// already equals exactly this delegate.
		if (UIEventListener.Get (_spaceBtn).onClick != clickSceneType) {
			UIEventListener.Get (_spaceBtn).onClick += clickSceneType;
		}
		itemList.Add (_spaceBtnTransform.gameObject, spaceBtn);

		return spaceBtn;
	}

	void _ClickSpaceBtn (GameObject g)
	{
		_ClickSceneTypeBtn (_spaceItemList, g, ref _spaceId);
	}

	void _ClickStyleBtn (GameObject g)
	{
		_ClickSceneTypeBtn (_styleItemList, g, ref _styleId);
	}


	/// <summary>
	/// The keys are the menu button objects, and _ClickSceneTypeBtn looks up the clicked one here.
	/// </summary>
	private Dictionary<GameObject, SceneType> _spaceItemList = new Dictionary<GameObject, SceneType> ();
	private Dictionary<GameObject, SceneType> _styleItemList = new Dictionary<GameObject, SceneType> ();

	void _ClickSceneTypeBtn (Dictionary<GameObject, SceneType> itemList, GameObject g, ref int typeId)
	{
		// TypeId is parsed with int.Parse, which throws FormatException on non-numeric text.
		// Example: TypeId "12" sets _spaceId or _styleId to 12 before the reload.
		typeId = int.Parse (itemList [g].TypeId);

		_InstSceneMinImage.Invoke ();
		// 选中的样式发生改变
		SceneType spaceBtn = itemList [g];
		spaceBtn.OnSelectType (null);

		RestSceneImageList ();
	}

	#endregion
	#endregion

	#endregion

	
	
	

}
