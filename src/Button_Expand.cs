/*
 * Extension methods on Transform that recolour NGUI buttons. The ButtonXxxSet methods change one
 * state colour of the UIButton on the transform and do nothing when none is attached. Of the
 * BtnColor methods, the hover and press setters loop over every UIButtonColor found, and the
 * disabled setter changes only the first one. The two tag setters skip state colours and recolour
 * the UIWidget on each component's tweenTarget directly.
 */
using UnityEngine;

public static class Button_Expand
{
	public static void ButtonNomalSet (this Transform trans, Color32 color)
	{
		UIButton btn = trans.GetComponent<UIButton> ();
		if (btn != null) {
			btn.defaultColor = color;
		}
	}

	public static void ButtonHoverSet (this Transform trans, Color32 color)
	{
		UIButton btn = trans.GetComponent<UIButton> ();
		if (btn != null) {
			btn.hover = color;
		}
	}

	public static void ButtonPressSet (this Transform trans, Color32 color)
	{
		UIButton btn = trans.GetComponent<UIButton> ();
		if (btn != null) {
			btn.pressed = color;
		}
	}

	public static void ButtonDisSet (this Transform trans, Color32 color)
	{
		UIButton btn = trans.GetComponent<UIButton> ();
		if (btn != null) {
			btn.disabledColor = color;
		}
	}

	[System.Obsolete ("建议使用BtnColorTagSet替代")]
	public static void BtnColorNomalSet (this Transform trans, Color32 color)
	{
		UIButtonColor[] btn = trans.GetComponents<UIButtonColor> ();
		if (btn == null) {
			return;
		}
		for (int i = 0; i < btn.Length; i++) {
			// Each component that passes the check has the widget on its tweenTarget recoloured at
			// once, instead of having a state colour stored for later.
			if (btn [i] != null && btn [i].tag != null) {
				btn [i].tweenTarget.GetComponent<UIWidget> ().color = color;
			}
		}
	}

	public static void BtnColorHoverSet (this Transform trans, Color32 color)
	{
		UIButtonColor[] btn = trans.GetComponents<UIButtonColor> ();
		if (btn == null) {
			return;
		}
		for (int i = 0; i < btn.Length; i++) {
			btn [i].hover = color;
		}
	}

	public static void BtnColorPressSet (this Transform trans, Color32 color)
	{
		UIButtonColor[] btn = trans.GetComponents<UIButtonColor> ();
		if (btn == null) {
			return;
		}
		for (int i = 0; i < btn.Length; i++) {
			btn [i].pressed = color;
		}
	}

	public static void BtnColorDisSet (this Transform trans, Color32 color)
	{
		UIButtonColor btn = trans.GetComponent<UIButtonColor> ();
		if (btn != null) {
			btn.disabledColor = color;
		}
	}

	public static void BtnColorTagSet (this Transform trans, Color32 color)
	{
		UIButtonColor[] btn = trans.GetComponents<UIButtonColor> ();
		if (btn == null) {
			return;
		}
		for (int i = 0; i < btn.Length; i++) {
			// A component that fails the null or tag check is only logged with the transform's
			// name, and the loop goes on to the next one.
			if (btn [i] != null && btn [i].tag != null) {
				btn [i].tweenTarget.GetComponent<UIWidget> ().color = color;
			} else {
				Debug.Log ("UIButtonColor组件为空 " + trans.name);
			}
		}
	}
}
