/*
 * Static helpers shared across views: a lazily found camera, a default thumbnail, a colour
 * palette, a screen-shape flag and text selection across three languages. The camera and thumbnail
 * are cached on the first successful lookup. IsMobile is computed once and then stays fixed.
 */
using UnityEngine;
using com.sytelor;



/// <summary>
/// 公用管理类
/// </summary>
public class Manager : MonoBehaviour {
    private static Camera _camera;// 主摄像机
    private static bool _screenRadio;//宽高比例
    public static PanoramaItemModel _currentPanorama { get; set; } // 当前全景页数据
    // 获取主摄像机
    public static Camera _UICamera {
        get {
            if(_camera == null) {
                // Looks for a scene object named "Camera". The lookup runs again whenever the
                // stored camera is null, for example after it was destroyed.
                _camera = GameObject.Find("Camera").GetComponent<Camera>();
            }
            return _camera;
        }
    }

    static Texture2D _DefaultImage = null;
    public static Texture2D DefaultImage {
        get {
            // If the resource is missing, the field stays null, so each read tries loading again.
            if(null == _DefaultImage)
                _DefaultImage = Resources.Load<Texture2D>("Default/Thumbnail");
            return _DefaultImage;
        }
    }

    /// <summary>
    /// 设置new main color
    /// </summary>
    public static Color32 MainColor = new Color32(1, 88, 71, 255);
    /// <summary>
    /// MainColor, Color_Open and ZG_015847 hold the same value, as do SelectColor, GreenColor and
    /// ZG_41BEA0.
    /// </summary>
    public static Color32 SelectColor = new Color32(65, 190, 160, 255); //#41BEA0
    public static Color32 Color51 = new Color32(51, 51, 51, 255); //"#333333"
    public static Color32 Color102 = new Color32(102, 102, 102, 255); //#666666
    public static Color32 Color153 = new Color32(153, 153, 153, 255); //#999999
    public static Color32 Color201 = new Color32(201, 201, 203, 255);//#C9C9CB
    public static Color32 YellowText = new Color32(64, 185, 174, 255);
    public static Color32 BgColor = new Color32(37, 25, 25, 255);    //#251919
    public static Color32 BlueText = new Color32(0, 122, 255, 255);//007AFF
    public static Color32 YellowBorder = new Color32(242, 225, 138, 255);  //#F2E18A
    public static Color32 GreenColor = new Color32(65, 190, 160, 255);  //#41BEA0
    public static Color32 Color178 = new Color32(178, 178, 178, 255); //#B2B2B2
    public static Color32 Color_Update = new Color32(234, 118, 85, 255);// #EA7655
    public static Color32 Color_Open = new Color32(1, 88, 71, 255);// #015847
    public static Color32 Color_Downloading = new Color32(75, 127, 177, 255);
    public static Color32 ZG_015847 = new Color32(1, 88, 71, 255);
    public static Color32 ZG_289386 = new Color32(40, 147, 134, 255);
    public static Color32 ZG_41BEA0 = new Color32(65, 190, 160, 255);
    public static Color32 ZG_40B9AE = new Color32(64, 158, 174, 255);
    private static bool _isStart = true;
    /// <summary>
    /// A screen whose width over height is above 1.4 counts as mobile: 1920x1080 (1.778) is true
    /// and 1024x768 (1.333) is false. The result is fixed at the first read, so later resizes are
    /// not seen.
    /// </summary>
    public static bool IsMobile {
        get {
            if(_isStart) {
                float radio = (float)Screen.width / (float)Screen.height;
                _screenRadio = radio > 1.4f ? true : false;
                _isStart = false;
            }
            return _screenRadio;
        }
    }


    /// <summary>
    /// 设置页面文字的显示
    /// </summary>
    /// <param name="chinese"></param>
    /// <param name="english"></param>
    /// <param name="spanish"></param>
    /// <returns></returns>
    public static string GetCurrentText(string chinese, string english, string spanish) {
        // Lean Localization's current language name is compared with the SystemLanguage enum names
        // "English" and "Spanish". Any other language, including an unset one, returns the Chinese
        // text.
        string CurLanguage = Lean.LeanLocalization.CurrentLanguage;
        if(SystemLanguage.English.ToString() == CurLanguage) {
            return english;
        }
        else if(SystemLanguage.Spanish.ToString() == CurLanguage) {
            return spanish;
        }
        else {
            return chinese;
        }
    }

}
