/*
 * Colour swatches that share one static selection. Each swatch registers itself by colour at
 * Start. A click highlights its border, clears the border of the swatch held in the static _last,
 * and reports the colour through _selectDel. SetSelect highlights a swatch from code without
 * firing the delegate. Colour matching compares RGB only and ignores alpha.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrickColor : MonoBehaviour {

	public static System.Action<Color32> _selectDel;

    [SerializeField]
    UISprite _colorSp;
	[SerializeField]
	UISprite _borderSp;

	Color32 _mColor;
	/// <summary>
	/// Keyed by colour at Start; a later swatch of the same Color32 (the room view made again after a
	/// logout) takes the place of the one before.
	/// </summary>
	static Dictionary<Color32, BrickColor> _allBrickColor = new Dictionary<Color32, BrickColor>();
	static BrickColor _last;

    public Color32 _color
    {
        get
        {
			// A colour whose RGB is all zero counts as unset, so the getter falls back to the
			// sprite's colour. A black swatch therefore always reads back its sprite colour.
			if (_EqualColor(_mColor, new Color32()))
			{
				_mColor = _colorSp.color;
			}
			return _mColor;
        }
        set
        {
			_mColor = value;
			_colorSp.color = value;
        }
    }
    public static Color32 _currentColor { get; set; }

    void Start()
    {
		_allBrickColor[_color] = this;
    }
	void OnClick()
	{
		_Select();
	}

	public void InfoSet(Color32 color)
    {
		_color = color;
        _colorSp.color = color;
		_borderSp.alpha = 0;
    }

	public static void SetSelect(Color32 color)
	{
		// Scans with _EqualColor instead of a dictionary lookup, so a colour that differs from a
		// key only in alpha still matches. The first match wins.
		foreach(Color32 key in _allBrickColor.Keys)
		{
			if(_EqualColor(color, key))
			{
				_allBrickColor[key]._SelectUI();
				break;
			}
		}
	}

	void _Select()
	{
		_SelectUI();
		if(_selectDel != null)
		{
			_selectDel(_color);
		}
	}

	void _SelectUI()
	{
		if(_last != null)
		{
			_Rest(_last);
		}
		_borderSp.alpha = 1;
		_last = this;
	}

	void _Rest(BrickColor rest)
	{
		rest._borderSp.alpha = 0;
	}

	static bool _EqualColor(Color32 color1, Color32 color2)
	{
		if(color1.r == color2.r && color1.g == color2.g && color1.b == color2.b)
        {
			return true;
        }
		return false;
	}
}
