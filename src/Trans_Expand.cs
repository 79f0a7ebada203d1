/*
 * Sets the colour of a UIWidget on the transform, if one is attached.
 */
using UnityEngine;

public static class Trans_Expand
{
	public static void ColorSet(this Transform trans, Color32 color){
		UIWidget widget = trans.GetComponent<UIWidget> ();
		if (null != widget) {
			widget.color = color;
		}
	}
}
