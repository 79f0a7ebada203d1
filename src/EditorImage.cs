using UnityEngine;

/// <summary>
/// Clicking opens the EditorSetImage dialog with a callback. The callback puts the loaded texture
/// on the target at native size and fits this object's preview into a square. Without a target, the
/// click only logs. The context menus either take the parent's UITexture as the target or clear it.
/// </summary>
public class EditorImage : SelectControls
{
    public UITexture _image;
    public string _title;

    void OnClick()
    {
        if (_image == null)
        {
            Debug.Log("空咯");
            return;
        }
        EditorSetImage._instance.OnOpen(tex =>
        {
            _image.mainTexture = tex;
            _image.MakePixelPerfect();

            UITexture texture = transform.GetComponent<UITexture>();
            texture.mainTexture = tex;
            int width = texture.width;
            int height = texture.height;
            // The side of the square is the larger of the preview's current dimensions; for
            // example, 100×80 gives 100.
            int max = width > height ? width : height;
            texture.keepAspectRatio = UIWidget.AspectRatioSource.Free;
            // Free lets MakePixelPerfect set both sides; the width is then pinned to the square
            // and the height follows. For example, a 200×400 image becomes 200×400, then width 100
            // gives height 200, which is over 100, so the height is set to 100 and the width
            // follows to 50.
            texture.MakePixelPerfect();
            texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            texture.width = max;
            if (texture.height > max)
            {
                texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                texture.height = max;
            }
        });
    }

    [ContextMenu("设置组件")]
    void AddCompoment()
    {
        UITexture texture = transform.parent.GetComponent<UITexture>();
        _image = texture;
    }

    [ContextMenu("置空")]
    void SetNull()
    {
        _image = null;
        transform.GetComponent<UITexture>().mainTexture = null;
        _title = string.Empty;
        transform.Find("Title").GetComponent<UILabel>().text = string.Empty;
    }
}
