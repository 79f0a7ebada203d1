/*
 * Represents one paving tile in a list. SetPaveInfo stores the tile's model and group, shows its
 * name and a thumbnail, and hooks a click to SelectPave. The static _selectList keeps one selected
 * tile per group, so selecting a tile hides the marker of the previous tile in the same group.
 * SetPaveInfo1 only fills the name and thumbnail and does not touch the selection.
 */
using System.Collections.Generic;
using UnityEngine;
using com.sytelor;

//铺装
public class Pave : MonoBehaviour
{
	//图片
	[SerializeField]
    private UITexture _paveImage;
    //名字
    [SerializeField]
    private UILabel _paveName;
    //选择效果
    [SerializeField]
    private GameObject _paveSelect;
    //铺装基本信息
    private PavingTypeItemModel _paveModel;
    //组
    private int _group;
    //是否已添加滚动功能
    private bool _mIsAddEvented = false;
    //是否清除缓存
    [SerializeField]
    private bool _isClearCache = true;

    //选择了那些产品
    private static List<Pave> _selectList = new List<Pave>();

    //是否已添加滚动功能
    public bool _isAddEvent
    {
        get
        {
            return _mIsAddEvented;
        }
        set
        {
            _mIsAddEvented = value;
        }
    }

    //铺装信息
    public PavingTypeItemModel _PaveModel
    {
        get
        {
            return _paveModel;
        }
        set
        {
            _paveModel = value;
        }
    }
    
    //消除时
    protected void OnDestroy()
    {
        // Tiles with _isClearCache off leave the shared selection alone; destroying any other tile
        // clears it for every group.
        if (!_isClearCache)
            return;
        _selectList.Clear();
    }
    
    //设置基本信息
    public void SetPaveInfo(PavingTypeItemModel paveModel, int group)
    {
        this._group = group;
        SetPaveInfo(paveModel);
    }
    public void SetPaveInfo(PavingTypeItemModel paveModel)
    {
        UIEventListener.Get(gameObject).onClick += (g) =>
        {
            SelectPave();
        };

        if (null == paveModel)
            return;

        _paveModel = paveModel;

        // A default image shows until the thumbnail loads; a null thumbnail keeps it, and one that
        // arrives after the item took another model is dropped.
        _paveImage.mainTexture = Manager.DefaultImage;
        _paveName.text = paveModel.name;
        paveModel.GetThumbnail((image) =>
        {
            if (image != null && _paveModel == paveModel)
            {
                _paveImage.mainTexture = image;
            }
        });
    }

    //选中和恢复铺装
    public void SelectPave()
    {
        // The loop stops at the first tile in the same group, so the removal does not disturb the
        // iteration.
        for (int i = 0; i < _selectList.Count; i++)
        {
            if (_selectList[i] != null && _selectList[i]._group == _group)
            {

                _selectList[i]._paveSelect.SetActive(false);
                _selectList.Remove(_selectList[i]);
                break;
            }
        }

        // Selecting a tile that is already selected removes it and adds it again, so its marker
        // stays shown.
        _paveSelect.SetActive(true);
        _selectList.Add(this);
    }

    //设置铺装基本信息
    public void SetPaveInfo1(PavingTypeItemModel paveModel)
    {
        _paveName.text = paveModel.name;
        paveModel.GetThumbnail((paveImage) =>
        {
            _paveImage.mainTexture = paveImage;
        });
    }
}
