/*
 * Color settings editable in the inspector; the context menu only sets refresh, and nothing in
 * this file reads or clears it.
 */
using UnityEngine;

public class Editor_Add : MonoBehaviour
{
    public Color32 cancelNormal;
    public Color32 cancelPress;
    public Color32 sexFg;
    public Color32 sexIcon;
    public Color32 submitNormal;
    public Color32 submitBgNormal;
    public Color32 submitPress;
    public bool refresh;

    [ContextMenu("刷新")]
    void Editor_Refresh()
    {
        refresh = true;
    }
}
