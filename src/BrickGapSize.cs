/*
 * Slider for grout width: each change writes the value as a whole percent to the label and
 * forwards the raw 0–1 value to changeDel, if one is set.
 */
using System;
using UnityEngine;

//砖缝宽度滑条，显示百分数
public class BrickGapSize : MonoBehaviour
{
    public static BrickGapSize _instance;

    [SerializeField]
    private UISlider _slider;

    [SerializeField]
    private UILabel _sliderValue;

    public Action<float> changeDel;

    public float sliderValue
    {
        set { _slider.value = value; }
    }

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
        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }

    void _ChangeSliderValue()
    {
        // Truncated, not rounded: 0.456 shows as 45.
        _sliderValue.text = ((int)(_slider.value * 100)).ToString();
        if (changeDel != null)
        {
            changeDel(_slider.value);
        }
    }
}
