/*
 * Holds per-state colours for extra graphics, and a no-op colour hook that theme components
 * override. Also holds a component that stretches and rotates a RectTransform into a straight line
 * between two points.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class SelectColor
{
    public Graphic m_target;
    public Color32 m_normalColor;
    public Color32 m_highlightColor;
    public Color32 m_pressColor;
    public Color32 m_selectColor;
}
public class UIColor : MonoBehaviour
{
    public virtual void ChangeColor(Color32 color, Color32 baseColor, Color32 pressedColor, Color32 selectedColor, Color32 highlightedColor)
    {

    }
}

public class DrawLine : MonoBehaviour
{
    public float lineWidth = 1f;
    RectTransform _imageRectTransform;
    public Vector3 pointA;
    public Vector3 pointB;

    void OnEnable()
    {
        _imageRectTransform = GetComponent<RectTransform>();



        // With the pivot at the left middle, the rect grows out from pointA. For example, A (0,0)
        // and B (3,4) give length 5, height lineWidth and an angle of about 53.13 degrees.
        Vector3 differenceVector = pointB - pointA;
        _imageRectTransform.sizeDelta = new Vector2(differenceVector.magnitude, lineWidth);
        _imageRectTransform.pivot = new Vector2(0, 0.5f);
        _imageRectTransform.localPosition = pointA;
        float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        _imageRectTransform.rotation = Quaternion.Euler(0, 0, angle);

    }

    /// <summary>
    /// Relies on OnEnable having cached the RectTransform; call it after changing pointA, pointB or
    /// lineWidth.
    /// </summary>
    public void Refresh()
    {
        Vector3 differenceVector = pointB - pointA;
        _imageRectTransform.sizeDelta = new Vector2(differenceVector.magnitude, lineWidth);
        _imageRectTransform.pivot = new Vector2(0, 0.5f);
        _imageRectTransform.localPosition = pointA;
        float angle = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
        _imageRectTransform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
