/*
 * Describes a panorama owned by the account and handles its local files and display. Download
 * streams the image into panorama/<id>.png through a coroutine started on HttpUtility. Open
 * downloads first if needed, then shows the file on an inverted sphere around the main camera. A
 * single static sphere is shared, and each show destroys the one before it. Product and seam
 * lookups resolve the stored ids against ModelManager's cache, and the QR code and share methods
 * use the page url. The response classes at the end carry the list-with-quota, add and delete
 * replies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using cn.sharesdk.unity3d;
using QRCoder;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 账号生成的全景
    /// </summary>
    public class PanoramaItemModel {
        public string id;
        public string name = string.Empty;
        public long add_time;
        public string thumb;
        public string image;
        public string url;
        public string room_type_id;
        public string style_id;
        public int is_vr;
        public List<string> goods_commonids = new List<string>();
        /// <summary>
        /// Ids resolved later against the cache by GetProductList and GetSeamList.
        /// </summary>
        public List<string> seam_ids = new List<string>();

        /// <summary>
        /// 显示中的全景：3D 场景里包住相机的物体，材质贴着全景图
        /// </summary>
        private static GameObject _shown;

        private static string _Folder {
            get { return Path.Combine(Application.persistentDataPath, "panorama"); }
        }

        private string _LocalFile {
            // The file is named by id alone, so DeleteLocal can rebuild the path from just an id.
            get { return Path.Combine(_Folder, id + ".png"); }
        }

        public string GetCreationTime() {
            // add_time is Unix seconds, shown as a date in local time.
            return DateTimeOffset.FromUnixTimeSeconds(add_time).ToLocalTime().ToString("yyyy-MM-dd");
        }

        public void GetThumbnail(Action<Texture2D> callback) {
            HttpUtility.Instance.GetTexture(thumb, callback);
        }

        public bool IsDownloaded() {
            return File.Exists(_LocalFile);
        }

        /// <summary>
        /// 下载全景图到本地，进度 0～1
        /// </summary>
        public void Download(Action<float> onProgress) {
            HttpUtility.Instance.StartCoroutine(_Download(new WWW(HttpUtility.GetUrl(image)), onProgress));
        }

        /// <summary>
        /// 打开全景：未下载时先下载，再把全景图显示在相机周围，进度到 1 即已打开
        /// </summary>
        public void Open(Action<float> onProgress) {
            if(IsDownloaded())
                _Show(onProgress);
            else
                Download(progress => {
                    // Download reports 1 only after the file is written, so that is when the
                    // panorama is shown. A failure reports 0, which is forwarded and nothing is
                    // shown.
                    if(progress < 1f)
                        onProgress(progress);
                    else
                        _Show(onProgress);
                });
        }

        /// <summary>
        /// 关闭全景：移除显示的全景
        /// </summary>
        public void Close(Action<float> onProgress) {
            _Hide();
            onProgress(1f);
        }

        private void _Show(Action<float> onProgress) {
            // The panorama already shown is destroyed first, so at most one sphere is kept.
            _Hide();
            var texture = new Texture2D(2, 2);
            // LoadImage resizes the 2x2 placeholder texture to the size of the image.
            texture.LoadImage(File.ReadAllBytes(_LocalFile));
            // 球体罩住相机；去掉碰撞体，免得铺贴的射线打到它；x 取负让面朝里，从里面看图是正的
            _shown = GameObject.CreatePrimitive(PrimitiveType.Sphere);
            _shown.name = "Panorama";
            UnityEngine.Object.Destroy(_shown.GetComponent<Collider>());
            _shown.transform.position = AppConfig.MainCamera.transform.position;
            // The unit sphere scaled by 100 has a radius of 50 around the camera.
            _shown.transform.localScale = new Vector3(-100f, 100f, 100f);
            _shown.GetComponent<MeshRenderer>().material.mainTexture = texture;
            onProgress(1f);
        }

        private static void _Hide() {
            if(_shown != null)
                UnityEngine.Object.Destroy(_shown);
            _shown = null;
        }

        public bool IsSupportVR() {
            return is_vr == 1;
        }

        /// <summary>
        /// 全景用到的瓷砖
        /// </summary>
        public void GetProductList(Action<List<GoodsCommonItemModel>> callback) {
            callback(ModelManager.Cache.goods.FindAll(g => goods_commonids.Contains(g.goods_commonid)));
        }

        /// <summary>
        /// 全景用到的美缝
        /// </summary>
        public void GetSeamList(Action<List<SeamItemModel>> callback) {
            callback(ModelManager.Cache.seam.FindAll(s => seam_ids.Contains(s.id)));
        }

        /// <summary>
        /// 全景网页地址的二维码
        /// </summary>
        public void GetQRCode(Action<Texture2D> callback) {
            using(var generator = new QRCodeGenerator()) {
                // Uses error-correction level M and 10 pixels per module.
                byte[] png = new PngByteQRCode(generator.CreateQrCode(url, QRCodeGenerator.ECCLevel.M)).GetGraphic(10);
                var texture = new Texture2D(2, 2);
                texture.LoadImage(png);
                // The callback runs inside the using block, before the generator is disposed.
                callback(texture);
            }
        }

        public void ShareToWeChat() {
            ShareManager.Instance.ShareWebPage(PlatformType.WeChat, name, url);
        }

        public void ShareToWeChatMoment() {
            ShareManager.Instance.ShareWebPage(PlatformType.WeChatMoments, name, url);
        }

        public void ShareToQQ() {
            ShareManager.Instance.ShareWebPage(PlatformType.QQ, name, url);
        }

        /// <summary>
        /// 二维码保存到相册
        /// </summary>
        public void ShareToAlbum(Texture2D qrCode) {
            ShareManager.Instance.ShareImageToAlbum(qrCode, name, true);
        }

        private IEnumerator _Download(WWW www, Action<float> onProgress) {
            while(!www.isDone) {
                // Progress during the transfer is scaled to 0 to 0.9, keeping 1 for after the file
                // is saved.
                onProgress(www.progress * 0.9f);
                yield return null;
            }
            if(www.error == null) {
                // Creates the panorama folder when it is missing; does nothing when it exists.
                Directory.CreateDirectory(_Folder);
                File.WriteAllBytes(_LocalFile, www.bytes);
                onProgress(1f);
            }
            else {
                PopupsManager.ShowToast("全景下载失败，请检查网络！");
                onProgress(0f);
            }
        }

        /// <summary>
        /// 删除下载到本地的全景图
        /// </summary>
        public static void DeleteLocal(string panoramaId) {
            string file = Path.Combine(_Folder, panoramaId + ".png");
            // A missing file is ignored.
            if(File.Exists(file))
                File.Delete(file);
        }
    }

    public class PanoramaResponseModel : ResponseModel {
        /// <summary>
        /// The account's panorama quota as a string, parsed by IsAllowCreatePanorama.
        /// </summary>
        public string panorama_count = "0";
        public List<PanoramaItemModel> list = new List<PanoramaItemModel>();
    }

    public class PanoramaAddResponseModel : ResponseModel {
        public PanoramaItemModel item;
    }

    public class PanoramaDeleteResponseModel : ResponseModel {
    }
}
