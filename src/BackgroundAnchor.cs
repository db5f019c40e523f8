/*
 * Behaviour on a full-screen background texture: keeps it covering the screen whatever its aspect,
 * scaling the 1024 by 768 picture up evenly until both sides are covered.
 */
using UnityEngine;

public class BackgroundAnchor : MonoBehaviour
{
    private int m_screenWidth;
    private int m_screenHeight;

    void Update()
    {
        if (Screen.width == m_screenWidth && Screen.height == m_screenHeight)
        {
            return;
        }
        m_screenWidth = Screen.width;
        m_screenHeight = Screen.height;

        UIWidget widget = gameObject.GetComponent<UIWidget>();
        if (widget == null)
        {
            return;
        }
        Vector2 screenSize = SingletonObject<UIManager>.GetInst().GetScreenSize();
        float factor = Mathf.Max(screenSize.x / 1024f, screenSize.y / 768f);
        widget.width = Mathf.RoundToInt(1024f * factor);
        widget.height = Mathf.RoundToInt(768f * factor);
    }
}
