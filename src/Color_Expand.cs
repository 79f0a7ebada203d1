/*
 * Compares two Color32 values channel by channel, alpha included.
 */
using UnityEngine;

public static class Color_Expand
{
	public static bool IsEqual (this Color32 c1, Color32 c2)
	{
		if (c1.r != c2.r || c1.g != c2.g || c1.b != c2.b || c1.a != c2.a) {
			return false;
		}
		return true;
	}
}
