using UnityEngine;
using DG.Tweening;

/// <summary>
/// Floating gold icon taken from the pool; Init must be called on each reuse to reset color and
/// motion.
/// </summary>
public class GoldAddFx : MonoBehaviour
{
    public GoldAddFx()
    {
    }

    public void Init(Vector3 position)
    {
        transform.position = position + Vector3.up * 5f;
        // Stops a fade still running from the previous use and resets the alpha it faded to zero.
        GetComponent<SpriteRenderer>().DOKill();
        GetComponent<SpriteRenderer>().color = Color.white;
        transform.DOMoveY(position.y + 10f, 0.5f).SetEase(Ease.OutSine).OnComplete(SelfDestroy);
        // Fade starts at 0.45 s and lasts 0.1 s, ending just after the 0.5 s rise that returns the
        // object to the pool.
        GetComponent<SpriteRenderer>().DOFade(0, 0.1f).SetDelay(0.45f);
    }

    void SelfDestroy()
    {
        ObjectPoolManager.destroyPooled(gameObject);
    }
}
