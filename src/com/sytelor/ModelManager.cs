using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 数据管理：登录会话与同步到本地的数据
    /// </summary>
    public static class ModelManager {
        #region 字段
        public static event Action onLogoutEvent;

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
            get { return File.Exists(CachePath); }
        }

        /// <summary>
        /// 同步到本地的数据，未同步时为空数据
        /// </summary>
        public static SyncResponseModel Cache {
            get {
                if(_cache == null)
                    _cache = HasCache ? JsonConvert.DeserializeObject<SyncResponseModel>(File.ReadAllText(CachePath)) : new SyncResponseModel();
                return _cache;
            }
        }
        #endregion

        #region 会话
        /// <summary>
        /// 登录：成功后保存登录信息并同步数据，失败时回调带 errmsg 的应答
        /// </summary>
        public static void OnLogin(string account, string password, bool keepPassword, Action<KeyValuePair<bool, TokenResponseModel>> callback) {
            HttpUtility.Instance.Post<TokenResponseModel>("api/login", new { account, password }, result => {
                if(!result.Key) {
                    callback(result);
                    return;
                }
                TokenResponseModel token = result.Value;
                LoginInfo info = LoginInfo.Read();
                info.Account = account;
                info.Password = keepPassword ? password : string.Empty;
                info.KeepPassword = keepPassword;
                info.PanoramaCount = token.panorama_count;
                info.Token = token.token;
                info.IsTryout = token.IsTryoutAccount();
                info.ExpireTime = token.expire_time;
                info.Save();
                OnSync(() => callback(result));
            });
        }

        /// <summary>
        /// 退出登录：令牌作废，账号与记住的密码保留；令牌已过期时不再通知服务器
        /// </summary>
        public static void OnLogout(bool isExpired) {
            if(!isExpired)
                HttpUtility.Instance.Post<ResponseModel>("api/logout", new { }, result => { });
            LoginInfo info = LoginInfo.Read();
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
                    _cache = result.Value;
                    File.WriteAllText(CachePath, JsonConvert.SerializeObject(_cache));
                }
                else {
                    PopupsManager.ShowToast(result.Value.errmsg);
                }
                onFinished();
            });
        }
        #endregion
    }
}
