// Stand-in for the ShareSDK plug-in (a sharing service, not the plug-in itself): it prints what
// would be shared, to which platform.
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum PlatformType { WeChat, WeChatMoments, QQ }

    public class ShareContent
    {
        public string Title, Text, Url, ImagePath;
    }

    public class ShareSDK : MonoBehaviour
    {
        public void ShareContent(PlatformType platform, ShareContent content)
        {
            Debug.Log("ShareSDK " + platform + ": " + content.Title + " " + content.Text + " " + content.Url + " " + content.ImagePath);
        }
    }
}
