/*
 * Shows the chosen paving type and passes it on: CurrentPaveingSet fills name and thumbnail, shows
 * the more-link per _hasMorePave, refills the channel list for the current product and slides the
 * right group in. Tapping the more-link highlights it and opens the paving panel with categories
 * for that product; RestPaveCategory undoes the highlight.
 */
using UnityEngine;
using com.sytelor;

//当前铺贴方式：图与名称，有别的铺贴方式时可打开铺贴面板换
public class CurrentPaveGroup : MonoBehaviour
{
    public static CurrentPaveGroup _Instance;

    [SerializeField]
    private UITexture _image;

    [SerializeField]
    private UILabel _name;

    //更多铺贴方式
    [SerializeField]
    private UILabel _more;

    /// <summary>
    /// Read on each CurrentPaveingSet call, so set it first.
    /// </summary>
    public bool _hasMorePave;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_more.gameObject).onClick += (g) =>
        {
            _more.color = Manager.SelectColor;
            PavePanel._Instance.OpenPavePanel();
            PaveCategoryPanel._Instance.InstPaveCategory(ProductPanel._Instance._currentProduct);
        };
    }

    /// <summary>
    /// isFirst：新选的产品换了用途，通道全填上它，下一个产品进第二个通道
    /// </summary>
    public void CurrentPaveingSet(PavingTypeItemModel pave, bool isFirst)
    {
        _name.text = pave.name;
        // Default image first, so a null thumbnail leaves it rather than the previous paving's
        // picture.
        _image.mainTexture = Manager.DefaultImage;
        pave.GetThumbnail((tex) =>
        {
            if (tex != null)
            {
                _image.mainTexture = tex;
            }
        });
        _more.gameObject.SetActive(_hasMorePave);
        PavePassPanel._Instance.PassListSet(pave, ProductPanel._Instance._currentProduct, isFirst);
        RightGroup._Instance.OnProductIntoScreen();
    }

    public void RestPaveCategory()
    {
        _more.color = Manager.Color51;
    }
}
