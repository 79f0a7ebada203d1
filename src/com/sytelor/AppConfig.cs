/*
 * Global state: a lazily built camera and room root plus static feature flags, all false until
 * set. Unity's null check also treats destroyed objects as null, so either node is rebuilt on the
 * next access after being destroyed.
 */
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 应用配置与场景根节点
    /// </summary>
    public static class AppConfig {
        private static Transform _roomRoot;
        private static Camera _mainCamera;

        /// <summary>
        /// 三维相机，只建一次；不在 RoomRoot 下，隐藏房间时全景仍有相机
        /// </summary>
        public static Camera MainCamera {
            get {
                if(_mainCamera == null) {
                    GameObject camera = new GameObject("Main Camera");
                    _mainCamera = camera.AddComponent<Camera>();
                    // The orbit-and-zoom control is added once, together with the camera, not on
                    // later reads.
                    camera.AddComponent<MouseOrbitZoom>();
                }
                return _mainCamera;
            }
        }

        /// <summary>
        /// 打开的房间都放在这个节点下；二维页面盖住房间时把它隐藏
        /// </summary>
        public static Transform RoomRoot {
            get {
                if(_roomRoot == null) {
                    // Created with no parent and never reparented here.
                    _roomRoot = new GameObject("RoomRoot").transform;
                    // 房间要用相机，还没有时先建好
                    Camera camera = MainCamera;
                }
                return _roomRoot;
            }
        }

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
