/*
 * Moves this transform by each drag delta and clamps its local position to the serialized
 * left/right and bottom/top limits, setting z to 0.
 */
using UnityEngine;

public class DragAdjustGroup : MonoBehaviour {

    /// <summary>
    /// The clamp assumes left is not above right and bottom not above top.
    /// </summary>
    [SerializeField]
    private float _rangeLeft;
    [SerializeField]
    private float _rangeRight;
    [SerializeField]
    private float _rangeTop;
    [SerializeField]
    private float _rangeBotton;

    private Transform _trans;

	// Use this for initialization
	void Start () 
    {
        _trans = transform;
	}

    void OnDrag(Vector2 v2)
    {
        Vector3 move = new Vector3(v2.x, v2.y, 0);
        _trans.localPosition += move;
        // v3 holds the moved, unclamped position; the x clamp keeps its y so the y check that
        // follows can still clamp it.
        Vector3 v3 = _trans.localPosition;
        // The y clamp keeps the x already clamped, so a drag past a corner stops at the corner.
        if (_trans.localPosition.x > _rangeRight)
        {
            _trans.localPosition = new Vector3(_rangeRight, v3.y, 0);
        }
        else if(_trans.localPosition.x < _rangeLeft)
        {
            _trans.localPosition = new Vector3(_rangeLeft, v3.y, 0);
        }
        if (_trans.localPosition.y > _rangeTop)
        {
            _trans.localPosition = new Vector3(_trans.localPosition.x, _rangeTop, 0);
        }
        else if(_trans.localPosition.y < _rangeBotton)
        {
            _trans.localPosition = new Vector3(_trans.localPosition.x, _rangeBotton, 0);
        }
    }
}
