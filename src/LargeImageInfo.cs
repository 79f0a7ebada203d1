/*
 * Holds a picture widget and the data index of what it shows; MyIndex returns the last index given
 * to SetLargeImageInfo, 0 before any call.
 */
using UnityEngine;

/// <summary>
/// 大图列表的一项：图片与它在数据中的下标，标题由列表显示
/// </summary>
public class LargeImageInfo : MonoBehaviour {
    #region 字段
    [SerializeField]
    private UITexture _Picture;

    private int _index;
    #endregion

    #region 属性
    public UITexture UITex {
        get { return _Picture; }
    }

    public int MyIndex {
        get { return _index; }
    }
    #endregion

    public void SetLargeImageInfo(Texture2D image, string name, int index) {
        _Picture.mainTexture = image;
        _index = index;
    }
}
