using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 应用配置与场景根节点
    /// </summary>
    public static class AppConfig {
        private static Transform _roomRoot;

        /// <summary>
        /// 打开的房间都放在这个节点下；二维页面盖住房间时把它隐藏
        /// </summary>
        public static Transform RoomRoot {
            get {
                if(_roomRoot == null)
                    _roomRoot = new GameObject("RoomRoot").transform;
                return _roomRoot;
            }
        }
    }
}
