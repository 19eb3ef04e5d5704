/*
 * Pads the attached panel by 44 units on the left and right when the safe area's x is above zero,
 * and clears the padding when x is zero. Update reapplies this only when the rect differs from the
 * last one applied.
 */
using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
    RectTransform canvas;
    /// <summary>
    /// Starts as an empty rect, so the first Update with a nonzero screen size applies the layout
    /// once.
    /// </summary>
    Rect lastSafeArea = new Rect(0, 0, 0, 0);
    RectTransform panel;

    Rect GetSafeArea()
    {
        return new Rect(0, 0, Screen.width, Screen.height);
    }

    void Start()
    {
        panel = GetComponent<RectTransform>();
    }

    void ApplySafeArea(Rect area)
    {
        bool isIPhoneX = area.x > 0;
        if(isIPhoneX)
        {
            panel.offsetMin = new Vector2(44, 0);
            panel.offsetMax = new Vector2(-44, 0);
        }
        else if(area.x == 0)
        {
            panel.offsetMin = new Vector2(0, 0);
            panel.offsetMax = new Vector2(0, 0);
        }

        lastSafeArea = area;
    }

    void Update()
    {
        Rect safeArea = GetSafeArea();

        if (safeArea != lastSafeArea)
        {
            ApplySafeArea(safeArea);
        }
    }
}
