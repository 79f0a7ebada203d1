/*
 * Clicking routes the shared picker to a target label and to this object's own preview label, and
 * seeds the picker from the target's color. With no target, it opens the error panel instead. The
 * reset menu clears the target and the texts and turns the preview white.
 */
using UnityEngine;

public class EditorColor_Label : SelectControls
{
	public UILabel _label;
	public string _title;
	UILabel _mLabel;

	void Start()
	{
		_mLabel = transform.GetComponent<UILabel>();
	}
	
	void OnClick()
	{
		if (null == _label)
		{
			ErrowPanel._instance.Open("组件为空");
			return;
		}
		EditorColorPanel._instance.Show();
		EditorColorPanel.colorPickerDel = color =>
		{
			_label.color = color;
			_mLabel.color = color;
		};
		EditorColorPanel._instance.GetColor(_label.color);
	}
	
	[ContextMenu("重置")]
	void SetNull()
	{
		_label = null;
		_title = string.Empty;
		transform.Find("Title").GetComponent<UILabel>().text = string.Empty;
		UILabel label = transform.GetComponent<UILabel>();
		label.text = string.Empty;
		label.color = Color.white;
	}
}
