/*
 * Runs the slide-in filter menu: OnOpen plays the position tween forward and fades in the close
 * button, and OnClose plays the tween back. On the first open only, it fetches room types and
 * style types and creates one FullShotType button per entry under the space and style parents.
 * Those buttons carry their id and group and report their own clicks to the list screen.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class FullShotMenu : MonoBehaviour
{

	[SerializeField]
	private FullShotType _prefab;
	[SerializeField]
	private Transform _spaceParent;
	[SerializeField]
	private Transform _styleParent;
	[SerializeField]
	private TweenPosition _tweenPos;
	[SerializeField]
	private TypeBtnControl _spaceSwitch;
	[SerializeField]
	private TypeBtnControl _styleSwitch;
	[SerializeField]
	private GameObject _close;

	private bool _isOpen = false;
	/// <summary>
	/// Cleared on the first OnOpen, so reopening the menu neither fetches the categories again nor
	/// adds duplicate buttons.
	/// </summary>
	private bool _isStart = true;

	void Start ()
	{
		UIEventListener.Get (_close).onClick += _OnClose;
	}

	public void OnOpen ()
	{
		if (_isOpen) return;
		TweenAlpha _tweenA = _close.GetComponent<TweenAlpha> ();
		// The fade is reset before each open so that it starts again from its first value.
		_tweenA.ResetToBeginning ();
		_isOpen = true;
		_tweenPos.Play (true);
		_close.SetActive (true);
		_tweenA.Play (true);
		if (_isStart)
		{
			_InstSpace ();
			_InstStyle ();
			_isStart = false;
		}
	}

	void _OnClose (GameObject g = null)
	{
		OnClose ();
	}

	public void OnClose ()
	{
		if (!_isOpen) return;
		_isOpen = false;
		// Only the slide is reversed on close; the close button is deactivated at once, without
		// its fade.
		_tweenPos.Play (false);
		_close.SetActive (false);
	}

	void _InstSpace ()
	{
		ModelInfo.GetRoomType ((KeyValuePair<bool, RoomTypeResponseModel> keyValue) =>
		{
			string _inforFailed = Manager.GetCurrentText ("获取空间分类数据失败，请同步数据或退出重新登录", "Failed to get data,Synchronize data!", "Por favor, la sincronización de los datos");
			if (keyValue.Key)
			{
				List<RoomTypeItemModel> _roomList = keyValue.Value.list;
				// An empty or null list shows the failure text and collapses the switch background
				// to zero entries.
				if (null == _roomList || _roomList.Count < 1)
				{
					PopupsManager.ShowToast (_inforFailed, 2);
					_spaceSwitch.SetBgHeight (0);
					return;
				}
				for (int i = 0, j = _roomList.Count; i < j; i++)
				{
					// Space buttons take group 1 and style buttons take group 2, so FullShotType
					// keeps one selection in each group.
					_Inst (_spaceParent, _roomList[i].name, _roomList[i].id, 1, FullShotBtnType.Space);
				}
				_spaceSwitch.SetBgHeight (_roomList.Count);
				// Only the space switch gets OnSwitch after it is filled; the style switch only
				// gets its height.
				_spaceSwitch.OnSwitch ();
				_spaceParent.GetComponent<UIGrid> ().Reposition ();
			} else
			{
				PopupsManager.ShowToast (_inforFailed, 2);
			}
		}, false);
	}

	void _InstStyle ()
	{
		ModelInfo.GetStyleType ((KeyValuePair<bool, StyleTypeResponseModel> keyValue) =>
		{
			string _inforFailed = Manager.GetCurrentText ("获取空间分类数据失败，请同步数据或退出重新登录", "Failed to get data,Synchronize data!", "Por favor, la sincronización de los datos");
			if (keyValue.Key)
			{
				List<StyleTypeItemModel> _styleList = keyValue.Value.list;
				if (null == _styleList || _styleList.Count < 1)
				{
					PopupsManager.ShowToast (_inforFailed, 2);
					_styleSwitch.SetBgHeight (0);
					return;
				}
				for (int i = 0, j = _styleList.Count; i < j; i++)
				{
					_Inst (_styleParent, _styleList[i].name, _styleList[i].id, 2, FullShotBtnType.Style);
				}
				_styleSwitch.SetBgHeight (_styleList.Count);
				_styleParent.GetComponent<UIGrid> ().Reposition ();
			} else
			{
				PopupsManager.ShowToast (_inforFailed, 2);
			}
		}, false);
	}

	void _Inst (Transform parent, string name, string id, int group, FullShotBtnType type)
	{
		FullShotType _instBtn = Instantiate (_prefab) as FullShotType;
		Transform _trans = _instBtn.transform;
		// The button is parented first, then its local position and scale are reset, so it sits at
		// the parent origin at unit scale until the grid repositions it.
		_trans.parent = parent;
		_trans.localPosition = Vector3.zero;
		_trans.localScale = Vector3.one;
		_instBtn.InfoSet (name, id, group, type);
	}
}
