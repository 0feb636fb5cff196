/*
 * Orbits this camera horizontally around a target transform while the left mouse button is
 * dragged. Reset sets the target and restores the pose saved in Awake, and Update does nothing
 * until Reset has been called. Update uses the button's down and up events to track whether a drag
 * is running, ignoring presses that start over UI, and turns the mouse's horizontal movement into
 * a rotation about world up through the target.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Camera))]
public class FbCamera : MonoBehaviour
{
    Transform _center_target = null;
    Camera _camera;
    public float _mouse_drag_speed = 3.0f;

    public enum State
    {
        Begin,
        Moved,
        End
    }

    State _state = State.End;

    Vector2 move_pos_diff;

    Vector3 _origin_pos;
    Quaternion _origin_rot;

    void Awake()
    {
        _camera = GetComponent<Camera>();
        _origin_pos = transform.position;
        _origin_rot = transform.rotation;
    }

    void Update()
    {
        if (_center_target == null)
            return;//return就是不會向下執行。跳出Update

        // Cleared every frame, so the camera stops turning as soon as no drag is active.
        move_pos_diff = Vector3.zero;

        if(Input.GetMouseButtonDown(0))
        { 
            // A press that lands on a UI element such as a button does not start a drag, and a
            // drag already running is left as it is.
            if (!IsPointerOverUIObject() && _state == State.End)
            {
                    _state = State.Moved;
            }
        }

        if(Input.GetMouseButtonUp(0))
        {
            _state = State.End;
        }

        if (_state == State.Moved)
                move_pos_diff = new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));

        // Example: a Mouse X of 0.5 with speed 3 turns 1.5 degrees around the target, keeping the
        // camera's distance.
        transform.RotateAround(_center_target.position, Vector3.up, move_pos_diff.x* _mouse_drag_speed);
    }

    /// <summary>
    /// 重新定位回基底座標
    /// </summary>
    public void Reset(Transform target)
    {
        _center_target = target;//指定新的目標
        transform.position = _origin_pos;
        transform.rotation = _origin_rot;
    }

    /// <summary>
    /// 確認 畫面上是否有Button等Ui物件被選中
    /// </summary>
    /// <returns></returns>
    bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);

        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        List<RaycastResult> results = new List<RaycastResult>();

        // Any UI raycast hit under the cursor counts, whatever the object.
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
    }
}
