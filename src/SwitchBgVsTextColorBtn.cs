/*
 * Radio-style button where the static _last holds the selected one. Selecting shows white text and
 * the background; resetting shows Manager.GreenColor text and hides the background.
 */
using UnityEngine;
using System;

public class SwitchBgVsTextColorBtn : MonoBehaviour {

  #region 字段
  [SerializeField]
  private UILabel _btnName;
  [SerializeField]
  private GameObject _btnBg;

  private static SwitchBgVsTextColorBtn _last;
  #endregion

  #region 属性
  public event Action _clickEvent;
  #endregion

  #region 方法
  #region 事件函数
  void OnClick()
  {
    Select();
    // Selection happens before the click event fires, so subscribers already see this button as
    // selected.
    if (_clickEvent != null)
    {
      _clickEvent();
    }
  }
  
  void OnDestroy()
  {
    _clickEvent = null;
  }
  #endregion

  [ContextMenu("选中")]
  public void Select()
  {
    if (this != _last && _last != null)
    {
		_last.RestSelect();
    }
    _btnName.color = Color.white;
    _btnBg.SetActive(true);
    _last = this;
  }

  public void RestSelect()
  {
    _btnName.color = Manager.GreenColor;
    _btnBg.SetActive(false);
    _last = null;
  }

  #endregion
}
