/*
 * Answers the UI's data queries through callbacks, each keyed by a success flag. Type, company and
 * catalogue lookups come from ModelManager's synced cache through _FromCache. _FromCache can
 * re-sync first, and it reports failure with a message when nothing has ever been synced. Guest,
 * favourite and panorama operations go straight to the server through HttpUtility. The favourite
 * and panorama-delete calls change the local cache or the downloaded file only after a successful
 * reply, then pass the server result on unchanged.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 应答级的数据接口：类型与公司数据来自同步到本地的数据，客户、收藏与全景直接请求服务器
    /// </summary>
    public static class ModelInfo {
        #region 会话
        /// <summary>
        /// 当前登录的令牌，未登录或已过期时失败
        /// </summary>
        public static void GetToken(Action<KeyValuePair<bool, TokenResponseModel>> callback) {
            // The token state is rebuilt from the stored LoginInfo without contacting the server,
            // so the callback runs before this method returns.
            LoginInfo info = LoginInfo.Read();
            // Same validity test as LoginInfo.CanAutoLogin, without the remembered-password and
            // synced-cache conditions.
            bool valid = info.Token.Length > 0 && info.ExpireTime > DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            var token = new TokenResponseModel {
                token = info.Token, account = info.Account, is_tryout = info.IsTryout ? 1 : 0,
                panorama_count = info.PanoramaCount, expire_time = info.ExpireTime,
                errmsg = valid ? string.Empty : "登录已失效，请重新登录"
            };
            // The model is passed even when invalid, so the caller can show errmsg.
            callback(new KeyValuePair<bool, TokenResponseModel>(valid, token));
        }
        #endregion

        #region 本地数据
        public static void GetRoomType(Action<KeyValuePair<bool, RoomTypeResponseModel>> callback, bool isRefresh = false) {
            // With isRefresh set, a server sync runs first and the list is read from the refreshed
            // cache.
            _FromCache(isRefresh, () => new RoomTypeResponseModel { list = ModelManager.Cache.room_type }, callback);
        }

        public static void GetStyleType(Action<KeyValuePair<bool, StyleTypeResponseModel>> callback, bool isRefresh = false) {
            _FromCache(isRefresh, () => new StyleTypeResponseModel { list = ModelManager.Cache.style_type }, callback);
        }

        public static void GetHouseType(Action<KeyValuePair<bool, HouseTypeResponseModel>> callback, bool isRefresh = false) {
            _FromCache(isRefresh, () => new HouseTypeResponseModel { list = ModelManager.Cache.house_type }, callback);
        }

        public static void GetOfficialInfo(Action<KeyValuePair<bool, OfficialInfoResponseModel>> callback, bool isRefresh = false) {
            // Official info, like company info below, is returned as the cached object itself
            // rather than a new wrapper, so a failure message set by _FromCache is written onto
            // that cached object.
            _FromCache(isRefresh, () => ModelManager.Cache.official_info, callback);
        }

        public static void GetCompanyAgency(Action<KeyValuePair<bool, CompanyAgencyResponseModel>> callback, bool isRefresh = false) {
            _FromCache(isRefresh, () => new CompanyAgencyResponseModel { list = ModelManager.Cache.company_agency }, callback);
        }

        public static void GetCompanyPanorama(Action<KeyValuePair<bool, CompanyPanoramaResponseModel>> callback, bool isRefresh = false) {
            _FromCache(isRefresh, () => new CompanyPanoramaResponseModel { list = ModelManager.Cache.company_panorama }, callback);
        }

        public static void GetSeamCategory(Action<KeyValuePair<bool, SeamCategoryResponseModel>> callback, bool isRefresh = false) {
            _FromCache(isRefresh, () => new SeamCategoryResponseModel { list = ModelManager.Cache.seam_category }, callback);
        }

        public static void GetCompanyResourceCategory(Action<KeyValuePair<bool, CompanyResourceCategoryResponseModel>> callback, bool isRefresh = false) {
            _FromCache(isRefresh, () => new CompanyResourceCategoryResponseModel { list = ModelManager.Cache.company_resource_category }, callback);
        }

        /// <summary>
        /// 按一级分类分组的资源，顺序同分类
        /// </summary>
        public static void GetCompanyResource(Action<KeyValuePair<bool, CompanyResourceResponseModel>> callback) {
            // This getter and the two below have no refresh option and always read the cache as it
            // stands.
            _FromCache(false, () => new CompanyResourceResponseModel { list = ModelManager.Cache.company_resource }, callback);
        }

        public static void GetCompanyInfo(Action<KeyValuePair<bool, CompanyInfoResponseModel>> callback) {
            _FromCache(false, () => ModelManager.Cache.company_info, callback);
        }

        public static void GetGoodsClass(Action<KeyValuePair<bool, GoodsClassResponseModel>> callback) {
            _FromCache(false, () => new GoodsClassResponseModel { list = ModelManager.Cache.goods_class }, callback);
        }

        /// <summary>
        /// 本地数据；要求刷新时先从服务器同步。没有同步过时失败
        /// </summary>
        private static void _FromCache<T>(bool isRefresh, Func<T> build, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel {
            // The refresh path re-enters with isRefresh false once the sync finishes. OnSync calls
            // back whether or not the sync succeeded, so the outcome then depends only on whether
            // a cache file exists.
            if(isRefresh) {
                ModelManager.OnSync(() => _FromCache(false, build, callback));
                return;
            }
            // build runs before the cache check. Cache yields a new empty SyncResponseModel when
            // no file exists, so the lists come from that empty model.
            T model = build();
            if(!ModelManager.HasCache)
                model.errmsg = "请同步数据或退出重新登录";
            // The success flag only says whether sync.json exists, not whether the requested list
            // has entries.
            callback(new KeyValuePair<bool, T>(ModelManager.HasCache, model));
        }
        #endregion

        #region 客户
        public static void GetGuest(Action<KeyValuePair<bool, GuestResponseModel>> callback) {
            HttpUtility.Instance.Get("api/guest", callback);
        }

        public static void OnAddGuest(string name, string mobile, bool isMale, Action<KeyValuePair<bool, GuestAddResponseModel>> callback) {
            // Sex is sent as "1" for male and "0" otherwise.
            HttpUtility.Instance.Post("api/guest/add", new { guest_name = name, guest_mobile = mobile, guest_sex = isMale ? "1" : "0" }, callback);
        }

        public static void OnDeleteGuest(string guestId, Action<KeyValuePair<bool, GuestDeleteResponseModel>> callback) {
            HttpUtility.Instance.Post("api/guest/delete", new { guest_id = guestId }, callback);
        }

        /// <summary>
        /// 开通或关闭客户的体验账号
        /// </summary>
        public static void OnSetTryoutStatus(string guestId, SwitchType status, Action<KeyValuePair<bool, TryoutStatusSetResponseModel>> callback) {
            // SwitchType.On maps to "on"; every other value maps to "off".
            HttpUtility.Instance.Post("api/guest/tryout", new { guest_id = guestId, status = status == SwitchType.On ? "on" : "off" }, callback);
        }
        #endregion

        #region 收藏与全景
        public static void OnAddGoodsFavorite(string goodsCommonId, Action<KeyValuePair<bool, GoodsFavoriteResponseModel>> callback) {
            HttpUtility.Instance.Post<GoodsFavoriteResponseModel>("api/favorite/add", new { goods_commonid = goodsCommonId }, result => {
                // The Contains check keeps the favourite list free of duplicates when the same
                // product is added twice.
                if(result.Key && !ModelManager.Cache.favorite.Contains(goodsCommonId)) {
                    ModelManager.Cache.favorite.Add(goodsCommonId);
                    ModelManager.SaveCache();
                }
                callback(result);
            });
        }

        public static void OnDelGoodsFavorite(string goodsCommonId, Action<KeyValuePair<bool, GoodsFavoriteResponseModel>> callback) {
            HttpUtility.Instance.Post<GoodsFavoriteResponseModel>("api/favorite/delete", new { goods_commonid = goodsCommonId }, result => {
                if(result.Key) {
                    // The cache is saved even if the id was not in the list.
                    ModelManager.Cache.favorite.Remove(goodsCommonId);
                    ModelManager.SaveCache();
                }
                callback(result);
            });
        }

        /// <summary>
        /// 删除全景，连同下载到本地的图片
        /// </summary>
        public static void OnPanoramaDeleted(string panoramaId, Action<KeyValuePair<bool, PanoramaDeleteResponseModel>> callback) {
            HttpUtility.Instance.Post<PanoramaDeleteResponseModel>("api/panorama/delete", new { id = panoramaId }, result => {
                // The local PNG is removed only after the server confirms; on failure the
                // downloaded image stays.
                if(result.Key)
                    PanoramaItemModel.DeleteLocal(panoramaId);
                callback(result);
            });
        }
        #endregion
    }
}
