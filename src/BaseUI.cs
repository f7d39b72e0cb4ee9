using UnityEngine;

/// <summary>
/// A panel of the base screen: OutGameUIManager shows it through OnBringIn and hides it through
/// OnDismiss.
/// </summary>
public class BaseUI : MonoBehaviour
{
    protected Transform m_transform;

    protected virtual void Awake()
    {
        m_transform = transform;
    }

    public virtual void OnBringIn()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnDismiss()
    {
        gameObject.SetActive(false);
    }
}
