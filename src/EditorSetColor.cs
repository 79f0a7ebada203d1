/*
 * Clicking makes a list of widgets the color target and seeds the picker from the first one, so
 * the list needs at least one entry. The delegate loops over the static _currentItem, which holds
 * the list from the most recent click.
 */
using UnityEngine;
using System.Collections.Generic;

public class EditorSetColor : MonoBehaviour
{
    public List<UIWidget> _item;
    public static List<UIWidget> _currentItem;

    void OnClick()
    {
        _currentItem = _item;
        EditorColorPanel._instance.Show();
        EditorColorPanel.colorPickerDel = color =>
        {
            for (int i = 0, len = _currentItem.Count; i < len; i++)
            {
                _currentItem[i].color = color;
            }
        };
        EditorColorPanel._instance.GetColor(_item[0].color);
    }
}
