/*
 * Base class for scroll lists. It holds the scroll view, the panel and the item transforms, and
 * has empty virtual hooks for subclasses, a toast for empty data, and helpers that scroll the
 * clipped panel back to its origin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using com.sytelor;

public class WrapContent : MonoBehaviour
{
	public UIPanel.OnClippingMoved _panelMoveAction;
	public Action<Transform, int> _PictureListDel;
	[SerializeField] protected int _ItemSize = 333;
	[SerializeField] protected int _rankDistance = 664;
	[SerializeField] protected UIScrollView _ScrollView;
	[SerializeField] protected List<Transform> _mChildren = new List<Transform> ();
	[SerializeField] protected UIPanel _Panel;
	protected Transform _Trans, _panelTrans;
	protected float _listLenght;
	protected float _exceedPanelDis;
	protected float _panelRange;

	public List<Transform> ItemList {
		get {
			return _mChildren;
		}
		set {
			_mChildren = value;
		}
	}

	public UIPanel Panel {
		get {
			return _Panel;
		}
	}

	public UIScrollView ListScrollView {
		get {
			return _ScrollView;
		}
		set {
			_ScrollView = value;
		}
	}

	public Transform PanelTrans {
		get {
			// The panel transform is looked up once; when no panel is assigned, it is taken from
			// the scroll view.
			if (_panelTrans == null) {
				if (_Panel == null) {
					_Panel = _ScrollView.panel;
				}
				_panelTrans = _Panel.transform;
			}
			return _panelTrans;
		}
	}

	protected float PanelRange {
		get {
			// Zero means the value has not been read yet, so the clip height (baseClipRegion.w) is
			// cached on first use; a panel whose clip height really is zero is read again on each
			// call.
			if (_panelRange == 0) {
				_panelRange = _Panel.baseClipRegion.w;
			}
			return _panelRange;
		}
	}

	public virtual void SetItemInfo (int listLength, Action<Transform,int> itemInfo, UIEventListener.VoidDelegate clickEvent, Action<GameObject> listItemInfo = null,bool noRunInStart = false)
	{
	}

	public virtual void SetItemInfo (int listLength, Action<Transform,int> itemInfo, UIEventListener.VoidDelegate clickEvent, ref Action restChild, Action<GameObject> listItemInfo)
	{
	}
	public virtual void NoData ()
	{
		PopupsManager.ShowToast ("没有数据！请到后台查看数据。", 2f);
	}
	public virtual void BackToList (int index, Transform t = null)
	{
	}

	public virtual void RestItemPos ()
	{
	}

	public virtual void RestListTrans ()
	{
		// Offset and position are reset at once, then _InvokeRestScrollView is scheduled for 0.2 s
		// and 0.5 s, and each run resets the scroll view and the panel again.
		PanelTrans.localPosition = Vector3.zero;
		_Panel.clipOffset = Vector2.zero;
		RestScrollView ();
		Invoke ("_InvokeRestScrollView", 0.5f);
	}

	public void RestScrollView ()
	{
		Invoke ("_InvokeRestScrollView", 0.2f);
	}

	private void _InvokeRestScrollView ()
	{
		_ScrollView.ResetPosition ();
		PanelTrans.localPosition = Vector3.zero;
		_Panel.clipOffset = Vector2.zero;
	}
}
