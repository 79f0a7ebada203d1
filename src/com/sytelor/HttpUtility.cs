using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 与服务器通讯：JSON 请求，带登录令牌，回调在主线程
    /// </summary>
    public class HttpUtility : Singleton<HttpUtility> {
        private static string _serverUrl;

        /// <summary>
        /// 服务器地址，来自 Resources/Settings/Server.txt
        /// </summary>
        public static string ServerUrl {
            get {
                if(_serverUrl == null)
                    _serverUrl = Resources.Load<TextAsset>("Settings/Server").text.Trim().TrimEnd('/') + "/";
                return _serverUrl;
            }
        }

        /// <summary>
        /// 服务器上的路径转为完整地址
        /// </summary>
        public static string GetUrl(string path) {
            return path.StartsWith("http") ? path : ServerUrl + path.TrimStart('/');
        }

        public void Get<T>(string path, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel, new() {
            StartCoroutine(_Request(new WWW(GetUrl(path), _Headers()), callback));
        }

        public void Post<T>(string path, object body, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel, new() {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            StartCoroutine(_Request(new WWW(GetUrl(path), data, _Headers()), callback));
        }

        private Dictionary<string, string> _Headers() {
            var headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";
            if(LoginInfo.Read().Token.Length > 0)
                headers["Authorization"] = "Bearer " + LoginInfo.Read().Token;
            return headers;
        }

        private IEnumerator _Request<T>(WWW www, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel, new() {
            while(!www.isDone)
                yield return null;
            T model = null;
            try {
                model = JsonConvert.DeserializeObject<T>(www.text);
            }
            catch(Exception) {
            }
            if(model == null)
                model = new T { errcode = -1, errmsg = "网络连接失败，请检查网络！" };
            callback(new KeyValuePair<bool, T>(www.error == null && model.errcode == 0, model));
        }
    }
}
