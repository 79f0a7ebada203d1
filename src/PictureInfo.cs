/*
 * Shows one picture tile (a texture sized to fit a fixed box, a name label and a data index) and
 * tracks which tile is selected in each group. SetPictureInfo fills the tile and sizes the texture
 * by its aspect ratio. SetBorderColor makes this tile the selection of its group and resets the
 * tile that held it before. RollEffct recolours the selected entries after tiles are reused for
 * other indices. Selection lives in two static lists shared by every instance, and they are
 * cleared whenever any instance is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 图片信息
/// </summary>
public class PictureInfo : ItemInfo
{
    [SerializeField]
    private UITexture _Picture;      //图片 
    [SerializeField]
    private UILabel _PictureName;    //名称
    [SerializeField]
    private UISprite _mBorder;   //组件

    /// <summary>
    /// Selection is exclusive only among tiles with the same group number.
    /// </summary>
    [SerializeField]
    private int _mGroup;   //组

    /// <summary>
    /// Data index the tile currently shows, set by SetPictureInfo or Index.
    /// </summary>
    private int _index = 0;

    /// <summary>
    /// Width divided by height of the last non-null texture passed to SetPictureInfo; stays 1 until
    /// then.
    /// </summary>
    private float _aspectRatio = 1;

    /// <summary>
    /// Equals 420 / 256, the ratio of _MaxWide to _MaxHeight, so whichever side is chosen to hit
    /// its maximum, the other side stays within its own maximum.
    /// </summary>
    private float _Ratio = 1.640625f;
    private int _MaxWide = 420;
    private int _MaxHeight = 256;

    /// <summary>
    /// Selected tiles, at most one per group as SetBorderColor keeps them; entry i here pairs with
    /// entry i of _selectItemIndex.
    /// </summary>
    private static List<PictureInfo> _selectItem = new List<PictureInfo>();
    /// <summary>
    /// Index each selected tile showed when it was selected, compared with its current _index to
    /// tell whether a reused tile still shows that data.
    /// </summary>
    private static List<int> _selectItemIndex = new List<int>();



    /// <summary>
    /// The lists are static, so destroying any one tile drops the selection of every tile,
    /// including live ones.
    /// </summary>
    void OnDestroy()
    {
        _selectItem.Clear();
        _selectItemIndex.Clear();
    }

    /// <summary>
    /// 图片图像数据
    /// </summary>
    public Texture2D Image
    {
        get
        {
            if (_Picture == null)
            {
                Debug.LogError("图片为空");
                return null;
            }
            return _Picture.mainTexture as Texture2D;
        }
    }

    /// <summary>
    /// 图片图像数据
    /// </summary>
    public UITexture UITex
    {
        get { return _Picture; }
    }

    /// <summary>
    /// 名称
    /// </summary>
    public string ImageName
    {
        get
        {
            if (_PictureName == null)
            {
                Debug.LogError("名称为空");
                return string.Empty;
            }
            return _PictureName.text;
        }
    }

    /// <summary>
    /// 下标
    /// </summary>
    public int Index
    {
        get { return _index; }
        set { _index = value; }
    }

    /// <summary>
    /// 宽高比
    /// </summary>
    public float AspectRatio
    {
        get { return _aspectRatio; }
    }

    public UISprite Border
    {
        get { return _mBorder; }
        set { _mBorder = value; }
    }

    /// <summary>
    /// 那个组的
    /// </summary>
    public int Group
    {
        get { return _mGroup; }
        set { _mGroup = value; }
    }

    /// <summary>
    /// 加载默认图片
    /// </summary>
    public void LoadDefaultImage()
    {
        _Picture.mainTexture = Manager.DefaultImage;
    }
    /// <summary>
    /// Name and index are set before the null check, so a null texture updates the label and index
    /// but keeps the old texture, size and aspect ratio.
    /// </summary>
    public void SetPictureInfo(Texture2D tex, string name, int index)
    {
        _PictureName.text = name;
        _index = index;
        //图片为空
        if (tex == null) { return; }

        _Picture.mainTexture = tex;

        // Example: 640x320 gives 2.0, which is at least 1.640625, so width 420 and height
        // (int)(420 / 2) = 210; 300x400 gives 0.75, so height 256 and width (int)(256 * 0.75) =
        // 192.
        float aspectRatio = (float)tex.width / (float)tex.height;
        _aspectRatio = aspectRatio;
        if (aspectRatio >= _Ratio)
        {
            _Picture.width = _MaxWide;
            _Picture.height = (int)(_MaxWide / aspectRatio);
        }
        else
        {
            _Picture.height = _MaxHeight;
            _Picture.width = (int)(_MaxHeight * aspectRatio);
        }
    }


    /// <summary>
    /// Looks for the first selected entry of this group. If it is this tile with the same index,
    /// nothing changes. Otherwise that entry's name is reset to the normal colour and the entry is
    /// removed. Then this tile is coloured and appended with its current index, so a reused tile
    /// selected again for another index replaces its own old entry.
    /// </summary>
    public override void SetBorderColor()
    {
        int AllCount = _selectItem.Count;

        if (AllCount > 0)
        {
            for (int i = 0; i < AllCount; i++)
            {
                if (_selectItem[i].Group == _mGroup)
                {
                    if (_selectItem[i] == this && _selectItem[i]._index == _selectItemIndex[i])
                    {
                        return;
                    }

                    _selectItem[i]._PictureName.color = Manager.Color51;
                    // Both lists lose the same position so they stay paired; the break stops the
                    // loop before the removal shifts the remaining indexes.
                    _selectItem.RemoveAt(i);
                    _selectItemIndex.RemoveAt(i);
                    break;
                }
            }
        }

        _PictureName.color = Manager.ZG_41BEA0;
        _selectItem.Add(this);
        _selectItemIndex.Add(_index);
    }

    /// <summary>
    /// After scrolling, a recycled tile that still shows its selected index gets one colour, one
    /// that now shows other data gets the normal one.
    /// </summary>
    public void RollEffct()
    {
        // Recolours every selected entry of this tile's group, not only this tile.
        for (int i = 0; i < _selectItem.Count; i++)
        {
            if (_selectItem[i].Group == _mGroup)
            {
                if (_selectItemIndex[i] == _selectItem[i]._index)
                {
                    // This colour differs from the one SetBorderColor applies when a tile is first
                    // selected.
                    _selectItem[i]._PictureName.color = Manager.ZG_015847;
                }
                else
                {
                    _selectItem[i]._PictureName.color = Manager.Color51;
                }
            }
        }
    }
}
