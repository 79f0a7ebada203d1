/*
 * A toggle button: each click flips _Value and plays the switch tween toward it. The Value setter
 * plays the tween to match, and setting it true also enables the button. The Enabled setter turns
 * the BoxCollider on or off, forces the value off when disabling, and recolours the label.
 * EnableColor changes the enabled label colour and applies it at once only while enabled.
 */
using UnityEngine;

public class SwitchButton : MonoBehaviour {

    private bool _Value = false;
    [SerializeField]
    private UILabel _BtnName = null;
    [SerializeField]
    private UISprite _BtnIcon = null;
    [SerializeField]
    private UIPlayTween _TweenSwitch = null;
    /// <summary>
    /// true means the switch can be pressed.
    /// </summary>
    private bool _Enabled = true;
    /// <summary>
    /// Label colour while disabled; _AColor is used while enabled.
    /// </summary>
    private UnityEngine.Color32 _DColor = Manager.Color153;
    private UnityEngine.Color32 _AColor = Manager.Color51;

    void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnValue;
    }

    /// <summary>
    /// Disabled buttons receive no clicks only because Enabled turns off the BoxCollider.
    /// </summary>
    void OnValue(GameObject g)
    {
        _Value = !_Value;
        _TweenSwitch.Play(_Value);
    }

    public bool Value
    {
        get { return _Value; }
        set 
        {
            if (value)
            {
                this.Enabled = true;
                _Value = true;
                _TweenSwitch.Play(true);
            }
            else
            {
                _Value = false;
                _TweenSwitch.Play(false);
            }
        }
    }

    public bool Enabled 
    {
        set 
        {
            _Enabled = value;
            if (_Enabled) 
            {
                // Needs a BoxCollider on the same object.
                gameObject.GetComponent<BoxCollider>().enabled = true;
                if (_BtnName == null) return;
                _BtnName.color = _AColor;
            } 
            else 
            {
                // Disabling plays the tween to off and clears the value, so a disabled switch
                // always reads false.
                _TweenSwitch.Play(false);
                _Value = false;
                gameObject.GetComponent<BoxCollider>().enabled = false;
                if (_BtnName == null) return;
                _BtnName.color = _DColor;
            }
        }
    }

    public UnityEngine.Color32 EnableColor 
    { 
        set 
        {
            _AColor = value;
            if (!_Enabled) return;
            _BtnName.color = _AColor;
        } 
    }
}
