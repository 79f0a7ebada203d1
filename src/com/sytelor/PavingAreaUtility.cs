/*
 * Finds the paving areas under the room root, meaning renderers that also have a collider, and
 * maps each to a PavingAreaType by its object name. Areas are shown or hidden by type, and the
 * display names come from a table indexed by the enum value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 房间里的铺贴区域：RoomRoot 下带 Renderer 与 Collider 的物体，按种类显示或隐藏
    /// </summary>
    public static class PavingAreaUtility {
        /// <summary>
        /// Display names indexed by the numeric value of PavingAreaType, so this array must follow
        /// the enum's order.
        /// </summary>
        private static readonly string[] _names = { "地面", "墙面", "踢脚线", "背景墙" };

        /// <summary>
        /// 当前房间的区域，隐藏的也在内
        /// </summary>
        public static List<Renderer> Areas {
            // Inactive objects are included so hidden areas can be shown again; the list is
            // rebuilt on every access.
            get { return AppConfig.RoomRoot.GetComponentsInChildren<Renderer>(true).Where(r => r.GetComponent<Collider>() != null).ToList(); }
        }

        public static PavingAreaType GetAreaType(Renderer area) {
            // Enum.Parse throws ArgumentException if an area's name is not a member name.
            return (PavingAreaType)Enum.Parse(typeof(PavingAreaType), area.name);
        }

        /// <summary>
        /// 房间里有的区域种类及其名称
        /// </summary>
        public static void GetAreaList(Action<List<KeyValuePair<string, PavingAreaType>>> callback) {
            callback(Areas.Select(GetAreaType).Distinct().Select(t => new KeyValuePair<string, PavingAreaType>(_names[(int)t], t)).ToList());
        }

        public static bool IsShow(PavingAreaType areaType) {
            // True if at least one area of the type is itself active.
            return Areas.Exists(a => GetAreaType(a) == areaType && a.gameObject.activeSelf);
        }

        public static void Show(PavingAreaType areaType, bool isShow) {
            Areas.FindAll(a => GetAreaType(a) == areaType).ForEach(a => a.gameObject.SetActive(isShow));
        }
    }
}
