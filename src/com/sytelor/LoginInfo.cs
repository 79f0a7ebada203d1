/*
 * Stores the login session as JSON in login.json under Unity's persistent data path and keeps one
 * shared in-memory instance. Read loads that instance on the first call only. Save makes the saved
 * object the shared one and then writes it. CanAutoLogin combines the stored token state with
 * whether ModelManager has a synced cache file.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 保存在本地的登录信息：账号、记住的密码、令牌与全景仓位
    /// </summary>
    public class LoginInfo {
        #region 字段
        public string Account = string.Empty;
        public string Password = string.Empty;
        public bool KeepPassword;
        /// <summary>
        /// Kept as a string, copied from the server's panorama_count.
        /// </summary>
        public string PanoramaCount = "0";
        public string Token = string.Empty;
        public bool IsTryout;
        /// <summary>
        /// Unix seconds, compared against the current UTC time in seconds.
        /// </summary>
        public long ExpireTime;

        /// <summary>
        /// Result of the first Read, or the last object passed through Save.
        /// </summary>
        private static LoginInfo _current;
        #endregion

        #region 属性
        private static string FilePath {
            get { return Path.Combine(Application.persistentDataPath, "login.json"); }
        }
        #endregion

        #region 方法
        /// <summary>
        /// 读取登录信息，没有时为空的登录信息
        /// </summary>
        public static LoginInfo Read() {
            // The file is read only on the first call, so later changes on disk are not seen here.
            if(_current == null) {
                _current = File.Exists(FilePath)
                    ? JsonConvert.DeserializeObject<LoginInfo>(File.ReadAllText(FilePath))
                    : new LoginInfo();
            }
            return _current;
        }

        public void Save() {
            // Replacing the shared instance first means a later Read returns this object, even if
            // it was created separately from Read.
            _current = this;
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(this));
        }

        /// <summary>
        /// 记住了密码、令牌未过期且已同步过数据时，启动直接进入首页
        /// </summary>
        public static bool CanAutoLogin() {
            LoginInfo info = Read();
            // The expiry test is strict: with ExpireTime 1000 and the current time 1000, the token
            // counts as expired.
            return info.KeepPassword && info.Token.Length > 0
                && info.ExpireTime > DateTimeOffset.UtcNow.ToUnixTimeSeconds()
                && ModelManager.HasCache;
        }
        #endregion
    }
}
