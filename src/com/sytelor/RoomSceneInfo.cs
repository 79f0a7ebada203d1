/*
 * Keeps one scheme per paving area in a static map keyed by the area's Renderer, shared by all
 * instances until Clear; Read snapshots every area in PavingAreaUtility.Areas into a list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 打开的房间的方案：每个铺贴区域一项
    /// </summary>
    public class RoomSceneInfo {
        private static readonly Dictionary<Renderer, RoomSceneSchemeModel> _schemes = new Dictionary<Renderer, RoomSceneSchemeModel>();

        public List<RoomSceneSchemeModel> List = new List<RoomSceneSchemeModel>();

        public static RoomSceneInfo Read() {
            RoomSceneInfo info = new RoomSceneInfo();
            foreach(Renderer area in PavingAreaUtility.Areas) {
                // Get never returns null, since an area without a scheme gets a new one, which is
                // stored. The list holds the stored objects themselves, so setting IsShow here, or
                // editing list items later, changes the map's schemes too.
                RoomSceneSchemeModel scheme = Get(area);
                scheme.IsShow = area.gameObject.activeSelf;
                info.List.Add(scheme);
            }
            return info;
        }

        public static RoomSceneSchemeModel Get(Renderer area) {
            if(!_schemes.ContainsKey(area))
                _schemes[area] = new RoomSceneSchemeModel();
            return _schemes[area];
        }

        public static void Set(Renderer area, RoomSceneSchemeModel scheme) {
            _schemes[area] = scheme;
        }

        /// <summary>
        /// 换了房间
        /// </summary>
        public static void Clear() {
            _schemes.Clear();
        }
    }
}
