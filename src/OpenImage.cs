/*
 * Clicking loads a file, built from the folder, name and extension fields, into _image and logs
 * each step. Empty fields only log and stop. A load error leaves the texture unchanged.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OpenImage : MonoBehaviour
{
    public UIInput _path;
    public UIInput _imageName;
    public UITexture _image;
    public UIPopupList _suffix;
    public UILabel _current;
    void Start()
    {
        EventDelegate.Add(_suffix.onChange, () => {
            // The path's extension comes from this label.
            _current.text = _suffix.value;
        });
    }

    void OnClick()
    {
        StartCoroutine(_OpenImage(tex =>
        {
            if (tex != null)
            {
                _image.mainTexture = tex;
            }
        }));
    }

    public IEnumerator<Texture2D> _OpenImage(System.Action<Texture2D> tex)
    {
        Debug.Log("_path.value " + _path.value);
        Debug.Log("_imageName " + _imageName.value);
        Debug.Log("_suffix " + _suffix.value);
        if (string.IsNullOrEmpty(_path.value) || string.IsNullOrEmpty(_imageName.value) || string.IsNullOrEmpty(_current.text))
        {
            Debug.Log("路径有为空");
            yield break;
        }

        string path = "file:///" + _path.value + "/" + _imageName.value + _current.text;
        Debug.Log("Path : " + path);
        using (WWW www = new WWW(path))
        {
            while (!www.isDone)
            {
                Debug.Log(www.progress);
                yield return null;
            }
            Debug.LogWarning("progress " + www.progress);
            // The texture is used only when WWW reports no error; otherwise the callback is never
            // called.
            if (string.IsNullOrEmpty(www.error))
            {
                tex(www.texture);
            }
        }
    }
}
