using UnityEngine;

public class SetCanvasBounds : MonoBehaviour
{
    RectTransform canvas;
    Rect lastSafeArea = new Rect(0, 0, 0, 0);
    RectTransform panel;

    Rect GetSafeArea()
    {
        float nativeWidth = 0;
        float nativeHeight = 0;
        float nativeX = 0;
        float nativeY = 0;

        nativeX = 0;
        nativeY = 0;
        nativeWidth = Screen.width;
        nativeHeight = Screen.height;

        return new Rect(nativeX, nativeY, nativeWidth, nativeHeight);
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
