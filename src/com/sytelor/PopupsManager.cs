/*
 * Shows and hides the loading cover, a fading toast and a confirm box, each a child of
 * ViewManager.UIRoot looked up by name on every call, so the UI needs children named Loading,
 * Toast and Alert. A toast stays fully shown for its duration, which is the delay of its
 * TweenAlpha, then fades, and the tween's finish hides it; Close hides all three at once.
 */
using System;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 弹窗：加载中、提示与确认框，都在 UI Root 下
    /// </summary>
    public static class PopupsManager {
        #region 方法
        private static GameObject _Find(string name) {
            return ViewManager.UIRoot.Find(name).gameObject;
        }

        public static void ShowLoading() {
            _Find("Loading").SetActive(true);
        }

        /// <summary>
        /// 提示几秒后淡出，不挡操作
        /// </summary>
        public static void ShowToast(string message, float duration = 2f) {
            GameObject toast = _Find("Toast");
            toast.SetActive(true);
            toast.transform.Find("Label").GetComponent<UILabel>().text = message;
            TweenAlpha fade = toast.GetComponent<TweenAlpha>();
            EventDelegate.Add(fade.onFinished, _HideToast);
            fade.delay = duration;
            // Resetting first restarts a fade already running, so a toast shown while another is
            // fading gets its full delay again.
            fade.ResetToBeginning();
            fade.Play(true);
        }

        /// <summary>
        /// Short and long toasts differ only in the delay passed on: 1 s here and 3.5 s below,
        /// against 2 s by default.
        /// </summary>
        public static void ShowToastShortTime(string message) {
            ShowToast(message, 1f);
        }

        public static void ShowToastLongTime(string message) {
            ShowToast(message, 3.5f);
        }

        /// <summary>
        /// 确认框，按任一按钮都会关闭
        /// </summary>
        public static void ShowConfirm(string message, string confirmText, string cancelText, Action onConfirm, Action onCancel) {
            _Find("Alert").GetComponent<MessageBox>().Show(message, confirmText, cancelText, onConfirm, onCancel);
        }

        /// <summary>
        /// 关闭当前的任何弹窗，没有弹窗时无影响
        /// </summary>
        public static void Close() {
            _Find("Loading").SetActive(false);
            _Find("Alert").SetActive(false);
            _HideToast();
        }

        private static void _HideToast() {
            _Find("Toast").SetActive(false);
        }
        #endregion
    }
}
