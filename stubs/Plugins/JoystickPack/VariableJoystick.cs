// Stand-in of the Joystick Pack's VariableJoystick (with the project's ActionOnValueChanged event).
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: the input is the pointer's offset from the centre over the radius (half the width),
/// at most 1 long.
/// </summary>
public class VariableJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    private Vector2 input = Vector2.zero;

    public Vector2 Direction => input;

    public event Action<Vector2> ActionOnValueChanged;

    public void OnPointerDown(PointerEventData eventData)
    {
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        RectTransform rt = (RectTransform)transform;
        Rect rect = rt.rect;
        Vector3 scale = rt.lossyScale;
        Vector2 center = (Vector2)rt.position + new Vector2(rect.center.x * scale.x, rect.center.y * scale.y);
        input = (eventData.position - center) / (rect.width / 2 * scale.x);
        if (input.magnitude > 1)
        {
            input = input.normalized;
        }
        ActionOnValueChanged?.Invoke(input);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        input = Vector2.zero;
        ActionOnValueChanged?.Invoke(input);
    }
}
