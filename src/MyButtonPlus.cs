/*
 * Colours groups of sprites and labels to show which button is selected, keeping one selection at
 * a time across all instances in a static field. A click, or the start-selected flag, first resets
 * the previous button to its default colours and calls its reset callback. It then applies this
 * button's select colours and calls its select callback.
 */
using UnityEngine;
using System;

public class MyButtonPlus : MonoBehaviour {
  #region 成员
  /// <summary>
  /// 需要变色的精灵组
  /// </summary>
  [SerializeField]
  private UISprite[] _spriteGroup;
  /// <summary>
  /// Parallel to _spriteGroup: element i colours sprite i, so this array needs at least as many
  /// entries as the group. The same holds for the select colours and for both text colour arrays.
  /// </summary>
  [SerializeField]
  private Color32[] _spriteDefaultColor;
  [SerializeField]
  private Color32[] _spriteSelectColor;
  /// <summary>
  /// 文本组
  /// </summary>
  [SerializeField]
  private UILabel[] _textGroup;
  [SerializeField]
  private Color32[] _textDefaultColor;
  [SerializeField]
  private Color32[] _textSelectColor;
  /// <summary>
  /// 开始是否是选中状态
  /// </summary>
  [SerializeField]
  private bool _isStartSelect = false;

  /// <summary>
  /// 上一个选中的按钮
  /// </summary>
  private static MyButtonPlus _lastPlusButton;

  /// <summary>
  /// 切换到非当前按钮时，会回调
  /// </summary>
  private Action _mRestAction;
  /// <summary>
  /// 切换到当前按钮时，会回调
  /// </summary>
  private Action _mSelectAction;
  #endregion

  #region 属性
  public Action _RestAction
  {
    get
    {
      return  _mRestAction;
    }
    set
    {
      _mRestAction = value;
    }
  }

  public Action _SelectAction
  {
    get
    {
      return _mSelectAction;
    }
    set
    {
      _mSelectAction = value;
    }
  }
  #endregion

  void Start()
  {
    if (_isStartSelect)
    { //开始状态要设置为选中
      _Select();
    }
  }

  void OnDestroy()
  {
    // Cleared only when this button is the selected one, so no later click reaches a destroyed
    // button.
    if (_lastPlusButton == this)
    {
      _lastPlusButton = null;
    }
  }

  void OnClick()
  {
    _Select();
  }

  /// <summary>
  /// Clicking the button that is already selected runs its own reset callback and then its select
  /// callback, because the previous button is this one.
  /// </summary>
  void _Select()
  {
    // The previous button is reset first, with its own reset callback.
    _OnRestButton();
    _SetButtonColor(this, _spriteSelectColor, _textSelectColor);
    //当点击当前按钮时才触发选择回调
    if (_SelectAction != null)
    {
      _SelectAction();
    }
    _lastPlusButton = this;
  }

  void _OnRestButton()
  {
    if (_lastPlusButton == null)
      return;
    _SetButtonColor(_lastPlusButton, _lastPlusButton._spriteDefaultColor, _lastPlusButton._textDefaultColor);
    //当点击非当前按钮时才触发重置回调
    if (_lastPlusButton._mRestAction != null)
    {
      _lastPlusButton._mRestAction();
    }
    _lastPlusButton = null;
  }

  void _SetButtonColor(MyButtonPlus button, Color32[] spriteColor, Color32[] textColor)
  {
    for (int i = 0, len = button._spriteGroup.Length; i < len; i++)
    {
      button._spriteGroup[i].color = spriteColor[i];
    }
    for (int i = 0, len = button._textGroup.Length; i < len; i++)
    {
      button._textGroup[i].color = textColor[i];
    }
  }

}
