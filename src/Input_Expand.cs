/*
 * Transform extensions that set colours on an attached UIInput and do nothing when none is
 * present.
 */
using UnityEngine;

public static class Input_Expand
{
	public static void InputDefaultSet(this Transform trans,Color32 color)
	{
		UIInput input = trans.GetComponent<UIInput> ();
		if (input != null) {
			input.defaultColor = color;
		}
	}
	public static void InputSet(this Transform trans,Color32 color)
	{
		UIInput input = trans.GetComponent<UIInput> ();
		if (input != null) {
			input.activeTextColor = color;
		}
	}

	public static void InputSelectSet (this Transform trans, Color32 color)
	{
		UIInput input = trans.GetComponent<UIInput> ();
		// A fully opaque colour is multiplied down to about half alpha; any other alpha passes
		// through unchanged.
		if (color.a == 255) {
			color = color * new Color (1, 1, 1, .5f);
		}
		if (input != null) {
			input.selectionColor = color;
		}
	}

	public static void InputCaretSet (this Transform trans, Color32 color)
	{
		UIInput input = trans.GetComponent<UIInput> ();
		if (input != null) {
			input.caretColor = color;
		}
	}
}
