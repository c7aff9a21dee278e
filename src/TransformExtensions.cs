/*
 * Reparent a transform and then overwrite its local placement. The defaults are zero position,
 * unit scale and no rotation, so the child's old world pose never carries over.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void SetParentEx(this Transform tr, Transform parent)
    {
        tr.SetParentEx(parent, Vector3.zero);
    }

    public static void SetParentEx(this Transform tr, Transform parent, Vector3 localPos)
    {
        tr.SetParentEx(parent, localPos, Vector3.one, Quaternion.identity);
    }

    public static void SetParentEx(this Transform tr, Transform parent, Vector3 localPos, Vector3 localScale, Quaternion quaternion)
    {
        // Reparenting first keeps the world pose, which the local assignments below then replace.
        tr.SetParent(parent);
        Transform _tr = tr.transform;
        _tr.localPosition = localPos;
        _tr.localScale = localScale;
        _tr.localRotation = quaternion;
    }

    public static void SetParentRectEx(this Transform tr, Transform parent)
    {
        tr.SetParentRectEx(parent, Vector2.zero);
    }

    public static void SetParentRectEx(this Transform tr, Transform parent, Vector2 localPos)
    {
        tr.SetParentRectEx(parent, localPos, Vector3.one);
    }

    public static void SetParentRectEx(this Transform tr, Transform parent, Vector2 localPos, Vector3 localScale)
    {
        // Needs a RectTransform on tr. The Vector2 sets localPosition with z at 0, then
        // anchoredPosition repeats it so the final spot is measured from the anchors. Rotation is
        // always reset.
        tr.SetParent(parent);
        RectTransform _rectTr = tr.GetComponent<RectTransform>();
        _rectTr.localPosition = localPos;
        _rectTr.anchoredPosition = localPos;
        _rectTr.localScale = localScale;
        _rectTr.localRotation = Quaternion.identity;
    }
}
