/*
 * On-screen keypad for the calculator: tapping an input shows it, and each key edits
 * CalculatorViewModel.CurrentInput as text, then reruns the result and cost totals. Next moves
 * focus through MyInput in list order.
 */
using UnityEngine;

/// <summary>
/// 计算器的数字键盘：点输入框时弹出，按键写入当前输入框并重新计算
/// </summary>
public class MyKeyboard : MonoBehaviour {
    #region 字段
    public static MyKeyboard Instance;

    [SerializeField]
    private CalculatorViewModel _calculator;
    /// <summary>
    /// 键盘面板
    /// </summary>
    [SerializeField]
    private GameObject _keys;
    /// <summary>
    /// 数字键与小数点，按键的名字就是它输入的字符
    /// </summary>
    [SerializeField]
    private GameObject[] _charKeys;
    [SerializeField]
    private GameObject _delete;
    [SerializeField]
    private GameObject _next;
    [SerializeField]
    private GameObject _close;
    #endregion

    #region 方法
    void Awake() {
        Instance = this;
        _calculator.ClickInput = (input) => _keys.SetActive(true);
        foreach(GameObject key in _charKeys)
            UIEventListener.Get(key).onClick += _OnChar;
        UIEventListener.Get(_delete).onClick += _OnDelete;
        UIEventListener.Get(_next).onClick += (g) => NextInput();
        UIEventListener.Get(_close).onClick += (g) => _keys.SetActive(false);
    }

    void OnDestroy() {
        Instance = null;
    }

    private void _OnChar(GameObject g) {
        // The key's GameObject name is the appended text, so renaming a key changes what it types.
        _SetValue(_calculator.CurrentInput.value + g.name);
    }

    private void _OnDelete(GameObject g) {
        string value = _calculator.CurrentInput.value;
        // Drops the last character; an empty value stays empty.
        _SetValue(value.Length > 0 ? value.Substring(0, value.Length - 1) : value);
    }

    private void _SetValue(string value) {
        _calculator.CurrentInput.value = value;
        _calculator.TotalResultDel();
        _calculator.TotalCostDel();
    }

    /// <summary>
    /// 跳到下一个输入框
    /// </summary>
    public void NextInput() {
        int index = _calculator.MyInput.IndexOf(_calculator.CurrentInput);
        // Wraps: with 3 inputs, index 2 moves to 0; a current input not in the list gives index -1
        // and also lands on the first.
        _calculator.SetCurrentInput(_calculator.MyInput[(index + 1) % _calculator.MyInput.Count]);
    }
    #endregion
}
