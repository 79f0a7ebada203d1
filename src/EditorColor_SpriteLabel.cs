using UnityEngine;

/// <summary>
/// Like the single editors, but it drives a target sprite and a target label together and mirrors
/// both into the preview children "Sprite" and "Label". Both targets must be set, or the error
/// panel opens. The picker is seeded from the preview sprite. The reset menu clears both targets
/// and this object's label text, and turns both previews white.
/// </summary>
public class EditorColor_SpriteLabel : SelectControls
{
	public UISprite _sprite;
	public UILabel _label;
	public string _title;
	UISprite _mSprite;
	UILabel _mLabel;
	
	void Start()
	{
		_mSprite = transform.Find("Sprite").GetComponent<UISprite>();
		_mLabel = transform.Find("Label").GetComponent<UILabel>();
	}
	
	void OnClick()
	{
		if (null == _sprite || null == _label)
		{
			ErrowPanel._instance.Open("组件为空");
			return;
		}
		EditorColorPanel._instance.Show();
		EditorColorPanel.colorPickerDel = color =>
		{
			_sprite.color = color;
			_label.color = color;
			
			_mSprite.color = color;
			_mLabel.color = color;
		};
		// Reads the preview, so the seed is whatever color the preview was last given.
		EditorColorPanel._instance.GetColor(_mSprite.color);
	}
	
	[ContextMenu("重置")]
	void SetNull()
	{
		_sprite = null;
		_label = null;
		_title = string.Empty;
		transform.GetComponent<UILabel>().text = string.Empty;
		UISprite sprite = transform.Find("Sprite").GetComponent<UISprite>();
		sprite.atlas = null;
		sprite.spriteName = string.Empty;
		sprite.color = Color.white;

		UILabel label = transform.Find("Label").GetComponent<UILabel>();
		label.text = string.Empty;
		label.color = Color.white;
	}
}
