/*
 * Controls the panorama list screen. It loads panoramas filtered by space id, style id and search
 * text, hands them to a WrapContent that recycles FullShotImage cells, and shows the total count.
 * In Start it sets itself as the static callback target of FullShotType clicks, FullShotImage
 * deletes and the search panel, so each of these triggers a reload through one of the
 * _InstFullShotImage overloads. The current filters live in _spaceId and _styleId, which start at
 * "0", and the cell fill callback indexes the reloaded _fullShotModelList.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class FullShotListViewModel : MonoBehaviour
{

	public static FullShotListViewModel _instance;

	[SerializeField]
	private GameObject _back;
	[SerializeField]
	private GameObject _addSpace;
	[SerializeField]
	private UILabel _allSpace;
	[SerializeField]
	private UILabel _allFullShot;
	[SerializeField]
	private GameObject _openMenu;
	[SerializeField]
	private GameObject _delete;

	[SerializeField]
	private WrapContent _fullShotList;
	[SerializeField]
	private SearchPanel_2 _search;
	[SerializeField]
	private FullShotMenu _menu;


	public System.Action _backDel;
	System.Action _RestFullShotListDel;
	private string _spaceId = "0";
	private string _styleId = "0";
	private List<PanoramaItemModel> _fullShotModelList = new List<PanoramaItemModel> ();
	/// <summary>
	/// Maps each cell GameObject to its FullShotImage so that fills and clicks need no
	/// GetComponent. _GetItemInfo adds an entry when WrapContent reports a cell, and Dictionary.Add
	/// throws if the same cell is reported twice.
	/// </summary>
	private Dictionary<GameObject, FullShotImage> _fullShotImageList = new Dictionary<GameObject, FullShotImage> ();

	string _setAllSpace
	{
		set
		{
			if (null != _allSpace)
			{
				_allSpace.text = value;
			}
		}
	}

	void Awake ()
	{
		_instance = this;
	}

	void OnDestroy ()
	{
		_instance = null;
	}

	void OnEnable ()
	{
		_setAllSpace = LoginInfo.Read ().PanoramaCount;
	}

	void Start ()
	{
		UIEventListener.Get (_back).onClick += _OnBack;
		UIEventListener.Get (_addSpace).onClick += _OnAddSpace;
		UIEventListener.Get (_openMenu).onClick += _OnOpenMenu;
		UIEventListener.Get (_delete).onClick += _OnDelete;
		_search._searchDel = _InstSearch;
		FullShotType._clickDel = _InstFullShotImage;
		FullShotImage._deleteDel = _InstFullShotImage;
		// The first load is delayed by 0.2 seconds through Invoke, which finds the parameterless
		// overload by its name.
		Invoke ("_InstFullShotImage", 0.2f);
		_SetFullShotNum ();
	}

	void _OnBack (GameObject g)
	{
		if (null != _backDel)
		{
			_backDel ();
		} else
		{
			Debug.Log ("空了");
		}
		// The full-shot view is removed whether or not a back action was set.
		ViewManager.DeleView (ViewName.FullShotView);
		Debug.Log ("返回");
	}

	void _SetFullShotNum ()
	{
		// The total count is always queried with both filters at "0" and an empty search, so it
		// ignores the filters in use.
		ModelManager.GetPanoramas ((List<PanoramaItemModel> list) =>
			{
				if (null != _allFullShot)
				{
					_allFullShot.text = list == null ? "0" : list.Count.ToString ();
				}
			}, "0", "0", string.Empty);
	}

	void _OnAddSpace (GameObject g)
	{
		string _tell = Manager.GetCurrentText ("联系客服购买仓位\n0000 - 12345678", "Contact customer service to buy \n0000-12345678", "La compra de la posición de \n contacto con el cliente \n0000-12345678");
		string _call = Manager.GetCurrentText ("呼叫", "Call", "Call");
		string _cannel = Manager.GetCurrentText ("取消", "Cancel", "Cancelar");

		PopupsManager.ShowConfirm (_tell, _call, _cannel, () =>
		{
			ModelInfo.GetOfficialInfo ((KeyValuePair<bool, OfficialInfoResponseModel> officialKV) =>
			{
				if (officialKV.Key)
				{
					officialKV.Value.CallPhone ();
					ViewManager.UIRoot.Find ("Alert").GetComponent<MessageBox> ()._SetBackgroundWidth = 350;
				} else
				{
					PopupsManager.ShowToastShortTime (officialKV.Value.errmsg);
				}
			}, false);
		}, null);
		Debug.Log ("添加仓库");
	}

	void _OnOpenMenu (GameObject g)
	{
		Debug.Log ("打开菜单");
		_menu.OnOpen ();
	}

	void _OnDelete (GameObject g)
	{
		FullShotImage.ShowDelete ();
	}

	void _InstSearch (string search)
	{
		_InstFullShotImage (_spaceId, _styleId, search);
	}

	void _InstFullShotImage (string spaceId, string styleId)
	{
		// A null or empty id keeps the current filter. A click on a space button therefore keeps
		// the style filter, and a click on a style button keeps the space filter.
		if (!string.IsNullOrEmpty (spaceId))
		{
			_spaceId = spaceId;
		}
		if (!string.IsNullOrEmpty (styleId))
		{
			_styleId = styleId;
		}
		_InstFullShotImage (_spaceId, _styleId, _search._value);
	}

	/// <summary>
	/// Runs after a delete as well as at start, so the total count is refreshed along with the
	/// list.
	/// </summary>
	void _InstFullShotImage ()
	{
		_InstFullShotImage (_spaceId, _styleId, _search._value);
		_SetFullShotNum ();
	}

	void _InstFullShotImage (string spaceId, string styleId, string search)
	{
        ModelManager.GetPanoramas ((List<PanoramaItemModel> list) =>
        {
            _fullShotModelList = list;
			// A null result lists nothing, as in the total count.
			_fullShotList.SetItemInfo (list == null ? 0 : list.Count, _FullShotImageInfo, _ClickImage, ref _RestFullShotListDel, _GetItemInfo);
			_fullShotList.RestItemPos ();
			_fullShotList.RestListTrans ();
		}, spaceId, styleId, search);
	}

	void _FullShotImageInfo (Transform t, int index)
	{
		// WrapContent supplies the index, which must stay below the count given to SetItemInfo,
		// the length of _fullShotModelList.
		_fullShotImageList[t.gameObject].InfoSet (_fullShotModelList[index]);
	}

	void _ClickImage (GameObject g)
	{
		_fullShotImageList[g].Select ();
		Debug.Log ("点击全景图");
	}

	void _GetItemInfo (GameObject g)
	{
		_fullShotImageList.Add (g, g.GetComponent<FullShotImage> ());
	}
}
