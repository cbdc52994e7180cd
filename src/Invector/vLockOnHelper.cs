/*
 * Finds a point above the target collider's bounds center, raised by the bounds diagonal times a
 * height factor, either in world space or as canvas coordinates measured from the canvas center.
 */
using UnityEngine;

namespace Invector
{
    public static class vLockOnHelper
    {
        public static Vector2 GetScreenPointOffBoundsCenter(this Transform target, Canvas canvas, Camera cam, float _heightOffset)
        {
            var b = target.GetComponent<Collider>().bounds;
            var t = b.center;
            // The diagonal of the bounds box scales the lift: a 1x2x1 box gives about 2.45, so a
            // factor of 0.5 raises the point about 1.22.
            var d = Vector3.Distance(b.min, b.max);
            t = t + new Vector3(0, d * _heightOffset, 0);

            RectTransform C_rectTransform = canvas.transform as RectTransform;
            Vector2 C_pivotOffset = cam.WorldToViewportPoint(t);
            // Viewport 0.75 on an 800-wide canvas gives 600 - 400 = 200.
            Vector2 C_pointTarget = new Vector2(C_pivotOffset.x * C_rectTransform.sizeDelta.x - C_rectTransform.sizeDelta.x * 0.5f,
                                                        C_pivotOffset.y * C_rectTransform.sizeDelta.y - C_rectTransform.sizeDelta.y * 0.5f);
            return C_pointTarget;
        }

        public static Vector3 GetPointOffBoundsCenter(this Transform target, float _heightOffset)
        {
            var b = target.GetComponent<Collider>().bounds;
            var t = b.center;
            var d = Vector3.Distance(b.min, b.max);
            t = t + new Vector3(0, d * _heightOffset, 0);
            return t;
        }
    }
}
