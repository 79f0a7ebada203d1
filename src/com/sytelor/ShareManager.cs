/*
 * Shares images and web pages through a ShareSDK component that Awake adds to the singleton's
 * object, and writes album images as PNG files under persistentDataPath/Album.
 */
using System.IO;
using cn.sharesdk.unity3d;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 分享：经 ShareSDK 分享到微信、朋友圈与 QQ，或保存到相册
    /// </summary>
    public class ShareManager : Singleton<ShareManager> {
        private ShareSDK _shareSDK;

        void Awake() {
            // Awake runs as soon as Singleton.Instance adds this component, so _shareSDK exists
            // before any share made through Instance.
            _shareSDK = gameObject.AddComponent<ShareSDK>();
        }

        public void ShareLocalImageToWeChatFriend(string imagePath) {
            _Share(PlatformType.WeChat, new ShareContent { ImagePath = imagePath });
        }

        public void ShareLocalImageToWeChatMoment(string imagePath) {
            _Share(PlatformType.WeChatMoments, new ShareContent { ImagePath = imagePath });
        }

        public void ShareLocalImageToQQ(string imagePath) {
            _Share(PlatformType.QQ, new ShareContent { ImagePath = imagePath });
        }

        /// <summary>
        /// 分享网页（如全景的地址）
        /// </summary>
        public void ShareWebPage(PlatformType platform, string title, string url) {
            // The title fills both the title and the text of the shared page.
            _Share(platform, new ShareContent { Title = title, Text = title, Url = url });
        }

        /// <summary>
        /// 保存到相册；没有文件名时按时间命名
        /// </summary>
        public void ShareImageToAlbum(Texture2D image, string fileName, bool showToast) {
            string folder = Path.Combine(Application.persistentDataPath, "Album");
            Directory.CreateDirectory(folder);
            // Timestamp names go to the second, so two unnamed saves within one second write the
            // same file.
            string file = Path.Combine(folder, (fileName ?? System.DateTime.Now.ToString("yyyyMMddHHmmss")) + ".png");
            File.WriteAllBytes(file, image.EncodeToPNG());
            Debug.Log("保存到相册 " + file);
            if(showToast)
                PopupsManager.ShowToast("已保存到相册");
        }

        private void _Share(PlatformType platform, ShareContent content) {
            _shareSDK.ShareContent(platform, content);
        }
    }
}
