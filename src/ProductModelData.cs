/*
 * Sets one texture widget's image and its pixel size in one call.
 */
using UnityEngine;

public class ProductModelData : MonoBehaviour
{
    [SerializeField]
    private UITexture _productImage;

    public void SetDragImage(Texture mainTex, int width, int height)
    {
        _productImage.mainTexture = mainTex;
        _productImage.width = width;
        _productImage.height = height;
    }
}
