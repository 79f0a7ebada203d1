/*
 * Data shapes for products, grout seams and paving types, filled by JSON deserialization. Lookups
 * by id (product type, seam category, recommended seams, favourites) search ModelManager.Cache and
 * call back at once, so that cache must be loaded first; picture getters pass a path to
 * HttpUtility.GetTexture, which reuses cached files and calls back with null for an empty path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 商品分类（三级），末级的 stc_children 为 null
    /// </summary>
    public class GoodsClassItemModel {
        public string stc_id;
        public string stc_name;
        public List<GoodsClassItemModel> stc_children;
    }

    public class GoodsClassResponseModel : ResponseModel {
        public List<GoodsClassItemModel> list = new List<GoodsClassItemModel>();
    }

    /// <summary>
    /// 产品用途（地砖、墙砖…）
    /// </summary>
    public class ProductTypeItemModel {
        public string id;
        public string name;
    }

    /// <summary>
    /// 瓷砖产品
    /// </summary>
    public class GoodsCommonItemModel {
        public string goods_commonid;
        public string goods_name;
        public string goods_size;
        public string goods_price;
        public string goods_url;
        public string goods_common_use;
        public string stc_id;
        public string stc_name;
        public string goods_image;
        /// <summary>
        /// Start empty, so a product with no cases or seams gives empty lists rather than null.
        /// </summary>
        public List<string> case_list = new List<string>();
        public List<string> seam_ids = new List<string>();

        /// <summary>
        /// Returns stc_name directly, with no cache lookup and no callback, unlike the seam
        /// version.
        /// </summary>
        public string GetCategoryName() {
            return stc_name;
        }

        /// <summary>
        /// 用途名称，没有时为 null
        /// </summary>
        public void GetProductType(Action<string> callback) {
            // goods_common_use holds a type id, matched against the cached product types.
            ProductTypeItemModel type = ModelManager.Cache.product_type.Find(t => t.id == goods_common_use);
            callback(type == null ? null : type.name);
        }

        public void GetThumbnail(Action<Texture2D> callback) {
            // Requests the sized file next to goods_image, built by _Variant.
            HttpUtility.Instance.GetTexture(_Variant("_256"), callback);
        }

        public void GetThumbnail_256(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(_Variant("_256"), callback);
        }

        public void GetImage_512(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(_Variant("_512"), callback);
        }

        public void GetOriginalImage(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(goods_image, callback);
        }

        public void GetCaseThumbnail(string caseItem, Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(caseItem, callback);
        }

        public void GetCaseImage(string caseItem, Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(caseItem, callback);
        }

        /// <summary>
        /// 推荐的美缝
        /// </summary>
        public void GetSeamList(Action<List<SeamItemModel>> callback) {
            // Keeps the cache's order, not the order of seam_ids; ids with no cached seam are
            // skipped, and no match gives an empty list.
            callback(ModelManager.Cache.seam.FindAll(s => seam_ids.Contains(s.id)));
        }

        public void IsInFavorite(Action<bool> callback) {
            // The favourite cache holds product ids, so the check is by goods_commonid.
            callback(ModelManager.Cache.favorite.Contains(goods_commonid));
        }

        // 同名不同尺寸的图片，如 101_256.png
        private string _Variant(string size) {
            // An empty or null path is returned unchanged, which GetTexture turns into a null
            // callback.
            if(string.IsNullOrEmpty(goods_image))
                return goods_image;
            // img/101.png splits into img/101 and .png, giving img/101_256.png; a path with no
            // extension just gets the suffix appended, as img/101_256.
            return goods_image.Substring(0, goods_image.Length - Path.GetExtension(goods_image).Length) + size + Path.GetExtension(goods_image);
        }
    }

    public class GoodsFavoriteResponseModel : ResponseModel {
    }

    /// <summary>
    /// 美缝分类
    /// </summary>
    public class SeamCategoryItemModel {
        public string id;
        public string name;
    }

    public class SeamCategoryResponseModel : ResponseModel {
        public List<SeamCategoryItemModel> list = new List<SeamCategoryItemModel>();
    }

    /// <summary>
    /// 美缝产品
    /// </summary>
    public class SeamItemModel {
        public string id;
        public string name;
        public string description;
        public string category_id;
        public string seam_image;
        public string product_image;

        public void GetCategoryName(Action<string> callback) {
            SeamCategoryItemModel category = ModelManager.Cache.seam_category.Find(c => c.id == category_id);
            // Unlike the product type lookup, an unknown category gives an empty string, not null.
            callback(category == null ? string.Empty : category.name);
        }

        public void GetProductThumbnail(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(product_image, callback);
        }

        public void GetProductImage(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(product_image, callback);
        }

        /// <summary>
        /// 色卡
        /// </summary>
        public void GetSeamImage(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(seam_image, callback);
        }
    }

    /// <summary>
    /// 铺贴方式分类，按产品用途区分
    /// </summary>
    public class PavingCategoryItemModel {
        public string id;
        public string name;
        public string product_type_id;
    }

    /// <summary>
    /// 铺贴方式：display_channel_number 为可填产品的通道数 1～4
    /// </summary>
    public class PavingTypeItemModel {
        public string id;
        public string name;
        public string category_id;
        public string product_type_id;
        /// <summary>
        /// A string, so callers parse it before using it as a count.
        /// </summary>
        public string display_channel_number;
        public string image;

        public void GetThumbnail(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(image, callback);
        }
    }

    /// <summary>
    /// 智能家居产品
    /// </summary>
    public class SmartHomeProductItemModel {
        public string name;
        public string image;

        public void GetImage(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(image, callback);
        }
    }
}
