// Stand-in of Coffee.UIExtensions (Unmask): a hole fitted onto a target rect and the raycast filter that lets taps through it.
using System;
using UnityEngine;

namespace Coffee.UIExtensions
{
    public class Unmask : MonoBehaviour
    {
        // Moves and resizes this rect onto the target's, as Unmask.FitTo does.
        public RectTransform fitTarget
        {
            set
            {
                var rt = (RectTransform)transform;
                rt.pivot = value.pivot;
                rt.position = value.position;
                rt.rotation = value.rotation;
                Vector3 s1 = value.lossyScale, s2 = rt.parent.lossyScale;
                rt.localScale = new Vector3(s1.x / s2.x, s1.y / s2.y, s1.z / s2.z);
                rt.sizeDelta = value.rect.size;
                rt.anchorMax = rt.anchorMin = new Vector2(0.5f, 0.5f);
            }
        }
    }

    public class UnmaskRaycastFilter : MonoBehaviour, ICanvasRaycastFilter
    {
        public Unmask targetUnmask;

        public event Action<bool> ActionOnRaycast;

        // Valid (the overlay takes the tap) outside the hole; inside it the tap reaches what lies below.
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            bool valid = !isActiveAndEnabled || targetUnmask == null || !targetUnmask.isActiveAndEnabled
                || !((RectTransform)targetUnmask.transform).WorldRect.Contains(sp);
            ActionOnRaycast?.Invoke(valid);
            return valid;
        }
    }
}
