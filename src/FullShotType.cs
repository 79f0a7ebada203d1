/*
 * One category button in the filter menu. A click marks it selected within its group, stores its
 * id as the static space or style filter, and sends both current filters to _clickDel. The static
 * _lasts list holds the selected button of each group, so selecting one button clears the earlier
 * choice in its own group only.
 */
using UnityEngine;
using com.sytelor;
using System.Collections.Generic;

public class FullShotType : MonoBehaviour
{

	[SerializeField]
	private UILabel _name;
	[SerializeField]
	private UISprite _border;

	private int _group;
	private FullShotBtnType _type;

	private static FullShotType _lastSelect;

	private static List<FullShotType> _lasts = new List<FullShotType> ();
	private string _id;

	public static System.Action<string, string> _clickDel;
	/// <summary>
	/// Both ids start as null, and FullShotListViewModel keeps its current filter when it receives
	/// a null id.
	/// </summary>
	private static string _spaceId;
	private static string _styleId;

	public void InfoSet (string name, string id, int group, FullShotBtnType type)
	{
		_name.text = name;
		_id = id;
		_group = group;
		_type = type;
	}

	void OnClick ()
	{
		// A click on the button clicked last does nothing, so no reload is sent.
		if (this == _lastSelect) return;
		_Rest ();
		_Select ();
		_SetId ();
		if (null != _clickDel)
		{
			_clickDel (_spaceId, _styleId);
		}
	}

	void _SetId ()
	{
		if (_type == FullShotBtnType.Space)
		{
			_spaceId = _id;
		} else
		{
			_styleId = _id;
		}
	}

	void _Select ()
	{
		if (this == _lastSelect) return;
		_lastSelect = this;
		_SelectColor ();
		int _num = _lasts.Count;
		if (_num < 1)
		{
			_lasts.Add (this);
			return;
		}
		for (int i = 0, j = _lasts.Count; i < j; i++)
		{
			if (_lasts[i] == this) return;
			if (i == j - 1)
			{
				_lasts.Add (this);
			}
		}
	}

	void _Rest ()
	{
		// Only the first button of the same group is reset and removed. The return right after
		// RemoveAt stops the loop before it runs past the shortened list.
		for (int i = 0, j = _lasts.Count; i < j; i++)
		{
			if (_lasts[i]._group == _group)
			{
				_lasts[i]._RestColor ();
				_lasts.RemoveAt (i);
				return;
			}
		}
	}

	void _SelectColor ()
	{
		_changeColor (Manager.SelectColor);
	}

	void _RestColor ()
	{
		_changeColor (Manager.MainColor);
	}

	void _changeColor (Color32 color)
	{
		_border.color = color;
	}

}
