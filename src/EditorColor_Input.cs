/*
 * Row for editing the four colors of an input field. Clicking one of the four swatch sprites
 * selects the row and routes the shared picker to the matching UIInput color. It also marks the
 * swatch's child label green and returns the previously marked label to dark gray. Each Set*
 * method pairs one swatch with one UIInput property.
 */
using UnityEngine;

public class EditorColor_Input : SelectControls
{
	public UIInput _input;
	public UISprite _active;
	public UISprite _inactive;
	public UISprite _caret;
	public UISprite _selection;
	public string _title;
	
	/// <summary>
	/// Label highlighted last within this row; it hides the static SelectControls._last, which
	/// tracks the selected row.
	/// </summary>
	UILabel _last;

	void Start()
	{
		// Swatches are looked up by child name, overriding anything assigned in the inspector.
		_GetCompoment();
		UIEventListener.Get(_active.gameObject).onClick += delegate
		{
			Select();
			SetActive();
			_SetSelect(_active);};
		UIEventListener.Get(_inactive.gameObject).onClick += delegate
		{
			Select();
			SetInactive();
			_SetSelect(_inactive);};
		UIEventListener.Get(_caret.gameObject).onClick += delegate
		{
			Select();
			SetCaret();
			_SetSelect(_caret);};
		UIEventListener.Get(_selection.gameObject).onClick += delegate
		{
			Select();
			SetSelection();
			_SetSelect(_selection);};
	}

	void _GetCompoment()
	{
		Transform self = transform;
		_active = self.Find("Active").GetComponent<UISprite>();
		_inactive = self.Find("Inactive").GetComponent<UISprite>();
		_caret = self.Find("Caret").GetComponent<UISprite>();
		_selection = self.Find("Selection").GetComponent<UISprite>();
	}

	void _SetSelect(UISprite sp)
	{
		if (_last != null)
		{
			_last.color = new Color32(34, 34, 34, 255);
		}
		// Each swatch is expected to have a UILabel among its children.
		UILabel label = sp.transform.GetComponentInChildren<UILabel>();
		label.color = new Color32(16, 216, 0, 255);
		_last = label;
	}

	public void SetActive()
	{
		// Without both the swatch and _input, the panel is not shown and the delegate keeps its
		// previous target. Unlike the other editors, this does not seed the picker with the slot's
		// current color.
		if (_active != null && null != _input)
		{
			EditorColorPanel._instance.Show();
			EditorColorPanel.colorPickerDel = color =>
			{
				_active.color = color;
				_input.activeTextColor = color;
			};
		}
	}

	public void SetInactive()
	{
		if (_inactive != null && null != _input)
		{
			EditorColorPanel._instance.Show();
			EditorColorPanel.colorPickerDel = color =>
			{
				_inactive.color = color;
				_input.label.color = color;
			};
		}
	}

	public void SetCaret()
	{
		if (_caret != null && null != _input)
		{
			EditorColorPanel._instance.Show();
			EditorColorPanel.colorPickerDel = color =>
			{
				_caret.color = color;
				_input.caretColor = color;
			};
		}
	}

	public void SetSelection()
	{
		if (_selection != null && null != _input)
		{
			EditorColorPanel._instance.Show();
			EditorColorPanel.colorPickerDel =	color =>
			{
				_selection.color = color;
				_input.selectionColor = color;
			};
		}
	}

	[ContextMenu("重置")]
	void SetNull()
	{
		// _titleBg is looked up again here because Awake may not have run when this is called from
		// the inspector context menu; Rest then restores the title background.
		_GetCompoment();
		_input = null;
		_active.color = Color.white;
		_inactive.color = Color.white;
		_caret.color = Color.white;
		_selection.color = Color.white;

		_title = string.Empty;
		transform.GetComponent<UILabel>().text = string.Empty;
		
		_titleBg =transform.Find("TitleBg").GetComponent<UISprite>();
		Rest();
	}
}
