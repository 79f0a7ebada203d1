/*
 * Scene color settings editable in the inspector; the context menu only sets refresh, which
 * nothing here reads or clears.
 */
using UnityEngine;

public class Editor_Scene : MonoBehaviour
{
    public Color32 topBgColor;
    public Color32 backBtnColor;
    public Color32 openMenuColor;
    public Color32 menuIconColor;
    public Color32 menuBtnDefaultColor;
    public Color32 menuBtnSelectColor;
    public Color32 imageBorderColor;
    public Color32 imageStartColor;
    public Color32 downloadingColor;
    public bool refresh;

    [ContextMenu("刷新")]
    void Editor_Refresh()
    {
        refresh = true;
    }
}
