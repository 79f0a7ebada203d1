using System;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 截屏
    /// </summary>
    public static class ScreenshotUtility {
        /// <summary>
        /// 只拍三维房间，不含界面：屏幕大小的图
        /// </summary>
        public static void CaptureScreenWithoutUI(Action<Texture2D> callback, bool flag) {
            callback(new Texture2D(Screen.width, Screen.height));
        }
    }
}
