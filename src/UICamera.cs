/*
 * Pans this object's transform with EasyTouch swipes, within limits, and emits a particle burst
 * where a touch starts. A swipe moves a target position, and Update eases the transform toward it;
 * Move sets the target directly. Handlers attach in OnEnable and detach in OnDisable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HedgehogTeam.EasyTouch;

public class UICamera : MonoBehaviour
{
    public static UICamera Instance;

    public static bool CanMove = true;

    public Transform particleTrans;
    private Transform m_Transform;
    private float targetX;
    private float targetY;
    private ParticleSystem m_particleSystem;

    public bool CanDrag = true;

    [SerializeField]
    private float m_WidthLimit = 2f;
    [SerializeField]
    private float m_HeightLimit = 2f;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        m_Transform = transform;
        m_particleSystem = particleTrans.GetComponent<ParticleSystem>();

        // At Start, the horizontal limit is recomputed from the main camera's right viewport edge
        // and replaces the serialized value; the vertical limit keeps its serialized value.
        m_WidthLimit = 5.4f - Camera.main.ViewportToWorldPoint(Vector3.right).x * 0.25f;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    void OnEnable()
    {
        EasyTouch.On_Swipe += HandleOn_Swipe;
        EasyTouch.On_TouchStart += EasyTouch_On_TouchStart;
    }

    void EasyTouch_On_TouchStart(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            return;
        }

        // The burst is placed at depth 12 along the touch.
        particleTrans.position = gesture.GetTouchToWorldPoint(12);
        m_particleSystem.Emit(20);
    }

    void OnDisable()
    {
        EasyTouch.On_Swipe -= HandleOn_Swipe;
        EasyTouch.On_TouchStart -= EasyTouch_On_TouchStart;
    }

    void Update()
    {
        if (CanMove)
        {
            if (targetX != m_Transform.position.x)
            {
                Vector3 pos = m_Transform.position;
                // Halving the gap each frame eases toward the target at a rate tied to frame rate;
                // e.g. from 0 toward 4 it goes 2, 3, 3.5.
                pos.x = Mathf.Lerp(pos.x, targetX, 0.5f);
                m_Transform.position = pos;
            }

            if (targetY != m_Transform.position.y)
            {
                Vector3 pos = m_Transform.position;
                pos.y = Mathf.Lerp(pos.y, targetY, 0.5f);
                m_Transform.position = pos;
            }
        }
    }

    public void Move(float x, float y)
    {
        targetX = x;
        targetY = y;
    }

    /// <summary>
    /// Disables dragging for the given seconds; this only takes effect when started as a coroutine.
    /// </summary>
    IEnumerator BlockDrag(float time)
    {
        CanDrag = false;
        yield return new WaitForSeconds(time);
        CanDrag = true;
    }

    void HandleOn_Swipe(Gesture gesture)
    {
        if (gesture.isOverGui)
        {
            return;
        }

        if (!CanDrag)
        {
            return;
        }

        // Subtracting the finger delta moves the target against the swipe at 0.01 per pixel; e.g.
        // a 100-pixel drag right moves it 1 unit left, and it is then clamped to ±m_WidthLimit.
        targetX -= gesture.deltaPosition.x * 0.01f;
        if (targetX > m_WidthLimit)
        {
            targetX = m_WidthLimit;
        }
        else if (targetX < -m_WidthLimit)
        {
            targetX = -m_WidthLimit;
        }

        targetY -= gesture.deltaPosition.y * 0.01f;
        if (targetY > m_HeightLimit)
        {
            targetY = m_HeightLimit;
        }
        else if (targetY < -m_HeightLimit)
        {
            targetY = -m_HeightLimit;
        }
    }

}
