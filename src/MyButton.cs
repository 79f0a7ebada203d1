/*
 * Gives buttons radio-like selection through the static _LastButton. A click recolors the clicked
 * button with the select color, restores the previous button to its defaults and fires the reset
 * and select callbacks. By default, clicking the selected button again deselects it. With
 * _allowSelf set it stays selected and its select callback fires again. Current records the last
 * clicked button, and Disable and Activate switch the collider and the grey or default colors.
 */
using System;
using UnityEngine;
using com.sytelor;

//按钮
public class MyButton : MonoBehaviour
{
    //选中按钮
    private static MyButton _LastButton;
    //按钮图标
    [SerializeField]
    private UISprite _buttonIcon;
    //按钮图标
    [SerializeField]
    private UISprite _buttonIcon1;
    //按钮名字
    [SerializeField]
    private UILabel _buttonName;
    //按钮默认图标颜色
    [SerializeField]
    private Color32 _defaultIconColor;
    //按钮默认图标颜色
    [SerializeField]
    private Color32 _defaultIconColor1;
    //按钮默认文字颜色
    [SerializeField]
    private Color32 _defaultTextColor;
    //按钮灰色图标、字体颜色
    [SerializeField]
    private Color32 _disableColor = Color.gray;
    //按钮选中时的颜色
    [SerializeField]
    private Color32 _selectColor;
    //默认false，每次点击都恢复默认颜色
    //true为同级按钮直接切换，上一个按钮不会还原状态
    [SerializeField]
    private bool _allowSelf = false;
    //上一个按钮
    public static MyButton LastButton
    {
        get
        {
            return _LastButton;
        }
        set
        {
            _LastButton = value;
        }
    }
    //正在点击的按钮
    public static MyButton Current { get; private set; }
    public static MyButton LastBtn { get { return _LastButton; } }
    //按钮不被选中时的回调
    private Action _mRestAction = null;
    public Action _RestAction
    {
        get
        {
            return _mRestAction;
        }
        set
        {
            _mRestAction = value;
        }
    }

    //按钮被选中时的回调
    private Action _mSelectAction = null;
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

    /// <summary>
    /// Clears the shared selection if this button holds it, so a later click does not try to
    /// recolor a destroyed button.
    /// </summary>
    protected void OnDestroy()
    {
        if(_LastButton == this)
        {
            _LastButton = null;
        }
    }

    //点击切换按钮
    public void OnClick()
    {
        Current = this;
        if (_allowSelf)
        {
            _AllowContinuousSelectSelf();
            return;
        }

        //切换上一个按钮
        if (_LastButton != null)
        {
            // The previous button is reset before the identity check. A second click on the
            // selected button therefore restores its default colors, fires its reset callback and
            // leaves nothing selected.
            RestSelect(_LastButton);
            
            //是同一个按钮，就返回
            if (_LastButton == this)
            {
                _LastButton = null;
                return;
            }
        }

        _SetButton(this, _selectColor, _selectColor, _selectColor);

        //选中按钮的回调
        if(_SelectAction != null)
        {
            _SelectAction();
        }

        _LastButton = this;
    }

    //切换上一个按钮
    public void RestSelect()
    {
        // Unlike RestSelect(MyButton), this overload also clears the shared selection, whichever
        // button holds it.
        _SetButton(this, _defaultIconColor, _defaultIconColor1, _defaultTextColor);
        _LastButton = null;

        //不选中按钮的回调
        if (_RestAction != null)
        {
            _RestAction();
        }
    }

    //还原自己：如同再点一次
    public void RestSelf()
    {
        // Setting Current and _LastButton first makes the reset look like a repeat click on this
        // button; _LastButton is cleared again afterwards.
        Current = _LastButton = this;
        RestSelect(this);
        _LastButton = null;
    }

    //切换上一个按钮
    public void RestSelect(MyButton myBtn)
    {
        _SetButton(myBtn, myBtn._defaultIconColor, myBtn._defaultIconColor1, myBtn._defaultTextColor);

        //不选中按钮的回调
        if (myBtn._RestAction != null)
        {
            myBtn._RestAction();
        }
    }

    //设置按钮的颜色
    private void _SetButton(MyButton button, Color32 iconColor1, Color32 iconColor2, Color32 textColor)
    {
        if (button._buttonIcon != null)
        {
            button._buttonIcon.color = iconColor1;
        }

        if (button._buttonIcon1 != null)
        {
            button._buttonIcon1.color = iconColor2;
        }

        if (button._buttonName != null)
        {
            button._buttonName.color = textColor;
        }
    }

    //禁用按钮
    public void Disable()
    {
        BoxCollider box = GetComponent<BoxCollider>();
        if(box != null)
        {
            box.enabled = false;
        }

        if(_buttonIcon != null)
        {
            _buttonIcon.color = _disableColor;
        }

        if (_buttonIcon1 != null)
        {
            _buttonIcon1.color = _disableColor;
        }

        if (_buttonName != null)
        {
            _buttonName.color = _disableColor;
        }

        // The shared selection is cleared whichever button holds it, so the next click on any
        // button resets no previous one.
        if(_LastButton != null)
        {
            _LastButton = null;
        }
    }

    //激活按钮
    public void Activate(GameObject g)
    {
        Activate();
    }
    public void Activate()
    {
        _SetButton(this, _defaultIconColor, _defaultIconColor1, _defaultTextColor);
        BoxCollider box = GetComponent<BoxCollider>();
        if (box != null)
        {
            box.enabled = true;
        }
    }

    //点击当前按钮，显示当前按钮
    private void _AllowContinuousSelectSelf()
    {
        // When this button is already selected, only its select callback fires again and its
        // colors stay as they are.
        if (_LastButton != null)
        {
            //是同一个按钮，就返回
            if (_LastButton == this)
            {
                //选中按钮的回调
                if (_SelectAction != null)
                {
                    _SelectAction();
                }
                
                return;
            }

            RestSelect(_LastButton);
        }

        _SetButton(this, _selectColor, _selectColor, _selectColor);

        //选中按钮的回调
        if (_SelectAction != null)
        {
            _SelectAction();
        }
        
        _LastButton = this;
    }
}
