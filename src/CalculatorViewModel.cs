/*
 * Tile and cost calculator panel. Six NGUI inputs hold room size, tile size, loss rate and price.
 * Clicking one makes it the current input, restores the previous input's placeholder if that input
 * was left empty, and reports the new one through ClickInput. OnTileNum multiplies room length by
 * width by one plus the loss rate and rounds up to a tenth; OnCost multiplies that count by the
 * price. OnResult runs both, in that order, when a tracked value changes. Field values are parsed
 * on each read, and the loss-rate getter also writes clamped values back to its input.
 */
using System;
using System.Collections.Generic;
using com.sytelor;
using UnityEngine;

public class CalculatorViewModel : MonoBehaviour {
    public System.Action<UIInput> ClickInput {
        get {
            return _clickInput;
        }

        set {
            _clickInput = value;
        }
    }
    #region 组件关联

    [SerializeField]
    GameObject _back;
    [SerializeField]
    UIInput _houseLength;
    [SerializeField]
    UIInput _houseWidth;
    [SerializeField]
    UIInput _tileLength;
    [SerializeField]
    UIInput _tileWidth;
    [SerializeField]
    UIInput _attritionRate;
    [SerializeField]
    UIInput _productPrice;
    [SerializeField]
    UILabel _totalTile;
    [SerializeField]
    UILabel _totalPrice;
    #endregion

    #region 辅助字段
    private UIInput _currentInput;
    private Action _tileResultDel;
    private Action _costResultDel;

    double _totalTileNum;
    double _hLenght;
    double _hWidth;

    double _tLenght;
    double _tWidth;

    double _mAttritionRate;
    double _mPrice;
    /// <summary>
    /// Upper bound, in percent, for the loss-rate input.
    /// </summary>
    [SerializeField]
    float _MaxAttritionRate = 50;

    public List<UIInput> MyInput {
        get {
            return _MyInput;
        }

        set {
            _MyInput = value;
        }
    }

    public UIInput CurrentInput {
        get {
            return _currentInput;
        }

        set {
            _currentInput = value;
        }
    }

    public System.Action TotalResultDel {
        get {
            return _tileResultDel;
        }

        set {
            _tileResultDel = value;
        }
    }

    public System.Action TotalCostDel {
        get {
            return _costResultDel;
        }

        set {
            _costResultDel = value;
        }
    }
    #endregion

    #region 扩展属性

    private List<UIInput> _MyInput = new List<UIInput>();

    /// <summary>
    /// 房间长度
    /// </summary>
    double HouseLength {
        get {
            return GetValue(_houseLength);
        }
    }
    /// <summary>
    /// 房间宽度
    /// </summary>
    double HouseWidth {
        get {
            return GetValue(_houseWidth);
        }
    }
    /// <summary>
    /// 砖长度
    /// </summary>
    double TileLength {
        get {
            return GetValue(_tileLength);
        }
    }
    /// <summary>
    /// 砖宽度
    /// </summary>
    double TileWidth {
        get {
            return GetValue(_tileWidth);
        }
    }
    /// <summary>
    /// 损耗率
    /// </summary>
    double AttritionRate {
        // Clamps the typed percent into [0, _MaxAttritionRate] and returns it as a fraction. An
        // entry of 5 gives 0.05. An entry of 80, with the default maximum of 50, rewrites the
        // field to 50 and gives 0.5.
        get {
            double attrInt = GetValue(_attritionRate);
            //大于最大值
            if(attrInt > _MaxAttritionRate) {
                _attritionRate.value = _MaxAttritionRate.ToString();
                attrInt = _MaxAttritionRate;
            }
            //小于0
            else if(attrInt < 0) {
                _attritionRate.value = 0.ToString();
                attrInt = 0;
            }
            if(attrInt >= 100)
                return 9.99999999999E+11;
            return (attrInt) / 100;
        }
    }
    /// <summary>
    /// 商品价格
    /// </summary>
    double ProductPrice {
        get {
            return GetValue(_productPrice);
        }
    }

    /// <summary>
    /// Matches only when the first character is a digit. GetValue uses it to return 0 for empty
    /// text or text that starts with something else.
    /// </summary>
    System.Text.RegularExpressions.Regex regNum = new System.Text.RegularExpressions.Regex("^[0-9]");
    #endregion
    #region 基础方法
    void Start() {
        AddEvent();
        // Default result handlers. TotalResultDel and TotalCostDel let other code read or replace
        // them.
        _tileResultDel = OnTileNum;
        _costResultDel = OnCost;
    }
    #endregion

    #region 业务方法

    /// <summary>
    /// 添加组件事件
    /// </summary>
    private void AddEvent() {
        // The back button is wired only on wide-screen layouts.
        if(ResolutionUtility.IsWideScreen) {
            UIEventListener.Get(_back).onClick += OnBack;

        }
        //添加选中事件
        UIEventListener.Get(_houseLength.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_houseWidth.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_tileLength.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_tileWidth.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_attritionRate.gameObject).onClick += SetCurrentInput;
        UIEventListener.Get(_productPrice.gameObject).onClick += SetCurrentInput;



        // MyInput lists inputs in the order they are added here: room length, room width, loss
        // rate, price.
        MyInput.Add(_houseLength);
        MyInput.Add(_houseWidth);

        MyInput.Add(_attritionRate);
        MyInput.Add(_productPrice);

    }

    void SetCurrentInput(GameObject g) {
        SetCurrentInput(g.GetComponent<UIInput>());
    }

    public void SetCurrentInput(UIInput input) {
        // A field left empty gets its placeholder text put back on its label before focus moves to
        // the new input.
        if(_currentInput != null && string.IsNullOrEmpty(_currentInput.value))
            _currentInput.label.text = _currentInput.defaultText;
        _currentInput = input;
        _currentInput.isSelected = true;
        UIInput.current = _currentInput;

        if (_clickInput != null)
            _clickInput(_currentInput);
    }
    private System.Action<UIInput> _clickInput;

    /// <summary>
    /// 把Uinput组件的值抓出来并转成double
    /// </summary>
    private double GetValue(UIInput input) {
        string len = input.value;
        if(!regNum.IsMatch(len)) {
            return 0;
        }
        return string.IsNullOrEmpty(len) ? 0 : double.Parse(len);
    }

    /// <summary>
    /// 返回按键
    /// </summary>
    private void OnBack(GameObject g) {
        ViewManager.ShowView(ViewName.MoreView);
        ViewManager.DeleView(ViewName.CalculatorView);
    }

    /// <summary>
    /// 输入板块块数
    /// </summary>
    private void OnTileNum() {
        // Rounds up to a tenth. For 4 x 3 at 5%, 12.6*10 = 126, which stays 12.6. An area of 12.61
        // gives 126.1, rounded up to 127, so 12.7. The factor is a single-precision 0.1, and Round
        // to one decimal removes its error. The tenths are rounded to 9 decimals before rounding up,
        // so that binary error (4 * 3 * 1.05 * 10 = 126.00000000000001) does not add a tenth.
        double tileNum = System.Math.Round(System.Math.Ceiling(System.Math.Round(HouseLength * HouseWidth * (1 + AttritionRate) * 10, 9)) * 0.1f, 1);
        _totalTile.text = tileNum.ToString();
        // OnCost reads this stored count. With 12.6 tiles at a price of 35, it shows 441.0.
        _totalTileNum = tileNum;
    }

    /// <summary>
    /// 输入板块价钱
    /// </summary>
    private void OnCost() {
        // Uses the last tile count, so OnTileNum must run first. OnResult keeps that order.
        _totalPrice.text = (_totalTileNum * ProductPrice).ToString("0.0");
    }

    /// <summary>
    /// Recomputes only when newNum differs from oldNum, then stores newNum through ref. The
    /// caller's field then holds the value just used, so a repeat call with the same value does
    /// nothing.
    /// </summary>
    private void OnResult(ref double oldNum, double newNum) {
        if(oldNum != newNum) {
            OnTileNum();
            OnCost();
            oldNum = newNum;
        }

    }


    /// <summary>
    /// Enter, keypad Enter or Tab moves focus to the next field through MyKeyboard.
    /// </summary>
    void NextInput() {
        if(Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Tab) || Input.GetKeyDown(KeyCode.Return)) {
            MyKeyboard.Instance.NextInput();
        }
    }



    #endregion

    public delegate void ResultDelegate();
}
