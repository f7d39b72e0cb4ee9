/*
 * Extension method that returns a Transform's RectTransform component, or null when the Transform
 * has none.
 */
using UnityEngine;

public static class TransformExtension
{
    public static RectTransform rectTransform(this Transform transform)
    {
        return transform.GetComponent<RectTransform>();
    }
}
