using UnityEngine;

/// <summary>
/// The drawing area: an object with a collider that turns the mouse messages it gets into touch
/// events at the touched world point.
/// </summary>
public class TouchPad : MonoBehaviour
{
    public enum TOUCH_EVENT
    {
        TouchDown,
        TouchMove,
        TouchUp
    }

    public delegate void TouchPadDelegate(TOUCH_EVENT touchEvent, Vector3 touchPosition);

    private TouchPadDelegate _touchPadDelegate;

    public void SetTouchPadDelegate(TouchPadDelegate touchPadDelegate)
    {
        _touchPadDelegate = touchPadDelegate;
    }

    private void SendTouch(TOUCH_EVENT touchEvent)
    {
        if (_touchPadDelegate != null)
        {
            _touchPadDelegate(touchEvent, Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }

    void OnMouseDown()
    {
        SendTouch(TOUCH_EVENT.TouchDown);
    }

    void OnMouseDrag()
    {
        SendTouch(TOUCH_EVENT.TouchMove);
    }

    void OnMouseUp()
    {
        SendTouch(TOUCH_EVENT.TouchUp);
    }
}
