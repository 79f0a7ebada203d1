/*
 * Drives the login screen: a short delay after start the logo tween plays, and when it finishes
 * the logo scales and the input group fades in. Each enable refills the account, password and
 * remember flag from LoginInfo and allows a login attempt again. A click sends the credentials to
 * ModelManager.OnLogin behind a loading popup, and the _startLoad flag blocks further clicks until
 * the reply arrives. A failure shows the error group; a success closes any open error and swaps to
 * the home view.
 */
using System;
using UnityEngine;
using com.sytelor;

//登录界面
public class LoginViewModel : MonoBehaviour
{
    //LOGO下方的阴影
    [SerializeField]
    private GameObject _LogoFg;
    //让LOGO上下移动
    [SerializeField]
    private TweenPosition _LogoTween;
    //logo缩小
    [SerializeField]
    private TweenScale _Logo;
    //让输入框显示
    [SerializeField]
    private TweenAlpha _LoginGroup;
    //账号输入框
    [SerializeField]
    private UIInput _Accout;
    //密码输入框
    [SerializeField]
    private UIInput _Password;
    //记住密码
    [SerializeField]
    private UIToggle _RememberPassword;
    //登录按钮
    [SerializeField]
    private GameObject _LoginBtn;
    //登录按钮偏移
    [SerializeField]
    private TweenPosition _loadBtnTween;
    //错误组
    [SerializeField]
    private GameObject _errowGroup;
    //错误提示
    [SerializeField]
    private UILabel _errowText;
    //关闭错误提示的回调
    private Action _closeErrow = null;
    //设置是否可以登录
    private bool _startLoad = true;
    //账号
    public string Account
    {
        get
        {
            return _Accout.value;
        }
        set
        {
            _Accout.value = value;
        }
    }
    //密码
    public string Password
    {
        get
        {
            return _Password.value;
        }
        set
        {
            _Password.value = value;
        }
    }
    void Start ()
    {
        _Logo.gameObject.SetActive(true);
        _LogoFg.gameObject.SetActive(true);
        // Chaining the second stage onto this tween's finish keeps the logo scale and the input
        // fade from starting before the logo has moved.
        EventDelegate.Add(_LogoTween.onFinished, LogoUpMoveFinish);
        // Unity's Invoke finds the method by name, so renaming MoveLogo breaks this delayed call
        // without a compile error.
        Invoke("MoveLogo", 0.1f);
        UIEventListener.Get(_LoginBtn).onClick += _OnLogin;
    }

    //将输入框显示出来
    void OnEnable()
    {
        _startLoad = true;
        _SetInputInfo();
    }

    //设置输入框基本信息
    private void _SetInputInfo()
    {
        _Accout.value = LoginInfo.Read().Account;
        _Password.value = LoginInfo.Read().Password;
        _RememberPassword.value = LoginInfo.Read().KeepPassword;
    }

    //LOGO上下移动
    void MoveLogo()
    {
        _LogoTween.Play(true);
    }

    //LOGO上下移动结束
    private void LogoUpMoveFinish()
    {
        _Logo.Play(true);
        _LoginGroup.Play(true);
    }

    //登录点击
    private void _OnLogin(GameObject g)
    {
        _OnLogin();
    }

    //登录
    private void _OnLogin()
    {
        // Works as a one-shot latch: the first click sets it false, and only the callback's
        // failure paths or the next OnEnable set it back, so clicks while a request is pending are
        // ignored.
        if (!_startLoad)
            return;
        else
            _startLoad = false;

        Debug.Log("账号：" + _Accout.value);
        PopupsManager.ShowLoading();
        ModelManager.OnLogin(_Accout.value, _Password.value, _RememberPassword.value, (keyValue) =>
        {
            bool state = keyValue.Key;
            TokenResponseModel tokenModel = keyValue.Value;

            Debug.Log("记住密码： " + _RememberPassword.value);
            PopupsManager.Close();


            if (!state)
            {
                _startLoad = true;
                _OpenErrowPrompt(tokenModel.errmsg);
                return;
            }
            else
            {
                if (tokenModel == null)
                {
                    _startLoad = true;
                    _OpenErrowPrompt("账号或密码不正确，请重新输入！");
                    return;
                }
                else
                {
                    // _closeErrow is set only while the error prompt is open, so this hides the
                    // prompt and plays the button tween back before the view changes.
                    if (_closeErrow != null)
                        _closeErrow();

                    ViewManager.ShowView(ViewName.HomeView);
                    ViewManager.DeleView(ViewName.LoginView);
                }
            }
        });
    }

    //打开错误提示
    private void _OpenErrowPrompt(string errow)
    {
        _errowGroup.gameObject.SetActive(true);
        _errowText.text = errow;
        // The button offset tween plays forward here and in reverse in _CloseErrowPrompt, so the
        // two calls must stay paired.
        _loadBtnTween.Play(true);
        _closeErrow = _CloseErrowPrompt;
    }

    //关闭错误提示
    private void _CloseErrowPrompt()
    {
        _errowText.text = string.Empty;
        _errowGroup.SetActive(false);
        _loadBtnTween.Play(false);
        _closeErrow = null;
    }
}
