/*
 * Static helpers that guess whether input comes from a mouse or a pen. IsMouse treats any touch as
 * not a mouse and resets the stored pointer position; otherwise it reports a mouse when the
 * pointer has moved past the threshold since that reference or when the left or right button is
 * held or released. IsUsingPen counts a native pen press, the Delete key or mouse activity.
 */
using OldFingerGestures;
using UnityEngine;

public class DeviceInput : InitializationBehaviour 
{
    private static int useTouchInputForWinMetro = -1;
    private static Vector3 currentMousePosition = Vector3.zero;

    private static int _isUsingNativeInput = 0;
    /// <summary>
    /// Cached three-way flag, 0 unchecked, 1 native, -1 not; resolved on the first read only, so a
    /// FingerGestures instance that appears later is not seen.
    /// </summary>
    public static bool isUsingNativeInput
    {
        get
        {
            if (_isUsingNativeInput == 0)
            {
                _isUsingNativeInput = -1;
                if (FingerGestures.Instance)
                {
                    TouchScreenGesturesWithNativeInput sg = FingerGestures.Instance as TouchScreenGesturesWithNativeInput;
                    if(sg!= null)
                        _isUsingNativeInput = sg.useNativeInput ? 1 : -1;
                }

            }
            return _isUsingNativeInput == 1;
        }
    }


    private void Start()
    {
        // Starting reference for hasMouseMovedSinceStart.
        currentMousePosition = Input.mousePosition;
    }

    private static void _ValidateUseTouchInputForWinMetro()
    {
        if (DeviceInput.useTouchInputForWinMetro == -1)
        {
            DeviceInput.useTouchInputForWinMetro = 0;
        }
    }

    public static bool IsPlatformWithTouchInput()
    {
        return true;
    }

    private static bool hasMouseMovedSinceStart()
    {
        Vector3 mouseDeltaPosition = Input.mousePosition - currentMousePosition;
        // Only a change of more than 0.9 in x or y counts as movement from the reference
        // position.
        return Mathf.Abs(mouseDeltaPosition.x) > 0.9f || Mathf.Abs(mouseDeltaPosition.y) > 0.9f;
    }

	public static bool IsMouse()
	{
        if (Input.touchCount > 0)
        {
            // A touch moves the reference, so later checks measure mouse movement from there.
            currentMousePosition = Input.mousePosition;
            return false;
        }
        if (hasMouseMovedSinceStart())
            return true;

        if (Input.GetMouseButton(0) || Input.GetMouseButton(1) || Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
			return true;

		return false;
 	}

    public static bool isUsingPenButton()
    {
        return Input.GetKey(KeyCode.RightControl);
    }

    public static bool IsUsingPen()
	{
        if (!IsPlatformWithTouchInput())
        {
            return false;
        }
        if (isUsingNativeInput && NativeInput.IsPenDown())
            return true;

        return Input.GetKey(KeyCode.Delete) || IsMouse();
	}
}
