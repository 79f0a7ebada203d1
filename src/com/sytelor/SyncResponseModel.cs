/*
 * Reply carrying every cached data set in one object: one list per kind of data, company and
 * official info, and favorites as plain strings.
 */
using System.Collections.Generic;

namespace com.sytelor {
    /// <summary>
    /// 同步应答：本地缓存的全部数据
    /// </summary>
    public class SyncResponseModel : ResponseModel {
        /// <summary>
        /// Every field starts as an empty list or a new object, so a reader finds empty data rather
        /// than null unless null is assigned.
        /// </summary>
        public List<GoodsClassItemModel> goods_class = new List<GoodsClassItemModel>();
        /// <summary>
        /// Goods use the item type of a RoomSceneSchemeModel's product slots, as paving types do
        /// for its Pave and seams do for its GapModel.
        /// </summary>
        public List<GoodsCommonItemModel> goods = new List<GoodsCommonItemModel>();
        public List<ProductTypeItemModel> product_type = new List<ProductTypeItemModel>();
        public List<PavingCategoryItemModel> paving_category = new List<PavingCategoryItemModel>();
        public List<PavingTypeItemModel> paving_type = new List<PavingTypeItemModel>();
        public List<SeamCategoryItemModel> seam_category = new List<SeamCategoryItemModel>();
        public List<SeamItemModel> seam = new List<SeamItemModel>();
        public List<RoomTypeItemModel> room_type = new List<RoomTypeItemModel>();
        public List<StyleTypeItemModel> style_type = new List<StyleTypeItemModel>();
        public List<HouseTypeItemModel> house_type = new List<HouseTypeItemModel>();
        /// <summary>
        /// Room and house scene entries are the downloadable items themselves, so an entry read
        /// here can download, open and count usage directly.
        /// </summary>
        public List<RoomSceneItemModel> room_scene = new List<RoomSceneItemModel>();
        public List<HouseSceneItemModel> house_scene = new List<HouseSceneItemModel>();
        public CompanyInfoResponseModel company_info = new CompanyInfoResponseModel();
        public List<CompanyResourceCategoryItemModel> company_resource_category = new List<CompanyResourceCategoryItemModel>();
        public List<CompanyResourceCategoryItemModel> company_resource = new List<CompanyResourceCategoryItemModel>();
        public List<CompanyAgencyDictItemModel> company_agency = new List<CompanyAgencyDictItemModel>();
        public List<CompanyPanoramaItemModel> company_panorama = new List<CompanyPanoramaItemModel>();
        public OfficialInfoResponseModel official_info = new OfficialInfoResponseModel();
        public List<string> favorite = new List<string>();
    }
}
