/*
 * Singleton dialog that loads an image file from a typed folder, a name and a chosen extension.
 * OnOpen shows the dialog and stores a callback. The confirm button starts a coroutine that reads
 * the file through WWW and hands the texture to that callback. Cancel hides the panel. Problems
 * are reported through ErrowPanel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EditorSetImage : MonoBehaviour
{
    public static EditorSetImage _instance;
    public UIInput _path;
    public UIInput _imageName;
    public UIPopupList _suffix;
    public UILabel _current;
    public GameObject _sure;
    public GameObject _cancel;
    public UIPanel _panel;
    /// <summary>
    /// Static; passing null to OnOpen leaves the previous callback in place.
    /// </summary>
    public static System.Action<Texture2D> _callBack;

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        EventDelegate.Add(_suffix.onChange, () =>
        {
            // The extension used in the path is read from this label, not directly from the popup.
            _current.text = _suffix.value;
        });
        UIEventListener.Get(_sure).onClick += g =>
        {
            OnConfirm();
        };
        UIEventListener.Get(_cancel).onClick += g =>
        {
            OnCancel();
        };
    }

    public void OnOpen(System.Action<Texture2D> call)
    {
        // The panel becomes visible even when call is null.
        _panel.alpha = 1;
        if (call != null)
        {
            _callBack = call;
        }
        else
        {
            ErrowPanel._instance.Open("要设置的图片组件为空");
        }
    }

    public void OnConfirm()
    {
        StartCoroutine(_OpenImage(tex =>
        {
            if (tex != null)
            {
                _callBack(tex);
            }
            else
            {
                ErrowPanel._instance.Open(tex == null ? "获取不到图片" : "图片组件为空");
            }
        }));
    }

    public void OnCancel()
    {
        _panel.alpha = 0;
    }


    public IEnumerator<Texture2D> _OpenImage(System.Action<Texture2D> tex)
    {
        if (string.IsNullOrEmpty(_path.value) || string.IsNullOrEmpty(_imageName.value) || string.IsNullOrEmpty(_current.text))
        {
            ErrowPanel._instance.Open(string.IsNullOrEmpty(_path.value) ? "图片路径为空" : "图片名字为空");
            yield break;
        }

        string path = "file:///" + _path.value + "/" + _imageName.value + _current.text;
        Debug.Log("Path : " + path);
        using (WWW www = new WWW(path))
        {
            // Waits one frame per check until the load finishes.
            while (!www.isDone)
            {
                yield return null;
            }
            if (string.IsNullOrEmpty(www.error))
            {
                // The texture is read inside the using block, before the WWW object is disposed.
                tex(www.texture);
            }
            else
            {
                ErrowPanel._instance.Open("图片加载错误： " + www.error);
            }
        }
    }
}
