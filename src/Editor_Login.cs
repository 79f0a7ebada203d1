/*
 * Keeps Inspector colours for a login view plus a refresh flag, which a context-menu entry named
 * 刷新 raises from the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class Editor_Login : MonoBehaviour {

  #region 字段
  public bool isRefresh = false;

  #region 颜色
  public Color32 viewMainColor = Color.white;
  public Color32 inputDefault = Color.white;
  public Color32 input = Color.white;
  public Color32 inputSelect = Color.white;
  public Color32 inputCaret = Color.white;
  public Color32 loginBtnBg = Color.white;
  public Color32 loginBtnText = Color.white;
  #endregion
  #endregion

  #region 方法
  /// <summary>
  /// This class only ever sets the flag to true; it never clears it.
  /// </summary>
  [ContextMenu("刷新")]
  public void OnRefresh()
  {
    isRefresh = true;
  }
  #endregion
}
