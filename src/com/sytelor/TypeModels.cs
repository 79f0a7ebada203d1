/*
 * Id and name pairs for room types, styles and house types, each with a reply type whose list
 * starts empty.
 */
using System.Collections.Generic;

namespace com.sytelor {
    /// <summary>
    /// 空间类型
    /// </summary>
    public class RoomTypeItemModel {
        /// <summary>
        /// Ids are strings, matching room_type_id, style_id and house_type_id in the scene models.
        /// </summary>
        public string id;
        public string name;
    }

    public class RoomTypeResponseModel : ResponseModel {
        public List<RoomTypeItemModel> list = new List<RoomTypeItemModel>();
    }

    /// <summary>
    /// 装修风格
    /// </summary>
    public class StyleTypeItemModel {
        public string id;
        public string name;
    }

    public class StyleTypeResponseModel : ResponseModel {
        public List<StyleTypeItemModel> list = new List<StyleTypeItemModel>();
    }

    /// <summary>
    /// 户型类型
    /// </summary>
    public class HouseTypeItemModel {
        public string id;
        public string name;
    }

    public class HouseTypeResponseModel : ResponseModel {
        public List<HouseTypeItemModel> list = new List<HouseTypeItemModel>();
    }
}
