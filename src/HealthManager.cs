using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One HealthBarUI per body on the field, made from healthBarPref under barsTrans (a full-canvas
/// rect) when the body is added and returned to the pool when it is removed.
/// </summary>
public class HealthManager : MonoBehaviour
{
    public static HealthManager Instance;

    public GameObject healthBarPref;
    public Transform barsTrans;

    private Dictionary<BaseBody, HealthBarUI> m_Bars = new Dictionary<BaseBody, HealthBarUI>();

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        BaseBody.OnTroopAdded += BaseBody_OnTroopAdded;
        BaseBody.OnTroopRemoved += BaseBody_OnTroopRemoved;
    }

    void OnDisable()
    {
        BaseBody.OnTroopAdded -= BaseBody_OnTroopAdded;
        BaseBody.OnTroopRemoved -= BaseBody_OnTroopRemoved;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Turrets call this again when they land, so a body keeps its first bar.
    /// </summary>
    public void BaseBody_OnTroopAdded(BaseBody body)
    {
        if (m_Bars.ContainsKey(body))
        {
            return;
        }
        GameObject barObj = ObjectPoolManager.createPooled(healthBarPref);
        barObj.transform.SetParent(barsTrans);
        barObj.transform.localScale = Vector3.one;
        HealthBarUI bar = barObj.GetComponent<HealthBarUI>();
        bar.Init(body);
        m_Bars.Add(body, bar);
    }

    void BaseBody_OnTroopRemoved(BaseBody body)
    {
        HealthBarUI bar;
        if (m_Bars.TryGetValue(body, out bar))
        {
            bar.InnerDestroy();
            m_Bars.Remove(body);
        }
    }

    /// <summary>
    /// A body can be hidden or shown before it has landed and got its bar.
    /// </summary>
    public static void HideHealth(BaseBody body, bool ifShouldHide)
    {
        HealthBarUI bar;
        if (Instance.m_Bars.TryGetValue(body, out bar))
        {
            bar.Hide(ifShouldHide);
        }
    }

    public static bool IsHidden(BaseBody body)
    {
        HealthBarUI bar;
        if (Instance.m_Bars.TryGetValue(body, out bar))
        {
            return !bar.gameObject.activeSelf;
        }
        return true;
    }

    public static void UpdateHealth(BaseBody body)
    {
        HealthBarUI bar;
        if (Instance.m_Bars.TryGetValue(body, out bar))
        {
            bar.UpdateHealth();
        }
    }
}
