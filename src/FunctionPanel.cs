/*
 * Slides the function panel in and out and announces its opening and closing through two actions,
 * which FullScreen and LeftGroup subscribe to in their Start. The move and rotate buttons switch
 * global tile editing flags in AppConfig, undo goes to the UndoCommandManager singleton, and
 * AwakenUndo mirrors the undo state onto the interaction view's undo button.
 */
using System;
using UnityEngine;
using com.sytelor;

public class FunctionPanel : MonoBehaviour
{
    public static FunctionPanel _Instance;

    [SerializeField]
    private TweenPosition _tweenPos;
    public Action _OpenFunctionAction;
    public Action _CloseFunctionAction;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    public void OpenFunctionPanel()
    {
        RightGroup._Instance.OnProductIntoScreen();
        _tweenPos.Play(true);
        if (null != _OpenFunctionAction)
        {
            _OpenFunctionAction();
        }
    }

    public void CloseFunctionPanel()
    {
        // RestOnProductIntoScreen is called only when no product is current. Otherwise the right
        // group keeps the state OpenFunctionPanel gave it.
        if (ProductPanel._Instance._currentProduct == null)
        {
            //没有选择产品退出然后
            RightGroup._Instance.RestOnProductIntoScreen();
        }
        _tweenPos.Play(false);
        if (null != _CloseFunctionAction)
        {
            _CloseFunctionAction();
        }
    }

    public void OnMove()
    {
        Debug.Log("点击移动");
        AppConfig.IsEnableTileOffset = true;
    }

    public void RestMove()
    {
        Debug.Log("取消移动");
        AppConfig.IsEnableTileOffset = false;
    }

    public void OnRotate()
    {
        AppConfig.IsEnableTileRotation = true;
        Debug.Log("点击旋转");
    }

    public void RestRotate()
    {
        AppConfig.IsEnableTileRotation = false;
        Debug.Log("取消旋转");
    }

    public void OnUndo()
    {
        Debug.Log("点击撤销");

        Singleton<UndoCommandManager>.Instance.Undo();
    }

    /// <summary>
    /// InteractionViewModel subscribes this to the undo manager's state change, so the undo button
    /// follows the reported state.
    /// </summary>
    public void AwakenUndo(bool isWake)
    {
        if (isWake)
        {
            InteractionViewModel._Instance._undoBtn.Activate();
        }
        else
        {
            InteractionViewModel._Instance._undoBtn.Disable();
        }
    }

    public void OnEsc()
    {
        Debug.Log("点击退出");
        CloseFunctionPanel();
    }
}
