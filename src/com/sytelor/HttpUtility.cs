/*
 * Server client: Get and Post send JSON with a bearer token when one is stored, a coroutine waits
 * for the reply, parses it into the requested ResponseModel and calls back once with a success
 * flag and the model. Textures go through a file cache keyed by the server path. Paths may be
 * relative to ServerUrl or full http addresses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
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
                // Read and cached on first use; trimming leaves exactly one trailing slash, so
                // joined paths never double it.
                if(_serverUrl == null)
                    _serverUrl = Resources.Load<TextAsset>("Settings/Server").text.Trim().TrimEnd('/') + "/";
                return _serverUrl;
            }
        }

        /// <summary>
        /// 服务器上的路径转为完整地址
        /// </summary>
        public static string GetUrl(string path) {
            // Relative paths lose leading slashes first: api/list and /api/list both give
            // ServerUrl plus api/list. Anything starting with http, https included, is used as is.
            return path.StartsWith("http") ? path : ServerUrl + path.TrimStart('/');
        }

        public void Get<T>(string path, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel, new() {
            StartCoroutine(_Request(new WWW(GetUrl(path), _Headers()), callback));
        }

        public void Post<T>(string path, object body, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel, new() {
            byte[] data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(body));
            StartCoroutine(_Request(new WWW(GetUrl(path), data, _Headers()), callback));
        }

        /// <summary>
        /// 表单上传（如全景图片）
        /// </summary>
        public void Post<T>(string path, WWWForm form, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel, new() {
            form.headers["Authorization"] = "Bearer " + LoginInfo.Read().Token;
            StartCoroutine(_Request(new WWW(GetUrl(path), form), callback));
        }

        /// <summary>
        /// 图片：有本地缓存时读缓存，否则下载并存入缓存；没有路径时回调 null，下载失败时是 8x8 的错误图
        /// </summary>
        public void GetTexture(string path, Action<Texture2D> callback) {
            if(string.IsNullOrEmpty(path)) {
                callback(null);
                return;
            }
            string file = GetCacheFile(path);
            if(File.Exists(file))
                StartCoroutine(_LoadTexture(new WWW("file://" + file), null, callback));
            else
                StartCoroutine(_LoadTexture(new WWW(GetUrl(path)), file, callback));
        }

        /// <summary>
        /// 服务器文件在本地缓存中的位置
        /// </summary>
        public static string GetCacheFile(string path) {
            string folder = Path.Combine(Application.persistentDataPath, "cache");
            Directory.CreateDirectory(folder);
            // Flattens the path into one file name: /img/a.png?v=2 becomes img_a.png_v_2.
            // CreateDirectory above does nothing when the folder exists.
            return Path.Combine(folder, path.TrimStart('/').Replace('/', '_').Replace('?', '_').Replace('=', '_'));
        }

        private Dictionary<string, string> _Headers() {
            var headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";
            // No Authorization header is sent while logged out, when the token is empty.
            if(LoginInfo.Read().Token.Length > 0)
                headers["Authorization"] = "Bearer " + LoginInfo.Read().Token;
            return headers;
        }

        private IEnumerator _Request<T>(WWW www, Action<KeyValuePair<bool, T>> callback) where T : ResponseModel, new() {
            while(!www.isDone)
                yield return null;
            T model = null;
            try {
                // Malformed or empty replies throw here; the exception is dropped and handled by
                // the null check below.
                model = JsonConvert.DeserializeObject<T>(www.text);
            }
            catch(Exception) {
            }
            if(model == null)
                model = new T { errcode = -1, errmsg = "网络连接失败，请检查网络！" };
            // 401：令牌已失效，带着令牌的请求结束这次登录
            if(model.errcode == 401 && LoginInfo.Read().Token.Length > 0)
                ModelManager.OnLogout(true);
            // Success needs both no transport error and errcode 0; on failure the callback still
            // gets a model, with errcode -1 and a fixed message when parsing failed.
            callback(new KeyValuePair<bool, T>(www.error == null && model.errcode == 0, model));
        }

        private IEnumerator _LoadTexture(WWW www, string saveTo, Action<Texture2D> callback) {
            while(!www.isDone)
                yield return null;
            // Only fresh downloads are written; cache reads pass null for saveTo, and failed
            // downloads are not stored.
            if(www.error == null && saveTo != null)
                File.WriteAllBytes(saveTo, www.bytes);
            callback(www.texture);
        }
    }
}
