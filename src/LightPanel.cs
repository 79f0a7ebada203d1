/*
 * Each time the panel is enabled, it shows the global light intensity on a slider and as a 0 to
 * 100 label. It also subscribes the slider, so changes are written back to ShaderUtility.
 */
using UnityEngine;
using com.sytelor;

public class LightPanel : MonoBehaviour
{
    [SerializeField]
    private UISlider _slider;

    [SerializeField]
    private UILabel _sliderValue;

    void OnEnable()
    {
        float intensity = ShaderUtility.GlobalLightIntensity;
        Debug.Log("亮度： " + intensity);
        _slider.value = intensity;
        // The cast truncates, so an intensity of 0.756 shows as 75.
        _sliderValue.text = ((int)(intensity * 100)).ToString();

        EventDelegate.Add(_slider.onChange, _ChangeSliderValue);
    }

    void _ChangeSliderValue()
    {
        ShaderUtility.GlobalLightIntensity = _slider.value;
        _sliderValue.text = ((int)(_slider.value * 100)).ToString();
    }
}
