/*
 * Orbit camera around a target, updated in LateUpdate. Middle mouse with Alt, or a single-finger
 * drag, changes the desired yaw and pitch. Pinch, or middle mouse with Alt+Ctrl, changes the
 * desired distance. Each frame, rotation and distance are eased toward these desired values before
 * the camera is placed behind the target. After a few seconds without input, the optional
 * auto-rotation keeps advancing the yaw.
 */
using UnityEngine;
using com.sytelor;

[AddComponentMenu( "Camera-Control/3dsMax Camera Style" )]
public class MouseOrbitZoom : MonoBehaviour
{

    /// <summary>
    /// Starts true and is set false once the camera is within 0.1° of its desired rotation.
    /// </summary>
    public static bool IsRotating
    { get; private set; }

    public Transform target;
    public Vector3 targetOffset;
    public float distance = 5.0f;
    public float maxDistance = 25.0f;
    public float minDistance = 10.0f;
    public float xSpeed = 200.0f;
    public float ySpeed = 200.0f;
    public int yMinLimit = -20;
    public int yMaxLimit = 90;
    public int zoomRate = 40;
    public float panSpeed = 0.3f;
    public float zoomDampening = 5.0f;

    float _xDeg;
    float _yDeg;
    float _currentDistance;
    float _desiredDistance;

    Quaternion _currentRotation;
    Quaternion _desiredRotation;
    Quaternion _rotation;
    Vector3 _position;

    /// <summary>
    /// Realtime of the last orbit or zoom input; AutoRotate measures idle time from it.
    /// </summary>
    float _LastTime;

    float _Duration = 3;
    void Start()
    {
        IsRotating = true;
        Init();
    }

    void OnEnable()
    {
        Init();
    }

    public void Init()
    {
        if (!target)
        {//create a consistent target位置
            // Placed distance ahead along the view, so the distance recomputed below matches the
            // inspector value.
            GameObject go = new GameObject("Camera Target");
            go.transform.position = transform.position + (transform.forward * distance);
            target = go.transform;
        }
        // Taken from the actual positions, so the camera starts where it stands.
        distance = Vector3.Distance(transform.position, target.position);

        _currentDistance = distance;
        _desiredDistance = distance;
        //be sure to grab the current rotations as starting points.
        _position = transform.position;
        _rotation = transform.rotation;
        _currentRotation = transform.rotation;
        _desiredRotation = transform.rotation;

        // Seeds the orbit angles from the current pose (the yaw signed, as Euler gives it back), so
        // the first input continues from the present view.
        _xDeg = transform.eulerAngles.y;
        _yDeg = Vector3.Angle(Vector3.up, transform.up);
    }

    /*
     * Camera logic on LateUpdate to only update after all character movement logic has been handled.
     */

    void LateUpdate()
    {


        // The easing below is skipped too, so any movement in progress pauses while these flags
        // hold.
        if (TouchManager.IsOverUI || PavingManager.IsDraging || AppConfig.IsEnableTileOffset)
        {
            return;
        }

        if (AppConfig.IsAutoRotateCamera)
        {
            AutoRotate();
        }

        if (Input.GetMouseButton(2) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.LeftControl))
        {
            // Zoom scales with distance: axis 1, deltaTime 0.02, zoomRate 40 and distance 20 give
            // 0.02*40*0.125*20 = 2, so the distance becomes 18.
            _desiredDistance -= Input.GetAxis("Mouse Y") * Time.deltaTime * zoomRate * 0.125f * Mathf.Abs(_desiredDistance);
            _LastTime = Time.realtimeSinceStartup;

        }
        else if (Input.GetMouseButton(2) && Input.GetKey(KeyCode.LeftAlt) || TouchManager.IsSingleTouchMoved)
        {
            // The branch runs for (middle button and Alt) or a touch drag, since && binds tighter
            // than ||; both cases read TouchManager.SoloDragDelta.
            _xDeg += TouchManager.SoloDragDelta.x * xSpeed * 0.02f;
            _yDeg -= TouchManager.SoloDragDelta.y * ySpeed * 0.02f;

            //clamp the vertical axis for the orbit;
            _yDeg = ClampAngle(_yDeg, yMinLimit, yMaxLimit);
            // set camera rotation 
            _desiredRotation = Quaternion.Euler(_yDeg, _xDeg, 0);
            _LastTime = Time.realtimeSinceStartup;
        }
        _currentRotation = transform.rotation;

        // The factor deltaTime × zoomDampening, for example 0.02 × 5 = 0.1, covers a tenth of the
        // remaining angle per frame.
        _rotation = Quaternion.Lerp(_currentRotation, _desiredRotation, Time.deltaTime * zoomDampening);
        transform.rotation = _rotation;
        IsRotating = Quaternion.Angle(_currentRotation, _desiredRotation) < 0.1f ? false : true;
        var delta = TouchManager.PinchScale;
        // Falls back to Lean Touch, whose pinch scale is 1 when there is no pinch, so subtracting
        // 1 gives 0.
        var scale = delta != 0 ? delta : Lean.Touch.LeanTouch.PinchScale - 1;
        if (scale != 0)
        {
            _LastTime = Time.realtimeSinceStartup;
        }
        _desiredDistance -= scale * Time.deltaTime * zoomRate * Mathf.Abs(_desiredDistance);
        // Clamped after both zoom paths, so neither can leave minDistance..maxDistance.
        _desiredDistance = Mathf.Clamp(_desiredDistance, minDistance, maxDistance);
        _currentDistance = Mathf.Lerp(_currentDistance, _desiredDistance, Time.deltaTime * zoomDampening);

        // The camera sits _currentDistance back from the target along the eased forward, shifted
        // by -targetOffset.
        _position = target.position - (_rotation * Vector3.forward * _currentDistance + targetOffset);
        transform.position = _position;
    }
    /// <summary>
    /// Wraps once by 360 and then clamps; for example, -370 becomes -10, which is inside -20..90.
    /// </summary>
    static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360)
        {
            angle += 360;
        }
        if (angle > 360)
        {
            angle -= 360;
        }
        return Mathf.Clamp(angle, min, max);
    }

    void AutoRotate()
    {
        // realtimeSinceStartup ignores time scale. The step is a fixed 0.05° per frame, so
        // rotation speed follows the frame rate.
        if (Time.realtimeSinceStartup - _LastTime <= _Duration) return;
        _xDeg += 0.05f;

        _desiredRotation = Quaternion.Euler(_yDeg, _xDeg, 0);
    }


}
