/*
 * Wires the room's interaction buttons to the panels that carry out each action, and links the
 * paving manager's area-setting event to the brick-gap controls. The button actions are assigned
 * in _AddClickAction, which is invoked 0.3 seconds after Start, so until then these buttons carry
 * none of them. OnDestroy removes both event subscriptions made there.
 */
using System;
using UnityEngine;
using com.sytelor;

//交互界面
public class InteractionViewModel : MonoBehaviour
{
    public static InteractionViewModel _Instance;

    [SerializeField]
    private TweenRotation _switchFullScreenTween;

    [Header("自定义按钮")]
    [SerializeField]
    private CustomButton _backScenes;

    [SerializeField]
    private CustomButton _switchFullScreen;

    [SerializeField]
    private CustomButton _switchBrickGap;

    [SerializeField]
    private CustomButton _funtion;

    [SerializeField]
    private CustomButton _setting;

    [SerializeField]
    private CustomButton _share;

    [SerializeField]
    private CustomButton _VR;

    public Action _onVRFullScreenDel;

    [SerializeField]
    private CustomButton _move;

    [SerializeField]
    private CustomButton _rotate;

    [SerializeField]
    private CustomButton _brickGap;

    [SerializeField]
    private CustomButton _undo;

    [SerializeField]
    private CustomButton _esc;

    public CustomButton switchBrickGap { get { return _switchBrickGap; } }

    public GameObject _VRObj { get { return _VR.gameObject; } }

    public CustomButton _undoBtn { get { return _undo; } set { _undo = value; } }

    private Texture2D _mPrintscreen;

    /// <summary>
    /// FullShot sets this to the UI-less screen capture of a 2D share just before ShareView is
    /// shown.
    /// </summary>
    public Texture2D _printscreen
    {
        get { return _mPrintscreen; }
        set { _mPrintscreen = value; }
    }

    void Awake()
    {
        _Instance = this;
    }

    private void Start()
    {
        // The undo button starts disabled; AwakenUndo turns it on or off when the undo manager
        // reports a state change.
        _undo.Disable();
        Invoke("_AddClickAction", 0.3f);
    }

    private void _AddClickAction()
    {
        _backScenes._SelectAction = _OnBackScenes;
        _switchFullScreen._SelectAction = OpenFullScreen;
        _switchFullScreen._RestAction = CloseFullScreen;
        // The gap panel opens on select, but the reset closes it only when CustomButton.Current
        // and LastBtn are both this button; any other reset leaves the panel as it is.
        _switchBrickGap._SelectAction = BtnsMenuGroup._Instance.OpenBrickGapPanel;
        _switchBrickGap._RestAction = () =>
        {
            if (CustomButton.Current == _switchBrickGap && CustomButton.LastBtn == _switchBrickGap)
                BtnsMenuGroup._Instance.CloseBrickGapPanel();
        };
        _funtion._SelectAction = FunctionPanel._Instance.OpenFunctionPanel;
        _VR._SelectAction = _OnVR;
        _share._SelectAction = _OnShare;
        _setting._SelectAction = _OnSetting;
        _move._SelectAction = FunctionPanel._Instance.OnMove;
        _move._RestAction = FunctionPanel._Instance.RestMove;
        _rotate._SelectAction = FunctionPanel._Instance.OnRotate;
        _rotate._RestAction = FunctionPanel._Instance.RestRotate;
        _undo._SelectAction = FunctionPanel._Instance.OnUndo;

        _esc._SelectAction = FunctionPanel._Instance.OnEsc;

        // Undo state changes go to FunctionPanel.AwakenUndo, which toggles _undo; OnDestroy
        // removes this same handler.
        Singleton<UndoCommandManager>.Instance.onUndoStateChanged += FunctionPanel._Instance.AwakenUndo;
        _AddClickSceneEvent();
    }

    private void OnDestroy()
    {
        // The handler is removed only while the undo manager singleton still exists.
        if (Singleton<UndoCommandManager>.Instance != null)
        {
            Singleton<UndoCommandManager>.Instance.onUndoStateChanged -= FunctionPanel._Instance.AwakenUndo;
        }
        // The paving manager outlives this view (a logout destroys it), so its handler goes too.
        Singleton<PavingManager>.Instance.onAreaSettingEvent -= _onAreaSetting;
        _Instance = null;
    }

    #region 自定义按钮功能

    private void _OnBackScenes()
    {
        // Both toggle buttons are reset through RestSelf before the back delegate runs; that
        // delegate is optional and skipped when null.
        _switchBrickGap.RestSelf();
        _switchFullScreen.RestSelf();
        if (BackSceneLsits._backSceneDel != null)
        {
            BackSceneLsits._backSceneDel();
        }
    }

    /// <summary>
    /// Selecting the full-screen toggle calls FullScreen.OutFullScreen, which fires
    /// _RestFullAction, so LeftGroup._Open runs. CloseFullScreen fires _FullAction and so
    /// LeftGroup._Close.
    /// </summary>
    public void OpenFullScreen()
    {
        _switchFullScreenTween.Play(true);
        FullScreen._Instance.OutFullScreen();
    }

    public void CloseFullScreen()
    {
        _switchFullScreenTween.Play(false);
        FullScreen._Instance.IntoFullScreen();
    }

    private Renderer _cacheRender;
    private System.Action<Renderer> _onAreaSetting;

    public Renderer cacheRender { get { return _cacheRender; } }

    private void _AddClickSceneEvent()
    {
        // Kept in a field so OnDestroy can remove the same delegate. Each reported renderer is
        // cached. When tile gaps are enabled, the gap panels open, the slider shows that
        // renderer's gap width, and slider changes write back to it.
        _onAreaSetting = (render) =>
        {
            _cacheRender = render;
            if (AppConfig.IsEnableTileGap)
            {
                BtnsMenuGroup._Instance.OpenBrickGapPanel();

                LeftGroup._instance.OpenBrickGapColorGroup();
                LeftGroup._instance.CloseProductGroup();
                BrickGapColorGroup._instance.OpenClose();
                RightGroup._Instance.OnProductIntoScreen();

                BrickGapSize._instance.sliderValue = ShaderUtility.GetGapWidth(render);

                // changeDel is replaced on each area event and reads _cacheRender when called, so
                // a later selection sends slider edits to the new renderer.
                BrickGapSize._instance.changeDel = ((float f) =>
                {
                    ShaderUtility.SetGapWidth(_cacheRender, f);
                });
            }
        };
        Singleton<PavingManager>.Instance.onAreaSettingEvent += _onAreaSetting;
    }

    #endregion 自定义按钮功能

    #region VR

    /// <summary>
    /// The VR view opens over the faded interaction view; its back delegate only shows the
    /// interaction view again.
    /// </summary>
    private void _OnVR()
    {
        VRUtility.Enable(true, false);
        ViewManager.ShowView(ViewName.VRView);
        ViewManager.HideViewAlpha(ViewName.InteractionView);
        VRView._instance._backDel = () =>
        {
            //重新激活一下按键!!!
            ViewManager.ShowView(ViewName.InteractionView);
        };
    }

    #endregion VR

    #region 分享

    private void _OnShare()
    {
        FullShot._instance.Open();
    }

    #endregion 分享

    #region 设置

    private void _OnSetting()
    {
        SettingPanel._Instance.OpenSetting();
    }

    #endregion 设置
}
