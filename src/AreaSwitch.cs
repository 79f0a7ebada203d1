using UnityEngine;
using com.sytelor;
using System;

/// <summary>
/// A toggle row for one paving area. InitAreaState sets the label and the highlight from
/// PavingAreaUtility's current visibility for that area, and each click flips that visibility and
/// the highlight together. A selected row has the check sprite enabled and its background alpha
/// raised from 0.3 to 0.86. Setting Value also updates the highlight, after first notifying
/// SwitchAreaMethod.
/// </summary>
public class AreaSwitch : MonoBehaviour {

    #region 组件配置
    private System.Action<bool> _mSwitchAreaAction;
    public System.Action<bool> SwitchAreaMethod {
        get {
            return _mSwitchAreaAction;
        }
        set {
            _mSwitchAreaAction = value;
        }
    }

    [SerializeField]
    UILabel _areaName;

    [SerializeField]
    UISprite _bg;

    [SerializeField]
    UISprite _select;

    private bool _value;
    public bool Value {
        get {
            return _value;
        }

        set {
            _value = value;
            if(SwitchAreaMethod != null)
                SwitchAreaMethod(_value);
            if(_value) {
                _OnSelect();
            }
            else {
                _CancleSelect();
            }
        }
    }

    /// <summary>
    /// NGUI sends OnClick to this object. The new state comes from PavingAreaUtility rather than
    /// from _value, which a click leaves unchanged.
    /// </summary>
    void OnClick() {
        bool isShow = !PavingAreaUtility.IsShow(_areaType);
        PavingAreaUtility.Show(_areaType, isShow);
        _SwitchSelect(isShow);
    }

    #endregion

    PavingAreaType _areaType;
    public void InitAreaState(string name, PavingAreaType areaType) {
        _areaName.text = name;
        _SwitchSelect(PavingAreaUtility.IsShow(areaType));
        _areaType = areaType;
    }

    #region 业务方法
    /// <summary>
    /// 切换展示与移除
    /// </summary>
    /// <param name="isSelect"></param>
    private void _SwitchSelect(bool isSelect) {
        if(isSelect) {
            _OnSelect();
        }
        else {
            _CancleSelect();
        }
    }

    private void _OnSelect() {
        _select.enabled = true;
        _bg.alpha = 0.86f;
    }

    private void _CancleSelect() {
        _bg.alpha = 0.3f;
        _select.enabled = false;
    }
    #endregion
}
