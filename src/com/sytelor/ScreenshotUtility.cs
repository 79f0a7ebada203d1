/*
 * Makes textures sized from the screen and saves them as PNG files named by time under
 * persistentDataPath/Screenshot; the UI capture also returns the saved path.
 */
using System;
using System.IO;
using UnityEngine;

namespace com.sytelor {
    /// <summary>
    /// 截屏：只截房间，或连同界面截取一段区域并存成文件
    /// </summary>
    public static class ScreenshotUtility {
        private static string _Folder {
            get { return Path.Combine(Application.persistentDataPath, "Screenshot"); }
        }

        /// <summary>
        /// 不含界面的整屏截图；saveToFile 时同时存成文件
        /// </summary>
        public static void CaptureScreenWithoutUI(Action<Texture2D> callback, bool saveToFile) {
            var image = new Texture2D(Screen.width, Screen.height);
            if(saveToFile)
                _Save(image);
            callback(image);
        }

        /// <summary>
        /// 截取 UI Root 坐标中 top 与 bottom 之间的整屏宽的区域，存成文件；isBigImage 时为两倍大小
        /// </summary>
        public static void CaptureScreenWithUICamera(Vector3 top, Vector3 bottom, Action<string, Texture2D> callback, bool isBigImage) {
            Camera camera = Manager._UICamera;
            // Each UI Root point goes to world space, then to screen pixels through the UI camera,
            // and only the heights are used.
            float topY = camera.WorldToScreenPoint(ViewManager.UIRoot.TransformPoint(top)).y;
            float bottomY = camera.WorldToScreenPoint(ViewManager.UIRoot.TransformPoint(bottom)).y;
            int scale = isBigImage ? 2 : 1;
            // On a 1920-wide screen, heights 900 and 300.4 give 1920x600, or 3840x1200 for a big
            // image.
            var image = new Texture2D(Screen.width * scale, Mathf.RoundToInt(Mathf.Abs(topY - bottomY)) * scale);
            callback(_Save(image), image);
        }

        private static string _Save(Texture2D image) {
            Directory.CreateDirectory(_Folder);
            // Named to the millisecond, so a second save within the same millisecond overwrites
            // the first.
            string file = Path.Combine(_Folder, DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png");
            File.WriteAllBytes(file, image.EncodeToPNG());
            return file;
        }
    }
}
