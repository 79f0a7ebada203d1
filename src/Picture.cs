/*
 * Shows one picture tile with a name, a border and an image fitted into a fixed item box, and
 * tracks which tile is selected in each group. Selection lives in two static parallel lists shared
 * by all tiles: the selected tile and the index it had when it was selected. SelectEffct and
 * SelectEffct2 move the highlight from the group's previous tile to this one, and RollEffct later
 * re-derives the highlight from those lists.
 */
using UnityEngine;
using com.sytelor;

public class Picture : ItemInfo
{
    [SerializeField]
    private UITexture _ProductImage;
    [SerializeField]
    private UILabel _Name;
    [SerializeField]
    private UISprite _Border;
    [SerializeField]
    private GameObject _OpenDetails;
    [SerializeField]
    private int _Group;

    [SerializeField]
    private float _itemWidth = 420;
    [SerializeField]
    private float _itemHeight = 256;

    private float _aspect;
    private int _index;

    private float _Aspect
    {
        get
        {
            // Cached lazily, with 0 meaning not yet computed; the default 420 by 256 box gives
            // about 1.64.
            if (_aspect == 0)
            {
                _aspect = _itemWidth / _itemHeight;
            }
            return _aspect;
        }
    }

    /// <summary>
    /// Holds at most one tile per _Group, because every add is preceded by removing the group's
    /// existing entry; _mProductIndex stays aligned with it position by position.
    /// </summary>
    private static System.Collections.Generic.List<Picture> _mProduct = new System.Collections.Generic.List<Picture>();
    private static System.Collections.Generic.List<int> _mProductIndex = new System.Collections.Generic.List<int>();


    void OnDestroy()
    {
        // Destroying any single tile clears the selection of every group.
        _mProduct.Clear();
        _mProductIndex.Clear();
    }

    #region
    public UITexture UITex
    {
        get { return _ProductImage; }
        set { _ProductImage = value; }
    }
    public UILabel Name
    {
        get { return _Name; }
        set { _Name = value; }
    }
    public UISprite Border
    {
        get { return _Border; }
        set { _Border = value; }
    }
    public GameObject OpenDetails
    {
        get { return _OpenDetails; }
        set { _OpenDetails = value; }
    }

    public int Index
    {
        get
        {
            return _index;
        }

        set
        {
            _index = value;
        }
    }
    #endregion

    public void SwitchImage(bool b)
    {
        _ProductImage.enabled = b;
    }

    public void SetProductInfo(Texture2D tex, string name, int index)
    {
        _Name.text = name;
        _index = index;
        // A null texture keeps the previous image; only the name and index are updated.
        if (tex == null)
        {
            return;
        }

        _ProductImage.mainTexture = tex;
        _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.Free;
        _ProductImage.MakePixelPerfect();

        // Images relatively wider than the box fix the width, others fix the height. Example: an
        // 800x400 image (ratio 2) becomes 420 wide and 210 high; a 400x400 image (ratio 1) becomes
        // 256 by 256.
        if (_ProductImage.aspectRatio >= _Aspect)
        {
            _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            _ProductImage.width = (int)_itemWidth;
        }
        else
        {
            _ProductImage.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            _ProductImage.height = (int)_itemHeight;
        }
    }

    public void SelectEffct()
    {
        var count = _mProduct.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_mProduct[i]._Group == _Group)
                {
                    _mProduct[i]._Name.color = Manager.YellowText;
                    _mProduct[i]._Border.color = Manager.YellowText;
                    // Removing and breaking at once keeps the loop from reading past the shortened
                    // list.
                    _mProduct.RemoveAt(i);
                    _mProductIndex.RemoveAt(i);
                    break;
                }
            }
        }
        _Name.color = Manager.BlueText;
        _Border.color = Manager.BlueText;
        _mProduct.Add(this);
        _mProductIndex.Add(_index);
    }

    public void SelectEffct2()
    {
        var count = _mProduct.Count;
        if (count > 0)
        {
            for (int i = 0; i < count; i++)
            {
                if (_mProduct[i]._Group == _Group)
                {
                    _mProduct[i]._Name.color = Manager.YellowText;
                    // This variant marks selection by showing or hiding the border object rather
                    // than colouring it.
                    _mProduct[i]._Border.gameObject.SetActive(false);
                    _mProduct.RemoveAt(i);
                    _mProductIndex.RemoveAt(i);
                    break;
                }
            }
        }
        _Name.color = Manager.BlueText;
        _Border.gameObject.SetActive(true);
        _mProduct.Add(this);
        _mProductIndex.Add(_index);
    }

    public void RollEffct(bool hasBorder = true)
    {
        var count = _mProduct.Count;

        for (int i = 0; i < count; i++)
        {
            if (_mProduct[i]._Group == _Group)
            {
                // Compares the index stored at selection with the tile's current index. Equal
                // means it still displays the selected entry, so it is highlighted and the scan
                // stops; otherwise it goes back to yellow and the scan continues.
                if (_mProductIndex[i] == _mProduct[i]._index)
                {
                    _mProduct[i]._Name.color = Manager.BlueText;
                    if (hasBorder)
                    {
                        _mProduct[i]._Border.color = Manager.BlueText;
                    }
                    else
                    {
                        _mProduct[i]._Border.gameObject.SetActive(true);
                    }
                    return;
                }
                else
                {
                    _mProduct[i]._Name.color = Manager.YellowText;
                    if (hasBorder)
                    {
                        _mProduct[i]._Border.color = Manager.YellowText;
                    }
                    else
                    {
                        _mProduct[i]._Border.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
}
