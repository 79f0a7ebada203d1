/*
 * Passes full-screen requests on to whatever handlers are subscribed to its two actions, and fades
 * its own panel opposite to the function panel: HidePanel runs when that panel opens and ShowPanel
 * when it closes. Start reads FunctionPanel._Instance, which that panel sets in Awake.
 */
using System;
using UnityEngine;

public class FullScreen : MonoBehaviour
{
    public static FullScreen _Instance;

    [SerializeField]
    private TweenAlpha _tweenAlpha;
    public Action _RestFullAction;
    public Action _FullAction;

    void Awake()
    {
        _Instance = this;
    }

    void Start()
    {
        FunctionPanel._Instance._OpenFunctionAction += HidePanel;
        FunctionPanel._Instance._CloseFunctionAction += ShowPanel;
    }

    public void OutFullScreen()
    {
        if (null != _RestFullAction)
        {
            _RestFullAction();
        }
    }

    public void IntoFullScreen()
    {
        if (null != _FullAction)
        {
            _FullAction();
        }
    }

    public void HidePanel()
    {
        _tweenAlpha.Play(true);
    }

    public void ShowPanel()
    {
        _tweenAlpha.Play(false);
    }
}
