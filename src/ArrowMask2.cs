using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base tutorial's dim overlay. holeRect marks the spot left open over the target, arrowRect
/// points at it, and a tap on the dim reaches the tutorial only while the canvas raycaster, this
/// graphic's raycastTarget and mask clicks are all on.
/// </summary>
public class ArrowMask2 : Image
{
    public OutGameTutorialUI tutorialUI;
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
    public void ShowArrow(Transform target, bool ifPointUp)
    {
        SetMaskTrans(target);
        arrowRect.gameObject.SetActive(true);
        arrowRect.position = holeRect.position;
        arrowRect.anchoredPosition += (ifPointUp ? Vector2.down : Vector2.up) * 100f;
        arrowRect.localScale = new Vector3(1f, ifPointUp ? -1f : 1f, 1f);
    }

    /// <summary>
    /// null covers the whole screen.
    /// </summary>
    public void SetMaskRect(RectTransform rect)
    {
        SetMaskTrans(rect);
    }

    /// <summary>
    /// A UI target is matched by position, a world object through the main camera.
    /// </summary>
    public void SetMaskTrans(Transform trans)
    {
        holeRect.gameObject.SetActive(trans != null);
        if (trans == null)
        {
            return;
        }
        if (trans is RectTransform)
        {
            holeRect.position = trans.position;
            holeRect.sizeDelta = ((RectTransform)trans).sizeDelta;
        }
        else
        {
            holeRect.anchoredPosition = OutGameUIManager.Instance.WorldToAnchorPos(trans.position);
        }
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
        if (graphicRaycaster.enabled && raycastTarget && m_MaskClick)
        {
            tutorialUI.OnTapMask();
        }
    }
}
