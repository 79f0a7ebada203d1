/*
 * Singleton message panel: Open replaces the text and shows it by setting the panel alpha to 1,
 * and the close button sets it back to 0.
 */
using UnityEngine;

public class ErrowPanel : MonoBehaviour
{
    public static ErrowPanel _instance;
    public UILabel _text;
    public UIPanel _panel;
    public GameObject _close;
    void Awake()
    {
        _instance = this;
        UIEventListener.Get(_close).onClick += g => { _panel.alpha = 0; };
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public void Open(string e)
    {
        _text.text = e;
        _panel.alpha = 1;
    }
}
