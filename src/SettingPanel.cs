using UnityEngine;

//设置面板（亮度），点背景关闭
public class SettingPanel : MonoBehaviour
{
    public static SettingPanel _Instance;

    [SerializeField]
    private GameObject _panel;

    [SerializeField]
    private GameObject _close;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    void Start()
    {
        UIEventListener.Get(_close).onClick += (g) =>
        {
            _panel.SetActive(false);
        };
    }

    public void OpenSetting()
    {
        _panel.SetActive(true);
    }
}
