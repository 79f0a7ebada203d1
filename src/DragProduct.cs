/*
 * Turns a drag on a product list item into a tile drag. OnDragStart resets the counters. OnDrag
 * adds up movement along the list and away from it. When the movement away passes 40 while the
 * movement along stays under 40, it opens the drag panel with the product's texture, stops the
 * list from scrolling, and clicks the product. From then on each drag event moves the panel's
 * image to the pointer and calls PavingManager.OnDragTile. OnDragEnd closes the panel, turns
 * scrolling back on and releases the tile.
 */
using UnityEngine;
using com.sytelor;

public class DragProduct : MonoBehaviour
{
    const float _SCROLL_DISTANCE_SHOW_DRAG = 40f;

    [SerializeField]
    Product _product;

    float _scrollDistance;
    float _outDistanct;
    bool _isDrag;

    bool _hasDragProduct;

    void OnDragStart()
    {        
        _scrollDistance = 0f;
        _outDistanct = 0f;
        _isDrag = true;
    }

    void OnDragEnd()
    {
        DragProductPanel._Instance.Close();
        ProductPanel._Instance.ProductList.ListScrollView.enabled = true;
        Singleton<PavingManager>.Instance.OnReleaseTile();
        _hasDragProduct = false;
    }

    void OnDrag(Vector2 v2)
    {
        // The axes are swapped between modes. On mobile, x counts as leaving the list and must
        // reach more than +40. Otherwise y counts and must reach -40 or less. Example on mobile: x
        // totals 45 and y totals 10, so the drag shows.
        if (Manager.IsMobile)//wifi模式的横竖划屏居然不一样
        {         
            _outDistanct += v2.x;
            if (_isDrag)
            {     
                _scrollDistance += v2.y;
           
                if (Mathf.Abs(_scrollDistance) < _SCROLL_DISTANCE_SHOW_DRAG && _outDistanct > _SCROLL_DISTANCE_SHOW_DRAG)
                {
                    _ShowDragProduct();
                }
            }
        }
        else
        {
            _outDistanct += v2.y;
            if (_isDrag)
            {
                _scrollDistance += v2.x;
                if (Mathf.Abs(_scrollDistance) < _SCROLL_DISTANCE_SHOW_DRAG && _outDistanct <= -_SCROLL_DISTANCE_SHOW_DRAG)
                {
                    _ShowDragProduct();
                }
            }
        }



        if (!_hasDragProduct)
        {
            return;
        }
        Singleton<PavingManager>.Instance.OnDragTile();
        // Converts the mouse position from screen to world space with the UI camera, then into the
        // local space of the image's parent.
        DragProductPanel._Instance._dragProduct.localPosition = DragProductPanel._Instance._dragProduct.parent.InverseTransformPoint(Manager._UICamera.ScreenToWorldPoint(Input.mousePosition));
    }

    void _ShowDragProduct()
    {
        // Clearing _isDrag makes the panel open at most once per drag.
        _isDrag = false;
        DragProductPanel._Instance.InfoSet(_product.UITex.mainTexture, _product.UITex.width, _product.UITex.height);
        ProductPanel._Instance.ProductList.ListScrollView.enabled = false;
        DragProductPanel._Instance.Open();
        ProductPanel._Instance._ClickProduct(gameObject);
        _hasDragProduct = true;
    }     
}
