/*
 * Shows up to three recommended seams for a product. It fetches the seam list, names and shows the
 * first three slots and hides the image of any slot left over. It then loads each seam's picture
 * into its own slot and limits its size. Both arrays need at least three entries.
 */
using UnityEngine;
using com.sytelor;

public class RecommendSeam : MonoBehaviour
{
    [SerializeField]
    private UITexture[] _seamImage;
    [SerializeField]
    private UILabel[] _seamName;
    
    public  void InfoSet(GoodsCommonItemModel product)
    {
         product.GetSeamList(list =>
         {
             int listCount = list.Count;
             for (int i = 0; i < 3; i++)
             {
                 if (i < listCount)
                 {
                     _seamImage[i].gameObject.SetActive(true);
                     _seamName[i].text = list[i].name;
                     // Each image goes to its own product's slot, whatever order loads finish in.
                     int index = i;
                     list[i].GetSeamImage(tex =>
                         {
                             _seamImage[index].mainTexture = tex;
                             _SetImageSize(_seamImage[index]);
                         });
                 }
                 else
                 {
                     _seamImage[i].gameObject.SetActive(false);
                 }
             }
         });
    }

    /// <summary>
    /// Uses the widget's size before MakePixelPerfect as the limit. For a 200×150 widget the limit
    /// is 200, so a 512×256 texture is scaled to 200×100 with its aspect kept.
    /// </summary>
    private void _SetImageSize(UITexture tex)
    {
        int width = tex.width;
        int height = tex.height;

        int maxVal = (width > height) ? width : height;

        tex.MakePixelPerfect();
        if (tex.width > maxVal)
        {
            tex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            tex.width = maxVal;
        }
        if (tex.height > maxVal)
        {
            tex.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
            tex.height = maxVal;
        }
    }
}
