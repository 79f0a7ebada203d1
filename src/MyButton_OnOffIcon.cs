/*
 * Marks one selected button among all instances. The selected one shows its select colour on both
 * labels and a visible icon; the others show their default colour and a hidden icon. The static
 * _LastButton holds the selection. A click resets that button, including its reset callback, then
 * marks this one and calls this one's select callback.
 */
using UnityEngine;
using System;

public class MyButton_OnOffIcon : MonoBehaviour {
  #region 字段
  #region 成员
  [SerializeField]
  private UILabel _btnName;
  [SerializeField]
  private UILabel _btnEnglishName;
  [SerializeField]
  private UnityEngine.Color32 _defaultColor = Color.white;
  [SerializeField]
  private UnityEngine.Color32 _selectColor = Manager.SelectColor;
  [SerializeField]
  private GameObject _btnSelectIco;
  /// <summary>
  /// When false, clicks on the already selected button are ignored. When true, such a click resets
  /// and reselects the button, running both of its callbacks.
  /// </summary>
  [SerializeField]
  private bool _allowClickAgain = false;
  private static MyButton_OnOffIcon _LastButton;

  private Action _mRestAction;
  private Action _mSelectAction;
  #endregion
  #endregion

  #region 属性
  public static MyButton_OnOffIcon LastButton
  {
    get { 
      return MyButton_OnOffIcon._LastButton; 
    }
    set {
      MyButton_OnOffIcon._LastButton = value;
    }
  }

  public GameObject _gameObj
  {
    get { return this.gameObject; }
    set { }
  }

  public Action _RestAction
  {
    get
    {
      return this._mRestAction;
    }
    set
    {
      this._mRestAction = value;
    }
  }

  public Action _SelectAction
  {
    get
    {
      return this._mSelectAction;
    }
    set
    {
      this._mSelectAction = value;
    }
  }

  #endregion
  #region 方法
  #region 事件函数
  void OnDestroy()
  {
    // Runs for every destroyed button, whether or not it was the selected one.
    MyButton_OnOffIcon._LastButton = null;
  }

  void OnClick()
  {
    if (this == _LastButton && !this._allowClickAgain)
      return;
    this._ClickBtn();
  }
  #endregion

  #region 功能函数
  void _ClickBtn()
  {
    _RestLastBtn();
    _btnName.color = _selectColor;
    _SetEnglishName(this, _selectColor);
    _btnSelectIco.SetActive(true);
    _LastButton = this;
    if (_mSelectAction != null)
    {
      _mSelectAction();
    }
  }

  void _RestLastBtn()
  {
    if (_LastButton == null)
      return;
    // The previous button gets its own default colour and its own reset callback.
    _LastButton._btnName.color = _LastButton._defaultColor;
    _SetEnglishName(_LastButton, _LastButton._defaultColor);
    _LastButton._btnSelectIco.SetActive(false);
    if (_LastButton._mRestAction != null)
    {
      _LastButton._mRestAction();
    }
  }

  /// <summary>
  /// Restores only the look. It neither calls the reset callback nor clears _LastButton, so if this
  /// was the selected button, further clicks on it are still ignored unless _allowClickAgain is
  /// set.
  /// </summary>
  public void RestButton()
  {
    _btnName.color = _defaultColor;
    _SetEnglishName(this, _defaultColor);
    _btnSelectIco.SetActive(false);
  }

  void _SetEnglishName(MyButton_OnOffIcon btn, UnityEngine.Color32 color)
  {
    btn._btnEnglishName.color = color;
    // Set after the colour, so the English name stays at half opacity whatever alpha the colour
    // carries.
    btn._btnEnglishName.alpha = 0.5f;
  }
  #endregion
  #endregion
}
