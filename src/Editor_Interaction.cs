/*
 * Inspector-editable colour set; three colours default to Manager.SelectColor and the area-switch
 * hook colour defaults to white.
 */
using UnityEngine;

public class Editor_Interaction : MonoBehaviour {

  #region 颜色组
  public Color32 selectColor = Manager.SelectColor;
  public Color32 areaSwitchBtnBg = Manager.SelectColor;
  public Color32 areaSwitchBtnHook = Color.white;
  public Color32 brickColorBtnBorder = Manager.SelectColor;
  #endregion
}
