/*
 * Runs the session lifecycle and owns the locally synced data. OnLogin posts the credentials,
 * stores the returned token in LoginInfo and then runs OnSync. OnSync downloads everything,
 * replaces the in-memory cache and writes it to sync.json. OnLogout clears the token and raises
 * onLogoutEvent. Cache loads lazily from that file and serves ModelInfo, the product, seam and
 * paving queries and the scene filters, which all filter in memory and answer at once. Panorama
 * listing, quota checks and generation ask the server each time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 数据管理：登录会话与同步到本地的数据
    /// </summary>
    public static class ModelManager {
        #region 字段
        /// <summary>
        /// Raised at the end of OnLogout, after the cleared token has been saved.
        /// </summary>
        public static event Action onLogoutEvent;

        /// <summary>
        /// Null until first read through Cache, or until a successful sync replaces it.
        /// </summary>
        private static SyncResponseModel _cache;
        #endregion

        #region 属性
        private static string CachePath {
            get { return Path.Combine(Application.persistentDataPath, "sync.json"); }
        }

        /// <summary>
        /// 已同步过数据
        /// </summary>
        public static bool HasCache {
            // Only checks that the file exists; its contents are not checked.
            get { return File.Exists(CachePath); }
        }

        /// <summary>
        /// 同步到本地的数据，未同步时为空数据
        /// </summary>
        public static SyncResponseModel Cache {
            get {
                // Loaded once. After that, only OnSync replaces _cache, setting it directly rather
                // than reloading the file.
                if(_cache == null)
                    _cache = HasCache ? JsonConvert.DeserializeObject<SyncResponseModel>(File.ReadAllText(CachePath)) : new SyncResponseModel();
                return _cache;
            }
        }
        /// <summary>
        /// 本地数据改动（如收藏）后存盘
        /// </summary>
        public static void SaveCache() {
            // Writes the whole cache, so in-memory edits such as favourites are saved together
            // with the synced data.
            File.WriteAllText(CachePath, JsonConvert.SerializeObject(Cache));
        }
        #endregion

        #region 会话
        /// <summary>
        /// 登录：成功后保存登录信息并同步数据，失败时回调带 errmsg 的应答
        /// </summary>
        public static void OnLogin(string account, string password, bool keepPassword, Action<KeyValuePair<bool, TokenResponseModel>> callback) {
            HttpUtility.Instance.Post<TokenResponseModel>("api/login", new { account, password }, result => {
                // On failure nothing is stored and the server's reply goes to the caller
                // unchanged.
                if(!result.Key) {
                    callback(result);
                    return;
                }
                TokenResponseModel token = result.Value;
                LoginInfo info = LoginInfo.Read();
                info.Account = account;
                // The password is kept only when it should be remembered; otherwise it is blanked.
                info.Password = keepPassword ? password : string.Empty;
                info.KeepPassword = keepPassword;
                info.PanoramaCount = token.panorama_count;
                info.Token = token.token;
                info.IsTryout = token.IsTryoutAccount();
                info.ExpireTime = token.expire_time;
                // Saving before the sync puts the new token on disk even if the sync then fails.
                info.Save();
                // The caller hears of the successful login only after the sync finishes, whether
                // or not the sync itself succeeded.
                OnSync(() => callback(result));
            });
        }

        /// <summary>
        /// 退出登录：令牌作废，账号与记住的密码保留；令牌已过期时不再通知服务器
        /// </summary>
        public static void OnLogout(bool isExpired) {
            // An expired session skips the logout request; the reply to the request is ignored
            // either way.
            if(!isExpired)
                HttpUtility.Instance.Post<ResponseModel>("api/logout", new { }, result => { });
            LoginInfo info = LoginInfo.Read();
            // Only the token is cleared. Account, remembered password and expiry remain, and
            // CanAutoLogin fails on the empty token.
            info.Token = string.Empty;
            info.Save();
            if(onLogoutEvent != null)
                onLogoutEvent();
        }

        /// <summary>
        /// 从服务器重新下载全部数据到本地，无论成败都回调
        /// </summary>
        public static void OnSync(Action onFinished) {
            HttpUtility.Instance.Get<SyncResponseModel>("api/sync", result => {
                if(result.Key) {
                    // A successful sync replaces the whole cache, including local favourites, with
                    // the server's data.
                    _cache = result.Value;
                    SaveCache();
                }
                else {
                    // On failure the existing cache and file stay as they were.
                    PopupsManager.ShowToast(result.Value.errmsg);
                }
                // Called on both branches, so waiting callers always continue.
                onFinished();
            });
        }
        #endregion

        #region 产品
        /// <summary>
        /// 分类及其子分类下的公司资源
        /// </summary>
        public static void GetCompanyResourceData(CompanyResourceCategoryItemModel category, Action<List<CompanyResourceItemModel>> callback) {
            // Only the direct subcategories are included here, unlike the recursive walk in
            // GetCategoryProducts.
            var ids = new List<string> { category.id };
            ids.AddRange(category.subcategories.Select(c => c.id));
            // Resources are flattened across all groups before filtering by category id.
            callback(Cache.company_resource.SelectMany(group => group.resource_list).Where(r => ids.Contains(r.category_id)).ToList());
        }

        /// <summary>
        /// 分类及其下级分类的产品
        /// </summary>
        public static void GetCategoryProducts(GoodsClassItemModel category, Action<List<GoodsCommonItemModel>> callback) {
            var ids = new List<string>();
            // Collects the category's own id and then every descendant's id, depth first.
            _AddClassIds(category, ids);
            callback(Cache.goods.FindAll(g => ids.Contains(g.stc_id)));
        }

        private static void _AddClassIds(GoodsClassItemModel category, List<string> ids) {
            ids.Add(category.stc_id);
            // A null children list ends the recursion on that branch.
            if(category.stc_children != null)
                category.stc_children.ForEach(c => _AddClassIds(c, ids));
        }

        /// <summary>
        /// 按名称搜索全部产品，不分大小写；空的关键字得到全部
        /// </summary>
        public static void GetSearchInAllProducts(string keyword, Action<List<GoodsCommonItemModel>> callback) {
            // The keyword is trimmed and lower-cased and matched as a substring of each
            // lower-cased name. For example, " Marble " matches "White MARBLE 600". An empty or
            // null keyword matches every product.
            callback(Cache.goods.FindAll(g => g.goods_name.ToLower().Contains((keyword ?? string.Empty).Trim().ToLower())));
        }

        public static void GetFavoriteProducts(Action<List<GoodsCommonItemModel>> callback) {
            callback(Cache.goods.FindAll(g => Cache.favorite.Contains(g.goods_commonid)));
        }

        public static void GetAllSeams(Action<List<SeamItemModel>> callback) {
            // A new list is returned, so callers can change it without touching the cache.
            callback(new List<SeamItemModel>(Cache.seam));
        }

        public static void GetSeamsFromCategory(SeamCategoryItemModel category, Action<List<SeamItemModel>> callback) {
            callback(Cache.seam.FindAll(s => s.category_id == category.id));
        }

        /// <summary>
        /// 适用于该产品用途的铺贴分类；拿头的第二块（10、12）与第一块（9、11）同类
        /// </summary>
        public static void GetPavingCategory(GoodsCommonItemModel product, Action<List<PavingCategoryItemModel>> callback) {
            // A category matches when its product_type_id equals Combine() of the product's
            // goods_common_use.
            callback(Cache.paving_category.FindAll(c => c.product_type_id == product.goods_common_use.Combine()));
        }

        public static void GetPavingTypes(PavingCategoryItemModel category, Action<List<PavingTypeItemModel>> callback) {
            callback(Cache.paving_type.FindAll(t => t.category_id == category.id));
        }
        #endregion

        #region 场景
        /// <summary>
        /// 房间场景：按空间与风格（0 为全部）、下载状态、名称筛选，再排序
        /// </summary>
        public static void GetRoomScenes(Action<List<RoomSceneItemModel>> callback, int spaceId, int styleId, CacheType cacheType, SortType sortType, string searchText, SceneSearchType searchType) {
            // spaceId is compared as text with room_type_id, and 0 keeps every scene. Room scenes
            // report their download state directly.
            callback(_FilterScenes(Cache.room_scene.FindAll(s => spaceId == 0 || s.room_type_id == spaceId.ToString()), styleId, cacheType, sortType, searchText,
                s => s.IsDownloaded()));
        }

        /// <summary>
        /// 户型场景：按户型类型（0 为全部）等筛选，同房间场景
        /// </summary>
        public static void GetHouseScenes(Action<List<HouseSceneItemModel>> callback, int spaceId, int styleId, CacheType cacheType, SortType sortType, string searchText, SceneSearchType searchType) {
            callback(_FilterScenes(Cache.house_scene.FindAll(s => spaceId == 0 || s.house_type_id == spaceId.ToString()), styleId, cacheType, sortType, searchText,
                s => { bool downloaded = false; s.IsDownloaded(d => downloaded = d); return downloaded; }));
        }

        private static List<T> _FilterScenes<T>(List<T> scenes, int styleId, CacheType cacheType, SortType sortType, string searchText, Func<T, bool> isDownloaded) where T : SceneItemModel {
            IEnumerable<T> found = scenes.Where(s => (styleId == 0 || s.style_id == styleId.ToString())
                && (cacheType == CacheType.All || isDownloaded(s) == (cacheType == CacheType.Cached))
                && s.name.Contains(searchText ?? string.Empty));
            // The popularity and area sorts parse string fields, so a non-numeric use_num or area
            // throws FormatException. The default is newest add_time first.
            if(sortType == SortType.Popularity)
                return found.OrderByDescending(s => int.Parse(s.use_num)).ToList();
            if(sortType == SortType.AreaSize)
                return found.OrderByDescending(s => float.Parse(s.area)).ToList();
            return found.OrderByDescending(s => s.add_time).ToList();
        }
        #endregion

        #region 全景
        /// <summary>
        /// 账号的全景，按空间、风格（"0" 为全部）与名称筛选；失败时为空列表
        /// </summary>
        public static void GetPanoramas(Action<List<PanoramaItemModel>> callback, string roomId, string styleId, string searchText) {
            HttpUtility.Instance.Get<PanoramaResponseModel>("api/panorama", result => {
                // The full list comes from the server and is filtered locally. "0" turns off the
                // room or style filter, and the search text is trimmed.
                callback(result.Value.list.FindAll(p => (roomId == "0" || p.room_type_id == roomId)
                    && (styleId == "0" || p.style_id == styleId)
                    && p.name.Contains((searchText ?? string.Empty).Trim())));
            });
        }

        /// <summary>
        /// 账号的全景数量还没到仓位数时可以再生成
        /// </summary>
        public static void IsAllowCreatePanorama(Action<bool> callback) {
            HttpUtility.Instance.Get<PanoramaResponseModel>("api/panorama", result => {
                // For example, 3 panoramas against a panorama_count of "5" allows another, while 5
                // against "5" does not. A failed request gives false.
                callback(result.Key && result.Value.list.Count < int.Parse(result.Value.panorama_count));
            });
        }

        /// <summary>
        /// 默认的全景名称：当前房间的名称加日期
        /// </summary>
        public static void GetDefaultPanoramaTitle(Action<string> callback) {
            RoomSceneItemModel room = RoomSceneItemModel.Current;
            // Gives the room name, a space, then today's date as yyyy-MM-dd; with no current room,
            // only the date.
            callback((room == null ? string.Empty : room.name + " ") + DateTime.Now.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// 生成当前房间的 720 全景并上传：先给预览图，进度 0～1，完成时给全景，失败时给 null
        /// </summary>
        public static void OnGeneratePanorama(string title, Action<Texture2D> onPreview, Action<float> onProgress, Action<PanoramaItemModel> onFinished) {
            RoomSceneItemModel room = RoomSceneItemModel.Current;
            // The preview capture is started, then progress is set to 0.5 at once without waiting
            // for the capture.
            ScreenshotUtility.CaptureScreenWithoutUI(onPreview, false);
            onProgress(0.5f);
            var form = new WWWForm();
            form.AddField("name", title);
            // Without a current room, an empty scene id and "0" for room type and style are sent.
            form.AddField("room_scene_id", room == null ? string.Empty : room.id);
            form.AddField("room_type_id", room == null ? "0" : room.room_type_id);
            form.AddField("style_id", room == null ? "0" : room.style_id);
            form.AddField("is_vr", room != null && room.is_pano ? "1" : "0");
            List<RoomSceneSchemeModel> laid = RoomSceneInfo.Read().List;
            // Product ids from every laid scheme are sent as one comma-separated list without
            // duplicates. Seam ids are sent the same way, skipping schemes that have no seam.
            form.AddField("goods_commonids", string.Join(",", laid.SelectMany(s => s.ProductList).Select(g => g.goods_commonid).Distinct().ToArray()));
            form.AddField("seam_ids", string.Join(",", laid.Where(s => s.GapModel != null).Select(s => s.GapModel.id).Distinct().ToArray()));
            form.AddBinaryData("image", new Texture2D(2048, 1024).EncodeToPNG(), "panorama.png", "image/png");
            HttpUtility.Instance.Post<PanoramaAddResponseModel>("api/panorama", form, result => {
                onProgress(1f);
                // Progress reaches 1 in both cases; null tells the caller the upload failed.
                onFinished(result.Key ? result.Value.item : null);
            });
        }
        #endregion
    }
}
