using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The battle tutorial's dim overlay. holeRect marks the spot left open over the target, arrowRect
/// points at it. This graphic's raycastTarget blocks taps outside the hole; a tap on the dim
/// reaches the tutorial only while the canvas raycaster and mask clicks are both on.
/// </summary>
public class ArrowMask : Image
{
    public InGameTutorialUI tutorialUI;
    public GraphicRaycaster graphicRaycaster;
    public RectTransform holeRect;
    public RectTransform arrowRect;

    private bool m_MaskClick;

    public void HideArrow()
    {
        arrowRect.gameObject.SetActive(false);
    }

    /// <summary>
    /// ifPointUp places the arrow below a target near the top of the screen, pointing up;
    /// otherwise it sits above the target, pointing down.
    /// </summary>
    public void ShowArrow(RectTransform target, bool ifPointUp)
    {
        arrowRect.gameObject.SetActive(true);
        arrowRect.position = target.position;
        arrowRect.anchoredPosition += (ifPointUp ? Vector2.down : Vector2.up) * 100f;
        arrowRect.localScale = new Vector3(1f, ifPointUp ? -1f : 1f, 1f);
    }

    public void SetMask(RectTransform rect)
    {
        holeRect.position = rect.position;
        holeRect.sizeDelta = rect.sizeDelta;
    }

    public void EnableRaycastBlock(bool enable)
    {
        raycastTarget = enable;
    }

    public void EnableGraphicRaycaster(bool enable)
    {
        graphicRaycaster.enabled = enable;
    }

    public void EnableMaskClick(bool enable)
    {
        m_MaskClick = enable;
    }

    public void OnTapMask()
    {
        if (graphicRaycaster.enabled && m_MaskClick)
        {
            tutorialUI.OnTapMask();
        }
    }
}
