/*
 * Shows a filter label that belongs to a group, where one label per group is marked as selected.
 * OnSelectType searches the static _SelectBtn list, shared by all labels, for an entry in the same
 * _Group, recolors that entry to Color102 and removes it, then colors itself SelectColor and adds
 * itself. The list therefore holds at most one label per group: picking A and then B in group 1
 * leaves only B listed. SetInfo fills in the name, id and group and enlarges the tap collider.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneType : MonoBehaviour
{
    [SerializeField]
    private UILabel _SceneTypeName;
    [SerializeField]
    private BoxCollider _box;

    [SerializeField]
    private int _Group;

    [SerializeField] private com.sytelor.CacheType _cacheType;

    [SerializeField] private com.sytelor.SortType _sortType;

    private string _typeId;

    public string TypeId
    {
        get { return _typeId; }
    }

    public com.sytelor.CacheType CacheType
    {
        get { return _cacheType; }
    }

    public com.sytelor.SortType SortType
    {
        get { return _sortType; }
    }

    public UILabel TypeName
    {
        get { return _SceneTypeName; }
        set { _SceneTypeName = value; }
    }

    public int Group
    {
        get { return _Group; }
        set { _Group = value; }
    }

    public string STypeName
    {
        get { return _SceneTypeName.text; }
        set { _SceneTypeName.text = value; }
    }

    private static List<SceneType> _SelectBtn = new List<SceneType>();

    private void OnDestroy()
    {
        foreach (var sceneType in _SelectBtn)
        {
            if (_Group == sceneType._Group)
            {
                // Removes this label, not the one found, when any listed label shares its group;
                // the break stops enumeration right after the list changes.
                _SelectBtn.Remove(this);
                break;
            }
        }
    }

    public void SetInfo(string name, string id, int group)
    {
        _SceneTypeName.text = name;
        _typeId = id;
        _Group = group;
        // Auto-resize goes off first so the collider keeps its enlarged size; each call adds
        // another 60 to its width and height.
        _SceneTypeName.autoResizeBoxCollider = false;
        _box.size += new Vector3 (60f, 60f, 0f);
    }
    //点击筛选出来按钮的函数
    public void OnSelectType(GameObject g = null)
    {
        var listCount = _SelectBtn.Count;
        if (listCount > 0)
        {
            for (int i = 0; i < listCount; i++)
            {
                if (_SelectBtn[i].Group == _Group)
                {
                    _SelectBtn[i].TypeName.color = Manager.Color102;
                    _SelectBtn.RemoveAt(i);
                    break;
                }
            }
        }
        _SceneTypeName.color = Manager.SelectColor;
        _SelectBtn.Add(this);
    }

    public void RestSelect()
    {
        // Only recolors the label; it stays in _SelectBtn.
        _SceneTypeName.color = Manager.YellowText;
    }
}
