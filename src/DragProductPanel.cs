/*
 * Shows a texture preview inside a UI panel and is reached through a static instance that Awake
 * sets and OnDestroy clears. InfoSet fills in the image and its size. Open and Close only switch
 * the panel's alpha between 1 and 0.
 */
using UnityEngine;

public class DragProductPanel : MonoBehaviour
{
    public static DragProductPanel _Instance;

    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private UIPanel _panel;

    [SerializeField]
    private Transform _mDragProduct;
    public Transform _dragProduct
    {
        get { return _mDragProduct; }
        set
        {
            _mDragProduct = value;
        }
    }

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    public void InfoSet(Texture tex, int width, int height)
    {
        _image.mainTexture = tex;
        _image.width = width;
        _image.height = height;
    }

    public void Open()
    {
        _panel.alpha = 1;
    }

    public void Close()
    {
        _panel.alpha = 0;
    }
}
