using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A CanvasScaler that measures the screen as the canvas camera's viewport rather than the whole
/// window. This keeps UI scale consistent while CameraAnimation shrinks that viewport.
/// </summary>
public class CanvasCameraScaler : CanvasScaler
{
    public const float kLogBase = 2f;
    protected Canvas _Canvas;

    protected override void OnEnable()
    {
        _Canvas = GetComponent<Canvas>();
        base.OnEnable();
    }

    protected override void HandleScaleWithScreenSize()
    {
        Vector2 screenSize = new Vector2(Screen.width, Screen.height);

        // Camera.rect is normalized from 0 to 1, so multiplying gives the viewport size in pixels.
        // For example, a 1920 px width at rect width 0.86 gives about 1651 px.
        if (_Canvas.renderMode == RenderMode.ScreenSpaceCamera && _Canvas.worldCamera != null)
        {
            screenSize.x *= _Canvas.worldCamera.rect.width;
            screenSize.y *= _Canvas.worldCamera.rect.height;
        }

        float scaleFactor = 0;
        switch (m_ScreenMatchMode)
        {
            case ScreenMatchMode.MatchWidthOrHeight:
                {
                    // We take the log of the relative width and height before taking the average.
                    // Then we transform it back in the original space.
                    // the reason to transform in and out of logarithmic space is to have better behavior.
                    // If one axis has twice resolution and the other has half, it should even out if widthOrHeight value is at 0.5.
                    // In normal space the average would be (0.5 + 2) / 2 = 1.25
                    // In logarithmic space the average is (-1 + 1) / 2 = 0
                    float logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, kLogBase);
                    float logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, kLogBase);
                    float logWeightedAverage = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
                    scaleFactor = Mathf.Pow(kLogBase, logWeightedAverage);
                    break;
                }
            case ScreenMatchMode.Expand:
                {
                    //We want displays larger or smaller than reference to get larger field of view, not just be scaled
                    scaleFactor = Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                    break;
                }
            case ScreenMatchMode.Shrink:
                {
                    // Taking the larger ratio makes the reference layout fill both axes, so
                    // content can extend past one edge.
                    scaleFactor = Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                    break;
                }
        }

        SetScaleFactor(scaleFactor);
        SetReferencePixelsPerUnit(m_ReferencePixelsPerUnit);
    }

}
