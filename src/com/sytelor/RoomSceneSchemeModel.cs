/*
 * Holds one paving area's choices, with four product slots.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 房间里一个区域的方案：铺贴方式、各通道（主、红、绿、蓝）的产品、瓷砖的平移与旋转、砖缝
    /// </summary>
    public class RoomSceneSchemeModel {
        public PavingTypeItemModel Pave;
        public GoodsCommonItemModel[] Products = new GoodsCommonItemModel[4];
        public Vector2 Offset;
        public float Rotation;
        /// <summary>
        /// 砖缝：所铺产品推荐的第一种
        /// </summary>
        public SeamItemModel GapModel;
        public bool IsShow;

        /// <summary>
        /// 铺在这个区域的产品，不重复
        /// </summary>
        public List<GoodsCommonItemModel> ProductList {
            // Null slots are dropped and repeats are kept once: [A, null, A, B] gives [A, B].
            get { return Products.Where(p => p != null).Distinct().ToList(); }
        }

        public RoomSceneSchemeModel Copy() {
            // Shallow copy: the Products array is shared with the original, so setting a slot on
            // the copy changes both.
            return (RoomSceneSchemeModel)MemberwiseClone();
        }
    }
}
