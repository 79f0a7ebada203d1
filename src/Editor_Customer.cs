/*
 * Color set editable in the inspector and grouped by headers. The search-box entries default to
 * Manager's shared color constants. The refresh flag is only set by the context menu; nothing in
 * this file reads or clears it.
 */
using UnityEngine;

public class Editor_Customer : MonoBehaviour
{
    [Header("顶部一条")]
    public Color32 back;
    public Color32 backPress;
    public Color32 title;
    public Color32 topBg;
    public Color32 add;
    public Color32 addPress;
    [Header("菜单按钮")]
    public Color32 menuIcon;
    public Color32 menuName;
    public Color32 invokeFg;
    public Color32 invokeIcon;

    [Header("   搜索框")]
    public Color32 searchBg = Color.white;
    public Color32 searchIcon = Manager.Color178;
    public Color32 searchDefault = Manager.Color178;
    public Color32 searchInput = Manager.Color51;
    public Color32 searchSelect = Manager.Color178;
    public Color32 searchCarte = Manager.Color102;

    public bool refresh;

    [ContextMenu("刷新")]
    void Editor_Refresh()
    {
        refresh = true;
    }
}
