/*
 * OpenSetting activates the parent before the switch panel, since a child only shows while its
 * parent is active.
 */
using UnityEngine;

//设置：区域开关与亮度，在区域开关面板里；它关上时手机上隐藏父物体，iPad 上隐藏它自己
public class SettingPanel : MonoBehaviour
{
    public static SettingPanel _Instance;

    [SerializeField]
    private GameObject _areaSwitch;

    void Awake()
    {
        _Instance = this;
    }

    void OnDestroy()
    {
        _Instance = null;
    }

    public void OpenSetting()
    {
        _areaSwitch.transform.parent.gameObject.SetActive(true);
        _areaSwitch.SetActive(true);
    }
}
