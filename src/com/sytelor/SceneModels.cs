/*
 * Scene items from the server download an asset bundle into persistentDataPath/scene with a
 * sidecar .version file, and they compare that file with version to find updates. Download runs a
 * WWW request in a coroutine, writes both files on success and then calls back. A room item
 * instantiates its bundle under AppConfig.RoomRoot, and static state keeps one room open at a
 * time. A house item maps hotspot codes to room items and downloads a room before opening it when
 * needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 场景列表的下载筛选
    /// </summary>
    public enum CacheType {
        All,
        Cached,
        NotCached
    }

    /// <summary>
    /// 场景列表的排序
    /// </summary>
    public enum SortType {
        Newest,
        Popularity,
        AreaSize
    }

    public enum SceneSearchType {
        SceneName
    }

    /// <summary>
    /// 可下载的场景（房间或户型）：资源包下载到本地，版本不同时需要更新
    /// </summary>
    public class SceneItemModel {
        public string id;
        public string name = string.Empty;
        public string address = string.Empty;
        public string use_num = "0";
        public string style_id;
        public string area = "0";
        public long add_time;
        public string thumb;
        public string asset_url;
        public string version;

        private WWW _download;

        /// <summary>
        /// Named by runtime type and id: a room scene with id 12 goes to
        /// scene/RoomSceneItemModel_12, so a house with the same id does not clash.
        /// </summary>
        protected string BundleFile {
            get { return Path.Combine(Application.persistentDataPath, "scene", GetType().Name + "_" + id); }
        }

        private string _VersionFile {
            get { return BundleFile + ".version"; }
        }

        /// <summary>
        /// 地址
        /// </summary>
        public string GetName() {
            return address;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public void GetDisplayName(Action<string> callback) {
            callback(name);
        }

        public void GetThumbnail(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(thumb, callback);
        }

        protected bool Downloaded() {
            return File.Exists(BundleFile);
        }

        /// <summary>
        /// 已下载的版本不是服务器上的版本
        /// </summary>
        protected bool Outdated() {
            // False when nothing is downloaded. True when the bundle exists but its version file
            // is missing or differs, as with a stored 3 against a server 4.
            return Downloaded() && (!File.Exists(_VersionFile) || File.ReadAllText(_VersionFile) != version);
        }

        public bool IsDownloading() {
            return _download != null;
        }

        public float GetDownloadProgress() {
            // Scaled by 0.96 so the bar stays short of full until the files are written: 0.5 shows
            // 0.48. Afterwards it is 1 only for a current download.
            if(_download != null)
                return _download.progress * 0.96f;
            return Downloaded() && !Outdated() ? 1f : 0f;
        }

        /// <summary>
        /// 下载或更新资源包
        /// </summary>
        public void Download(Action<bool> callback) {
            // One download per item at a time: a call made while one runs returns at once, and its
            // callback is never called.
            if(_download != null)
                return;
            _download = new WWW(HttpUtility.GetUrl(asset_url));
            // The coroutine runs on HttpUtility.Instance, because this class is no MonoBehaviour
            // and cannot start one.
            HttpUtility.Instance.StartCoroutine(_Download(callback));
        }

        private IEnumerator _Download(Action<bool> callback) {
            while(!_download.isDone)
                yield return null;
            bool success = _download.error == null;
            if(success) {
                Directory.CreateDirectory(Path.GetDirectoryName(BundleFile));
                File.WriteAllBytes(BundleFile, _download.bytes);
                // The version file is written after the bundle, so if writing stops between them,
                // Outdated still reports the bundle as out of date.
                File.WriteAllText(_VersionFile, version);
            }
            else {
                // On failure no file is touched, so an older bundle stays usable.
                PopupsManager.ShowToast("场景下载失败，请检查网络！");
            }
            // Cleared before the callback, so the callback may start a new download.
            _download = null;
            callback(success);
        }

        /// <summary>
        /// 删除下载的资源包
        /// </summary>
        public void DeleteAssetFromCache() {
            File.Delete(BundleFile);
            File.Delete(_VersionFile);
        }

        /// <summary>
        /// 使用次数加一并存入本地数据
        /// </summary>
        protected void AddUsage() {
            use_num = (int.Parse(use_num) + 1).ToString();
            ModelManager.SaveCache();
        }

        /// <summary>
        /// 实例化资源包中的对象
        /// </summary>
        protected GameObject Instantiate(Transform parent) {
            // Null when the bundle file cannot be loaded, as when it was never downloaded.
            AssetBundle bundle = AssetBundle.LoadFromFile(BundleFile);
            if(bundle == null)
                return null;
            GameObject go = UnityEngine.Object.Instantiate(bundle.LoadAllAssets<GameObject>()[0]);
            // Unloading with false frees only the bundle and leaves the loaded assets used by the
            // new instance.
            bundle.Unload(false);
            // Setting parent keeps the world position, so position and scale are reset afterwards;
            // rotation is left unchanged.
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            return go;
        }
    }

    /// <summary>
    /// 房间场景
    /// </summary>
    public class RoomSceneItemModel : SceneItemModel {
        public bool is_pano;
        public string room_type_id;

        /// <summary>
        /// 当前打开的房间
        /// </summary>
        private static GameObject _openedRoom;

        /// <summary>
        /// 当前打开的房间场景，没有时为 null
        /// </summary>
        public static RoomSceneItemModel Current { get; private set; }

        public bool HasUpdate() {
            return Outdated();
        }

        public bool IsDownloaded() {
            return Downloaded();
        }

        /// <summary>
        /// 在 AppConfig.RoomRoot 下打开房间，使用次数加一
        /// </summary>
        public void Open(Action<bool> callback) {
            // Whatever room is open, from any item, is destroyed first.
            _CloseOpened();
            _openedRoom = Instantiate(AppConfig.RoomRoot);
            Current = this;
            AppConfig.RoomRoot.gameObject.SetActive(true);
            AddUsage();
            callback(_openedRoom != null);
        }

        public void Close(Action callback) {
            _CloseOpened();
            callback();
        }

        /// <summary>
        /// Static, so Close on any room item closes the open room, even one opened by another item.
        /// </summary>
        private static void _CloseOpened() {
            if(_openedRoom != null)
                UnityEngine.Object.Destroy(_openedRoom);
            _openedRoom = null;
            Current = null;
        }
    }

    /// <summary>
    /// 户型场景：一张带热点的户型图，每个热点打开一个房间
    /// </summary>
    public class HouseSceneItemModel : SceneItemModel {
        public string house_type_id;
        public List<HouseRoomItemModel> rooms = new List<HouseRoomItemModel>();

        private RoomSceneItemModel _openedRoom;

        public void UsageCount(Action<int> callback) {
            callback(int.Parse(use_num));
        }

        public void HasUpdate(Action<bool> callback) {
            callback(Outdated());
        }

        public void IsDownloaded(Action<bool> callback) {
            callback(Downloaded());
        }

        /// <summary>
        /// 在 parent 下实例化户型热点图，失败时回调 null
        /// </summary>
        public void OpenHotspotMap(Transform parent, Action<GameObject> callback) {
            callback(Instantiate(parent));
        }

        /// <summary>
        /// 打开热点对应的房间，未下载时先下载；户型使用次数加一
        /// </summary>
        public void OpenRoomScene(string roomSceneCode, Action<bool> callback) {
            // The hotspot code gives a room scene id, and that id is then searched in
            // ModelManager.Cache.room_scene; a miss at either step reports false.
            HouseRoomItemModel room = rooms.Find(r => r.room_scene_code == roomSceneCode);
            _openedRoom = room == null ? null : ModelManager.Cache.room_scene.Find(r => r.id == room.room_scene_id);
            if(_openedRoom == null) {
                callback(false);
                return;
            }
            // Counts a use of the house; opening the room counts one for the room as well.
            AddUsage();
            if(_openedRoom.IsDownloaded() && !_openedRoom.HasUpdate())
                _openedRoom.Open(callback);
            else
                _openedRoom.Download(success => _openedRoom.Open(callback));
        }

        /// <summary>
        /// 关闭打开的房间；没有打开的房间时删除户型的下载
        /// </summary>
        public void CloseRoomScene(Action callback) {
            if(_openedRoom != null)
                _openedRoom.Close(() => { });
            else
                DeleteAssetFromCache();
            _openedRoom = null;
            callback();
        }
    }

    /// <summary>
    /// 户型中的房间：热点编号对应的房间场景
    /// </summary>
    public class HouseRoomItemModel {
        public string room_scene_code;
        public string room_scene_id;
    }
}
