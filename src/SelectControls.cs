/*
 * Base for editor rows that have a child "TitleBg" sprite. Selecting a row tints its title
 * background and resets the row selected before it. The selected row is tracked in a static _last
 * shared by all subclasses, so selection highlights one row at a time. NGUI's OnSelect message and
 * the public Select both go through _Select.
 */
using UnityEngine;

public class SelectControls : MonoBehaviour
{
    public static Color32 OriginalColor = new Color32(176, 176, 176, 255);
    public static Color32 SelectColor = new Color32(64, 185, 174, 255);
    public static SelectControls _last;
    protected UISprite _titleBg;

    protected virtual void Awake()
    {
        _titleBg = transform.Find("TitleBg").GetComponent<UISprite>();
    }

    void OnSelect()
    {
        _Select();
    }

    public void Select()
    {
        _Select();
    }

    void _Select()
    {
        // Selecting the current row again changes nothing.
        if (this == _last)
        {
            return;
        }
        if (_last != null)
        {
            _last._Rest();
        }

        _titleBg.color = SelectColor;
        _last = this;
    }

    public void Rest()
    {
        _Rest();
    }
    void _Rest()
    {
        _titleBg.color = OriginalColor;
    }

}
