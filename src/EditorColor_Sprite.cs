using UnityEngine;

/// <summary>
/// Clicking routes the shared picker to a target sprite and this object's preview sprite. It seeds
/// the picker from the preview, not from the target. With no target, it opens the error panel. The
/// reset menu clears the target and the title text, and also the preview's atlas, sprite name and
/// color.
/// </summary>
public class EditorColor_Sprite : SelectControls
{
	public UISprite _sprite;
	public string _title;
	UISprite _mSprite;
	
	void Start()
	{
		_mSprite = transform.GetComponent<UISprite>();
	}
	
	void OnClick()
	{
		if (null == _sprite)
		{
			ErrowPanel._instance.Open("组件为空");
			return;
		}
		EditorColorPanel._instance.Show();
		EditorColorPanel.colorPickerDel = color =>
		{
			_sprite.color = color;
			_mSprite.color = color;
		};
		EditorColorPanel._instance.GetColor(_mSprite.color);
	}
	
	[ContextMenu("重置")]
	void SetNull()
	{
		_sprite = null;
		_title = string.Empty;
		transform.Find("Title").GetComponent<UILabel>().text = string.Empty;
		UISprite sprite = transform.GetComponent<UISprite>();
		sprite.atlas = null;
		sprite.spriteName = string.Empty;
		sprite.color = Color.white;
	}
}
