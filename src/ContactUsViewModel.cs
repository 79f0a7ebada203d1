/*
 * Fills the contact page from ModelInfo.GetCompanyInfo: the address and phone label, the QR code
 * title and image, and the logo. The shared default image stands in for any missing picture.
 */
using UnityEngine;
using UnityEngine.UI;
using com.sytelor;

public class ContactUsViewModel : MonoBehaviour {

    [SerializeField]
    private UILabel _Address;

    [SerializeField]
    private UITexture _QrCode;
    [SerializeField]
    private UILabel _QrCodeName;

    [SerializeField]
    private UITexture _Logo;

    // Use this for initialization
    private void Start()
    {
        _GetInfo();
    }

    private void _GetInfo()
    {
        ModelInfo.GetCompanyInfo(result => {
            // On failure, the labels and images keep their prefab contents.
            if (!result.Key)
            {
                Debug.LogWarning("公司信息获取失败！");
                return;
            }
            _Address.text = "地址： " + result.Value.address +
                "\n电话： " + result.Value.mobile;
            _QrCodeName.text = result.Value.qrcode_title;
            result.Value.GetLogo(logo =>
            {
                if (logo == null) _Logo.mainTexture = Manager.DefaultImage;
                else
                {
                    _Logo.mainTexture = logo;

                    // Free aspect lets MakePixelPerfect size the widget to the logo's own pixel
                    // size before it is clamped.
                    _Logo.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                    _Logo.MakePixelPerfect();

                    // The logo is limited to 280 high and then 900 wide, keeping its ratio. For
                    // example, 1800x400 becomes 1260x280 and then 900x200.
                    if (_Logo.height > 280)
                    {
                        _Logo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                        _Logo.height = 280;
                    }
                    if (_Logo.width > 900)
                    {
                        _Logo.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
                        _Logo.width = 900;
                    }
                }
            });
            result.Value.GetQRCode(image => {
                if (image == null) _QrCode.mainTexture = Manager.DefaultImage;
                else _QrCode.mainTexture = image;
            });
        });
    }

}
