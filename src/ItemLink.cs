/*
 * Holds the left and right neighbours of the current large image; callers fill each with an index
 * and texture, and _SetItem places it on that index's page and lets the caller size the UITexture
 * to the image.
 */
using System;
using UnityEngine;

/// <summary>
/// 大图列表的一项与它左右两项：三项轮流显示，下标除以 3 的余数相同的图片放在同一项上
/// </summary>
public class ItemLink : MonoBehaviour {
    #region 字段
    [SerializeField]
    private LargeImageInfo _left;
    [SerializeField]
    private LargeImageInfo _right;
    #endregion

    #region 属性
    public Transform Trans {
        get { return transform; }
    }

    public Transform LeftTrans {
        get { return _left.transform; }
    }

    public Transform RightTrans {
        get { return _right.transform; }
    }
    #endregion

    #region 方法
    public void LeftItem(int index, Texture2D image, Action<Texture2D, UITexture> setTexSize, int panelWidth) {
        _SetItem(_left, index, image, setTexSize, panelWidth);
    }

    public void RightItem(int index, Texture2D image, Action<Texture2D, UITexture> setTexSize, int panelWidth) {
        _SetItem(_right, index, image, setTexSize, panelWidth);
    }

    /// <summary>
    /// 图片放在第 index 页，即横向 panelWidth * index 处
    /// </summary>
    private void _SetItem(LargeImageInfo item, int index, Texture2D image, Action<Texture2D, UITexture> setTexSize, int panelWidth) {
        // Pages sit one panel width apart: with a width of 1024, index 2 lands at x 2048.
        item.transform.localPosition = new Vector3(panelWidth * index, 0, 0);
        item.SetLargeImageInfo(image, null, index);
        // Runs after the texture is assigned, with the same image, so sizing sees the new picture.
        setTexSize(image, item.UITex);
    }
    #endregion
}
