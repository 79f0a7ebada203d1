using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 分辨率工具：屏幕比例与窗口全屏
    /// </summary>
    public static class ResolutionUtility {
        /// <summary>
        /// 宽屏（16:9 一类）而非 4:3，与 Manager.IsMobile 同一阈值
        /// </summary>
        public static bool IsWideScreen {
            get { return (float)Screen.width / Screen.height > 1.4f; }
        }

        /// <summary>
        /// 只在 Windows 上切换窗口与全屏，移动端不变
        /// </summary>
        public static void SetResolution(bool fullScreen) {
            if(Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.WindowsEditor)
                return;
            Screen.SetResolution(Screen.width, Screen.height, fullScreen);
        }
    }
}
