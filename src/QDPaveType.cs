using UnityEngine;

/// <summary>
/// Paving type entry; only the last selected one is shown in the select colour.
/// </summary>
public class QDPaveType: MonoBehaviour {

    [SerializeField]
    private UILabel _typeName;
    /// <summary>
    /// Static so the selection is shared across all entries; reset when the selected entry is
    /// destroyed, to avoid recolouring a destroyed label.
    /// </summary>
    public static QDPaveType _LastQDPaveType = null;
    private float _typeListPosY;

    public float TypeListPosY
    {
        get { return _typeListPosY; }
        set { _typeListPosY = value; }
    }

    private void OnDestroy()
    {
        if (_LastQDPaveType == this)
            _LastQDPaveType = null;
    }

    public void SetSelect()
    {
        // Reselecting the same entry does nothing.
        if (_LastQDPaveType == this)
            return;

        _typeName.color = Manager.SelectColor;
        if (_LastQDPaveType != null)
            _LastQDPaveType._typeName.color = Manager.Color51;
        _LastQDPaveType = this;
    }
}
