/*
 * Clicking makes this widget the color target: it shows the shared panel, points the panel's
 * delegate at the widget's color and seeds the picker with that color.
 */
using UnityEngine;

public class EditorColor : MonoBehaviour
{
    public UIWidget _item;
    public static UIWidget _currentItem;

    void OnClick()
    {
        _currentItem = _item;
        EditorColorPanel._instance.Show();
        EditorColorPanel.colorPickerDel = color =>
        {
            _item.color = color;
        };
        EditorColorPanel._instance.GetColor(_item.color);
    }
}
