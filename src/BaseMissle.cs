/*
 * Defines a per-hit result record and an abstract pooled projectile base that explodes once when
 * it touches terrain or a collider on the enemy layer. Awake caches the transform and sets the tag
 * and layer. OnTriggerEnter2D sends contacts to MakeRangeExplosion, which plays the effects, asks
 * the owning body to apply area damage and then hands the object back to the pool. The isExploded
 * flag keeps overlapping triggers from exploding it twice. Subclasses supply BuildBody and the
 * Init overloads.
 */
using UnityEngine;

public struct BeHitInfo
{
    public bool isKill;
    public int exp;
    public int gold;
    public Vector3 hitPos;
    public void ResetInfo()
    {
        isKill = false;
        exp = 0;
        gold = 0;
        hitPos = Vector3.zero;
    }
}
public abstract class BaseMissle : MonoBehaviour
{
    public static byte DESTROY_TIME = 8;
    public bool  __ifA;
    public int __attack;
    public int __direction;
    public int __exploRange;
    public int maxHitCnt;
    public Vector3 __tasPos;
    public BaseBody __ownerBaseBody;
    public byte __ownerAttackType;
    public BeHitInfo beHitInfo;
    /// <summary>
    /// Compared for equality with 1 &lt;&lt; the collider's layer, so a contact counts only when
    /// this mask holds exactly that layer's bit; for example, layer 9 matches only 512. As a ushort
    /// it can hold bits for layers 0 to 15.
    /// </summary>
    public ushort __enermyLayer;
    public Transform __transform;
    public bool isExploded;
    
    public abstract void BuildBody();
    
    public virtual void Init(int direction, int attack) { }
    public virtual void Init(Vector3 startPos, Vector3 tarPos, int direction, int attack,BaseBody _owner) { }
    public void Awake()
    {       
        __transform = transform;
        gameObject.tag = "Missle";
        gameObject.layer = BaseData.LAYER_VALUE_MISSILE;
        beHitInfo = new BeHitInfo();
    }
    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.layer == BaseData.LAYER_VALUE_TERRAIN)
        {
            MakeRangeExplosion();
            // A terrain hit also clears the owner's current target, so the shooter looks for a new
            // one. The owner may already be gone, which is why it is null-checked.
            if (__ownerBaseBody != null)
            {
                __ownerBaseBody.__attackTarget = null;
            }
        }
        else if (__enermyLayer == (1<<other.gameObject.layer))
        {
            MakeRangeExplosion();
        }
    }

    /// <summary>
    /// Deactivates at once and hands the object to the pool after 0.5 s. CancelInvoke stops pending
    /// Invoke calls so they cannot fire on the recycled instance.
    /// </summary>
    public void InternalDestroy()
    {
        gameObject.SetActive(false);
        ObjectPoolManager.destroyPooled(gameObject, 0.5f);
        CancelInvoke();
    }

    public void MakeSingleExplosion()
    {
        if (isExploded) return;
        isExploded = true;
        // The effect is placed one unit along negative z from the missile.
        FxManager.MakeYellowExploAtPoint(__transform.position - Vector3.forward);
        FxManager.MakeMissleExploSound(__transform.position);
        InternalDestroy();
    }

    public void MakeRangeExplosion()
    {
        if (isExploded) return;
        isExploded = true;
        FxManager.MakeYellowExploAtPoint(__transform.position - Vector3.forward);
        FxManager.MakeMissleExploSound(__transform.position);
        // Area damage is applied by the owner, centred on the current position, with radius
        // __exploRange and strength __attack.
        __ownerBaseBody.SimulateMissileHit(__transform.position, __exploRange, 1, __attack);
        InternalDestroy();
    }
}
