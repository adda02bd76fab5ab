/*
 * Gives touch input that also works in the editor, where the left mouse button stands in for one
 * finger; on devices both members pass straight through to Input. In the editor TouchCount and
 * GetTouch(0) agree each frame, mapping press, hold and release to Began, Moved and Ended.
 */
using UnityEngine;

public static class TouchUtility
{
    public static int TouchCount
    {
        get
        {
            if (Application.isEditor)
            {
                // GetMouseButtonDown and GetMouseButtonUp are included so the press and release
                // frames also count as a touch.
                if (Input.GetMouseButton(0) || Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
                {
                    return 1;
                }
                return 0;
            }
            else
            {
                return Input.touchCount;
            }
        }
    }

    public static Touch GetTouch(int index)
    {
        if (!Application.isEditor)
        {
            return Input.GetTouch(index);
        }
        Touch touch = new Touch();
        if (index == 0)
        {
            // Down is tested before held, since both are true on the press frame.
            if (Input.GetMouseButtonDown(0))
            {
                touch.position = Input.mousePosition;
                touch.phase = TouchPhase.Began;
                touch.fingerId = 0;
            }
            else if (Input.GetMouseButton(0))
            {
                touch.position = Input.mousePosition;
                touch.phase = TouchPhase.Moved;
                touch.fingerId = 0;
            }
            else if (Input.GetMouseButtonUp(0))
            {
                touch.position = Input.mousePosition;
                touch.phase = TouchPhase.Ended;
                touch.fingerId = 0;
            }
        }
        // Other indexes, or no mouse activity, return a default Touch.
        return touch;
    }
}
