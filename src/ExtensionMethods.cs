/*
 * Shortcut extensions for NGUI: setting a widget's colour, listing a transform's direct children,
 * and fetching a UILabel, UISprite or UITexture from a transform or from a child found by path.
 * The EXAddValue overloads never use the instance they extend and only write the found component
 * into the ref argument.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ExtensionMethods
{ 
	/// <summary>
	/// Ignores the given colour and always returns opaque grey with each RGB channel at 179.
	/// </summary>
	public static Color32 B3 (this Color32 color)
	{
		return new Color32 (179, 179, 179, 255);
	}

	public static void ExSetColor (this UITexture tex, Color32 color)
	{
		tex.color = color;
	}

	public static void ExSetColor (this UISprite sp, Color32 color)
	{
		sp.color = color;
	}
	public static void ExSetColor (this UILabel sp, Color32 color)
	{
		sp.color = color;
	}
	/// <summary>
	/// 目前在找子节点上使用的次数最多
	/// </summary>
	/// <returns>The childs.</returns>
	/// <param name="trans">Trans.</param>
	public static List<Transform> GetAllChilds (this Transform trans)
	{
		// Only immediate children are collected, in sibling order; grandchildren are not walked.
		List<Transform> childs = new List<Transform> ();
		for (int i = 0; i < trans.childCount; i++) {
			childs.Add (trans.GetChild (i));
		}
		return childs;
	}

	#region UI及sprite组件方便引用代码简化（强化一下UI操作的代码书写）
	/// <summary>
	/// 获得相应组件
	/// </summary>
	/// <param name="thisSp">This sp.</param>
	/// <param name="sp">Sp.</param>
	/// <param name="trans">Trans.</param>
	public static void EXAddValue (this UISprite thisSp, ref UISprite sp, Transform trans)
	{
		sp = trans.GetComponent<UISprite> ();
	}

	public static void EXAddValue (this UISprite thisSp, ref UISprite sp, Transform parent, string childName)
	{
		sp = parent.Find (childName).GetComponent<UISprite> ();
	}

	public static void EXAddValue (this UISprite thisSp, ref UISprite sp, Transform parent, string childName, string childName2)
	{
		// The two names are joined with a slash, the separator Transform.Find uses for nested
		// children, so "a" and "b" find b under a.
		sp = parent.Find (childName + "/" + childName2).GetComponent<UISprite> ();
	}

	public static void EXAddValue (this UILabel lb, ref UILabel label, Transform trans)
	{
		label = trans.GetComponent<UILabel> ();
	}

	public static void EXAddValue (this UILabel lb, ref UILabel label, Transform parent, string childName)
	{
		label = parent.Find (childName).GetComponent<UILabel> ();
	}

	public static void EXAddValue (this UILabel lb, ref UILabel label, Transform parent, string childName, string childName2)
	{
		label = parent.Find (childName + "/" + childName2).GetComponent<UILabel> ();
	}

	/// <summary>
	/// 重载获得相应组件（如不清楚各个参数可使用F7（查找当前变量所用）、F12（查找当前变量的生声明处））
	/// </summary>
	/// <param name="trans">Trans.</param>
	/// <param name="path">Path.</param>
	public static UILabel EXLabel (this Transform trans, string path = null)
	{
		// With no path the component comes from the transform itself; a path is resolved relative
		// to trans by Transform.Find.
		if (path == null)
			return trans.GetComponent<UILabel> ();
		return trans.Find (path).GetComponent<UILabel> ();
	}

	public static UISprite EXSprite (this Transform trans, string path = null)
	{
		if (path == null)
			return trans.GetComponent<UISprite> ();
		return trans.Find (path).GetComponent<UISprite> ();
	}

	public static UITexture EXTexture (this Transform trans, string path = null)
	{
		if (path == null)
			return trans.GetComponent<UITexture> ();
		return trans.Find (path).GetComponent<UITexture> ();
	}
	#endregion
}
