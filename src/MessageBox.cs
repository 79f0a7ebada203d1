/*
 * Confirm dialog: Show fills the texts, stores both callbacks and activates the box; either button
 * hides it and then runs its stored callback, if any.
 */
using System;
using UnityEngine;

/// <summary>
/// 确认框（UI Root 下的 "Alert"）
/// </summary>
public class MessageBox : MonoBehaviour {
    #region 字段
    [SerializeField]
    private UILabel _message;
    [SerializeField]
    private UILabel _confirmText;
    [SerializeField]
    private UILabel _cancelText;
    [SerializeField]
    private GameObject _confirm;
    [SerializeField]
    private GameObject _cancel;
    [SerializeField]
    private UIWidget _background;

    private Action _onConfirm;
    private Action _onCancel;
    #endregion

    #region 属性
    public int _SetBackgroundWidth {
        set { _background.width = value; }
    }
    #endregion

    #region 方法
    void Awake() {
        // Bound once; the lambdas read the fields at click time, so the callbacks from the latest
        // Show are the ones run.
        UIEventListener.Get(_confirm).onClick += (g) => _Close(_onConfirm);
        UIEventListener.Get(_cancel).onClick += (g) => _Close(_onCancel);
    }

    public void Show(string message, string confirmText, string cancelText, Action onConfirm, Action onCancel) {
        _message.text = message;
        _confirmText.text = confirmText;
        _cancelText.text = cancelText;
        _onConfirm = onConfirm;
        _onCancel = onCancel;
        gameObject.SetActive(true);
    }

    private void _Close(Action action) {
        // Hiding first lets the callback call Show again and leave the box open.
        gameObject.SetActive(false);
        if(action != null)
            action();
    }
    #endregion
}
