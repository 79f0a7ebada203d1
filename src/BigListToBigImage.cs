/*
 * Opens the zoom view for the centred list picture when a pinch starts widening, and hides that
 * list picture until the zoom closes. Static fields hold the hidden texture and whether a zoom is
 * open, so ColostBigImage can restore the picture from anywhere.
 */
using UnityEngine;
using com.sytelor;

public class BigListToBigImage : MonoBehaviour {
    [SerializeField] BigImageZoomView _BigImage;
    [SerializeField] UICenterOnChild _CenterChild;
    UITexture _CenterTexture;
    static UITexture _ColoseTexture;
    static bool _NoPicture = true;

    public static void ColostBigImage()
    {
        _NoPicture = true;
        _ColoseTexture.alpha = 1;
    }
    void OnDestroy()
    {
        _NoPicture = true;
        _ColoseTexture = null;
    }
    void Start()
    {
        _CenterChild.Recenter();
        _BigImage._ColoseEven2 = ColoseEvent2;
    }

    void Update()
    {
        if (TouchManager.HasScale && TouchManager.PinchScale > 0 && _NoPicture)
        {
            _CenterChild.Recenter();
            _CenterTexture = _CenterChild.centeredObject.GetComponent<UITexture>();
           
            _BigImage.MainTexture(_CenterTexture.mainTexture, _CenterTexture.aspectRatio, _CenterTexture.width);
            _CenterTexture.alpha = 0;
            _ColoseTexture = _CenterTexture;
            _NoPicture = false;
        }
    }
    /// <summary>
    /// Closes the zoom once it shrinks back to its starting width or below.
    /// </summary>
    public void ColoseEvent2(UITexture mainTex, int width)
    {
        if (mainTex.width <= width)
        {
            _BigImage.gameObject.SetActive(false);
            ColostBigImage();
        }
    }
}
