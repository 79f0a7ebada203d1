/*
 * Search box wrapper. Every change to the NGUI input sends its text to _searchDel and shows the
 * clear button while text is present. Clicking the input calls _clickSearch, and either the clear
 * button or Clear empties the field.
 */
using UnityEngine;
using System;

public class SearchPanel_2 : MonoBehaviour {

    #region 组件关联
    /// <summary>
    /// 顶端输入框
    /// </summary>
    [SerializeField]
    UIInput _input;
    /// <summary>
    /// 清除按钮
    /// </summary>
    [SerializeField]
    GameObject _clear;
    #endregion
    /// <summary>
    /// Reads the current input text live rather than a stored copy.
    /// </summary>
    public string _value {
        get {
            return _input.value;
        }
    }
    /// <summary>
    /// 搜索事件
    /// </summary>
    public System.Action<string> _searchDel;
    public System.Action _clickSearch;



    #region 辅助字段
    GameObject _mObj;
    public GameObject _obj {
        get {
            if(null == _mObj) {
                _mObj = this.gameObject;
            }
            return _mObj;
        }
    }
    /// <summary>
    /// 是否已经展示清除按钮
    /// </summary>
    bool _isShowClear = false;
    #endregion
    #region 基础方法
    void Start() {
        // onChange fires on each edit, so _searchDel receives every intermediate text, not just
        // the final one.
        EventDelegate.Add(_input.onChange, _OnSearch);
        UIEventListener.Get(_clear).onClick += _OnClear;
        UIEventListener.Get(_input.gameObject).onClick += (g) => {
            if (_clickSearch != null) _clickSearch();
            else Debug.Log("null");

        };

    }
    #endregion
    #region 业务方法
    private void _OnSearch() {
        string searchValue = _input.value;
        if (_searchDel != null) _searchDel(searchValue);
        Debug.Log(searchValue);
        if(!string.IsNullOrEmpty(searchValue))
            _ShowClearBtn();
        else
            _HideClearBtn();
    }


    /// <summary>
    /// 清空按钮的单击事件
    /// </summary>
    /// <param name="g"></param>
    private void _OnClear(GameObject g) {
        _input.value = string.Empty;
        _HideClearBtn();
    }

    /// <summary>
    /// 展示搜索的清空按钮
    /// </summary>
    private void _ShowClearBtn() {
        // The flag limits SetActive calls to real state changes. It starts false, so the clear
        // button is expected to begin hidden; otherwise the first hide is skipped.
        if(_isShowClear)
            return;
        _isShowClear = true;
        _clear.gameObject.SetActive(true);
    }

    /// <summary>
    /// 关闭搜索的清空按钮
    /// </summary>
    private void _HideClearBtn() {
        if(!_isShowClear)
            return;
        _isShowClear = false;
        _clear.SetActive(false);
    }
    /// <summary>
    /// 关闭输入框的值
    /// </summary>
    public void Clear() {
        _input.value = string.Empty;
        _HideClearBtn();
    }

    #endregion

}
