/*
 * Shows the gap color of the renderer cached in InteractionViewModel as the selected swatch, and
 * routes later swatch picks to that same renderer, captured at call time.
 */
using UnityEngine;
using com.sytelor;

//砖缝颜色：色块标出所点区域的砖缝颜色，再点色块就改这个区域的砖缝颜色
public class BrickGapColorGroup : MonoBehaviour
{
    public static BrickGapColorGroup _instance;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void OpenClose()
    {
        Renderer render = InteractionViewModel._Instance.cacheRender;
        BrickColor.SetSelect(ShaderUtility.GetGapColor(render));
        BrickColor._selectDel = (color) =>
        {
            ShaderUtility.SetGapColor(render, color);
        };
    }
}
