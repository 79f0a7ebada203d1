/*
 * Singleton color panel. Show and Hide switch visibility through the panel's alpha, and the close
 * button hides it. GetColor seeds both the picker and the ChangeValue fields. Callers assign the
 * static colorPickerDel to choose which object receives picked colors, and the last assignment
 * wins.
 */
using UnityEngine;

public class EditorColorPanel : MonoBehaviour
{
    public static EditorColorPanel _instance;
    [SerializeField] UIColorPicker _colorPicker;
    public static System.Action<Color> colorPickerDel;
    [SerializeField] UIPanel _panel;
    [SerializeField] GameObject _close;
    void Awake()
    {
        _instance = this;
        UIEventListener.Get(_close).onClick += g =>
        {
            Hide();
        };
    }

    void OnDestroy()
    {
        _instance = null;
    }

 
    public void Show()
    {
        _panel.alpha = 1;
        transform.localPosition = Vector3.zero;
    }


    public void Hide()
    {
        _panel.alpha = 0;
    }

    public void GetColor(Color32 color)
    {
        // Converts bytes to 0–1, for example 128 / 255f ≈ 0.502.
        var c = new Color(color.r / 255f, color.g / 255f, color.b / 255f, color.a / 255f);
        _colorPicker.Select(c);
        ChangeValue._instance.SetRGBA(c);
    }
}
