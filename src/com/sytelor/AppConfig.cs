using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 全局设置：房间的根与铺贴、相机的开关
    /// </summary>
    public static class AppConfig {
        public static Transform RoomRoot;

        /// <summary>
        /// 拖动区域时平移瓷砖（相机不动）
        /// </summary>
        public static bool IsEnableTileOffset { get; set; }
        /// <summary>
        /// 点区域时旋转瓷砖
        /// </summary>
        public static bool IsEnableTileRotation { get; set; }
        /// <summary>
        /// 点区域时调砖缝
        /// </summary>
        public static bool IsEnableTileGap { get; set; }
        /// <summary>
        /// 点区域时调瓷砖缩放
        /// </summary>
        public static bool IsEnableTileScale { get; set; }
        /// <summary>
        /// 闲置 3 秒后相机自动环绕
        /// </summary>
        public static bool IsAutoRotateCamera { get; set; }
    }
}
