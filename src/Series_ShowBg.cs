/*
 * Shows one seam category entry and keeps a single selection across all entries through static
 * fields holding the selected entry and its id. Select moves the highlight from the previous entry
 * to this one; InfoSet, called when an entry gets new data, recolours it by comparing its id with
 * the selected id.
 */
using com.sytelor;
using UnityEngine;

public class Series_ShowBg : MonoBehaviour
{

    [SerializeField]
    private UILabel _name;
    [SerializeField]
    private UISprite _bg;

    private SeamCategoryItemModel _model;
    public SeamCategoryItemModel GetModel
    {
        get { return _model; }
    }
    private string _id;

    private static Series_ShowBg _last;
    private static string _lastId;

    private bool _isSelect;

    /// <summary>
    /// 设置相关信息
    /// </summary>
    public void InfoSet(SeamCategoryItemModel model)
    {
        _model = model;
        _id = model.id;
        _name.text = model.name;

        // Before any selection exists, the entry keeps whatever colour it already has.
        if (string.IsNullOrEmpty(_lastId))
        {
            return;
        }

        _Rolling();
    }

    /// <summary>
    /// 选中
    /// </summary>
    public void Select()
    {
        // Reselecting the current id does nothing, so repeated clicks never reset and redraw.
        if (_id == _lastId)
        {
            return;
        }
        if (null != _last)
        {
            _last._Rest();
        }
        _Select();

        _last = this;
        _lastId = _id;
    }

    /// <summary>
    /// 滚动
    /// </summary>
    private void _Rolling()
    {
        if (_id == _lastId)
        {
            _Select();
        }
        else
        {
            _Rest();
        }
    }

    /// <summary>
    /// 选中效果
    /// </summary>
    private void _Select()
    {
        // _isSelect skips redundant colour changes.
        if (_isSelect)
        {
            return;
        }
        _isSelect = true;
        _bg.color = Manager.ZG_41BEA0;
    }

    /// <summary>
    /// 回到原来的状态
    /// </summary>
    private void _Rest()
    {
        if (!_isSelect)
        {
            return;
        }
        _isSelect = false;
        _bg.color = Manager.ZG_015847;
    }

    /// <summary>
    /// 给砖缝add组件
    /// </summary>
    [ContextMenu("添加组件")]
    void Editor_Addcompoment()
    {
        // Editor helper that expects children named Name, Select and Arrow.
        _name = transform.Find("Name").GetComponent<UILabel>();
        _bg = transform.Find("Select").GetComponent<UISprite>();
        transform.Find("Arrow").gameObject.SetActive(false);
    }

}
