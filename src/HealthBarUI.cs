/*
 * Scrollbar-based health bar that follows a BaseBody on screen. Init binds the bar to a body,
 * subscribes to the body's hit event to refresh the fill, and starts the bar hidden. InnerDestroy
 * unsubscribes and returns the object to the pool. Each frame, Update projects the target's world
 * position onto the canvas and adds a per-body offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBarUI : MonoBehaviour
{
    /// <summary>
    /// The fill is the scrollbar's handle size, a fraction from 0 to 1.
    /// </summary>
    public float Value
    {
        get
        {
            return this.m_ScrollBar.size;
        }
        set
        {
            this.m_ScrollBar.size = value;
        }
    }

    public Transform target;
    public Image barImage;

    private RectTransform m_Rect;
    private Scrollbar m_ScrollBar;
    private BaseBody m_TargetBody;

    private Vector3 m_Offset;

    private void Awake()
    {
        this.m_Rect = base.transform.GetComponent<RectTransform>();
        this.m_ScrollBar = base.GetComponent<Scrollbar>();
    }

    public void Init(BaseBody targetBody)
    {
        this.m_TargetBody = targetBody;
        barImage.color = Color.green;
        target = m_TargetBody.transform;
        this.m_TargetBody.OnBodyHit += this.OnBasebodyHit;
        this.Value = 1f;

        m_Offset = m_TargetBody.__healthOffset;
        m_Offset.x *= m_TargetBody.__direction;
        
        Hide(true);
    }

    public void InnerDestroy()
    {
        if (m_TargetBody != null)
        {
            // Unsubscribing before pooling keeps a reused bar from still reacting to the old
            // body's hits.
            this.m_TargetBody.OnBodyHit -= this.OnBasebodyHit;
        }

        target = null;
        this.m_TargetBody = null;
        ObjectPoolManager.destroyPooled(gameObject);
    }

    public void SetColor(Color color)
    {
        barImage.color = color;
    }

    public void Hide(bool ifShouldHide)
    {
        base.gameObject.SetActive(!ifShouldHide);
    }

    public bool IsShown()
    {
        return base.gameObject.activeSelf;
    }

    public void UpdateHealth()
    {
        if (m_TargetBody != null)
        {
            this.Value = this.m_TargetBody.HealthPercent;
        }
    }

    private void Update()
    {
        if (target != null)
        {
            m_Rect.anchoredPosition3D = WorldToCanvasPosition(InGameUIManager.Instance.CanvasRect, Camera.main, target.position) + m_Offset;
        }
    }

    private void OnBasebodyHit(BaseBody body)
    {
        this.Value = body.HealthPercent;
    }

    /// <summary>
    /// Viewport coordinates from 0 to 1 are scaled to the canvas size and shifted by the pivot;
    /// e.g. viewport x 0.5 on an 800-wide canvas with pivot 0.5 gives x 0.
    /// </summary>
    public static Vector3 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
        Vector3 canvasPos = camera.WorldToViewportPoint(position);
        canvasPos.x *= canvas.sizeDelta.x;
        canvasPos.y *= canvas.sizeDelta.y;
        canvasPos.x -= canvas.sizeDelta.x * canvas.pivot.x;
        canvasPos.y -= canvas.sizeDelta.y * canvas.pivot.y;
        canvasPos.z = 0;

        return canvasPos;
    }
}
