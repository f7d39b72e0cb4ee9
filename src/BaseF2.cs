/*
 * Drives a flying unit that cruises at a fixed height, stops when an enemy ahead comes within
 * range, and fires two missiles from one fire point 0.2 seconds apart on each attack. InitData
 * must run before InitGame, which reads the team, level, code and interval that InitData stores.
 * Update fires when the interval has passed, and otherwise walks and scans on random frames. Fire
 * validates the target and starts the DoFire coroutine, which spawns the missiles. GrowHealth
 * heals on a repeating timer while the unit is near its base camp.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BaseF2 : BaseAirBody {
    public float ATTACK_INTERVAL;

    public LegacyAnimateSpriteRenderer flameAnim;

    public Transform bodySprite;

    private float _attackRange;
    private float _currentSpeed;

    public Transform firePos1;
    
    /// <summary>
    /// Spawn height that InitGame forces on the unit.
    /// </summary>
    public static float Height = 15;    

    private float lastMakeGunFireTime = 0;

    #region impliment

    public override void ResetDirection(int dir) {
        __direction = dir;
        if (__direction == 1) {
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else if (__direction == -1) {
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
        }
        __attackTarget = null;
    }

    public void BuildBody() {
        // The body sprite bobs to local y 0.5 and back over 0.7 seconds, repeating without end.
        bodySprite.DOLocalMoveY(0.5f, 0.7f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

        // Facing follows the team: team A keeps the default rotation and the other team is turned
        // 180 degrees about y.
        if (__ifA) {
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else {
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
        }
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        Util.Log("Init() " + level + " " + ifA);

        gameObject.layer = BaseData.LAYER_VALUE_IGNORE;

        __armyCode = armyCode;
        __ifA = ifA;
        __level = level;
        __direction = !ifA ? -1 : 1;
        __ifWalking = true;

        isForceStop = false;
        isNearBasecamp = false;

        ignoreMoveCommand = !__ifA;

        __exp = 0;

        _currentSpeed = BaseData.BASESPEED * GameController.Army.GetSpeedFromLevel(__armyCode, __level);
        _attackRange = BaseData.BASERANGE * GameController.Army.GetRangeFromLevel(__armyCode, __level);
        __armorType = (byte)GameController.Army.GetArmorType(__armyCode);
        __attackType = (byte)GameController.Army.GetATKType(__armyCode);
        ATTACK_INTERVAL = GameController.Army.GetATKIntervalFromLevel(__armyCode);

        base.InitData(armyCode, level, ifA);
    }    

    public override void InitGame()
    {
        gameObject.tag = BaseData.SKY_TAG;
        gameObject.layer = !__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;

        // With an interval of 1.5, a first check at Time.time 0 sees 0 - (-1.5) = 1.5, which is
        // not greater than 1.5, so the first shot comes on a later frame.
        __lastAttackTime = -ATTACK_INTERVAL;
        if (__level > 1) SetupLevel(7);

        BuildBody();
        Vector3 bornPosition = __transform.position;
        bornPosition.y = Height;
        __transform.position = bornPosition;

        if (__ifA) __enermyLayer = TeamA.hitLayer;
        else __enermyLayer = TeamB.hitLayer;

        __attack = GameController.Army.GetATKFromLevel(__armyCode, __level) + GameController.Tech.GetATKAdd(__armyCode);
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level) + GameController.Tech.GetHealthAdd(__armyCode);
        __maxHealth = __health;

        enabled = true;
    }

    void Update()
    {
        if (__attackTarget)
        {
            // While engaged, the unit halts and returns before the movement step.
            StopWalk();
            if (Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Fire();
            }
            return;
        }
        else
        {
            // Walking restarts only when no target is held and no forced stop is in place.
            if (__attackTarget == null && !__ifWalking && !isForceStop)
            {
                StartWalk();
            }

            if (Util.RandomFrameLimit())
            {
                FindTarget();
            }
        }

        if (__ifWalking && !isStopByCamp && !isForceStop)
        {
            __transform.Translate(Vector3.right * _currentSpeed * Time.deltaTime);
        }
    }    

    public void OnDestroy()
    {
    }

    #endregion

    #region logic

    private void FindTarget() {
        if (__attackTarget != null) return;

        Debug.DrawRay(__transform.position, __transform.TransformDirection(Vector3.right) * __direction * _attackRange, Color.red);
        Collider2D attackTargetCollider = Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if (attackTargetCollider != null) {
            // Line of sight runs from firePos1, and only targets ahead along the facing are kept.
            if (!Physics2D.Linecast(firePos1.position, attackTargetCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN)) {
                Vector3 tarPos = attackTargetCollider.transform.position;
                if ((tarPos.x - __transform.position.x) * __direction > 0) {
                    __attackTarget = attackTargetCollider.transform;
                }
            }
        }
    }

    public void Fire() {
        Vector3 tarPos = __attackTarget.position;

        // The target is released if it is behind the unit, inactive, or out of range measured from
        // the unit's position.
        if ((tarPos.x - __transform.position.x) * __direction < 0
           || !__attackTarget.gameObject.activeInHierarchy 
           || !Util.IsInAttackRange(__transform.position, __attackTarget.position, _attackRange)) 
        {
            __attackTarget = null;
            return;
        }

        if (__attackTarget == null) return;
        // The coroutine starts only when Util.WhereThePos returns 0 for the fire point or the
        // target. The attack time is stamped either way, so a skipped volley still waits a full
        // interval.
        if ( Util.WhereThePos(firePos1.position) == 0 
      	|| Util.WhereThePos(__attackTarget.position) == 0)
       	{
           StartCoroutine(DoFire());
        }

        __lastAttackTime = Time.time;

        HideHealthBar(false);
    }

    System.Collections.IEnumerator DoFire() {
		
		// The prefab is loaded once into a static field shared by all BaseF2 units. It carries the
		// E3Missle component that both shots use.
		if (missleObj == null) {
            missleObj = Resources.Load("Missle/F2Missle") as GameObject;
        }

        E3Missle missile1 = ObjectPoolManager.createPooled(missleObj, firePos1.position, firePos1.rotation).GetComponent<E3Missle>();
        // Each missile receives the full __attack and aims at where the target is at spawn time.
        missile1.Init(firePos1.position, __attackTarget.position, __direction, __attack, this);

        GameController.Sound.PlaySound("Sound/4_Fire/T4", __transform.position);

        // The target may be cleared during the 0.2 second wait. The second missile is spawned only
        // if the prefab, this object and a target are all still present, and it aims at the
        // target's position at that moment.
        yield return new WaitForSeconds(0.2f);
		
        if (missleObj != null && gameObject != null && __attackTarget != null)
        {
            E3Missle missile2 = ObjectPoolManager.createPooled(missleObj, firePos1.position, firePos1.rotation).GetComponent<E3Missle>();
            missile2.Init(firePos1.position, __attackTarget.position, __direction, __attack, this);
        }

        GameController.Sound.PlaySound("Sound/4_Fire/T4", __transform.position);
    }

    //死亡
    protected override void SelfDestroy()
    {
        FxManager.MakeTankDieAtPoint(__transform.position);
        base.SelfDestroy();
    }

    #endregion

    #region other

    /// <summary>
    /// Returns without rescheduling once the unit is away from its base camp; otherwise it heals
    /// and calls itself again after RECOVER_HEALTH_INTERVAL.
    /// </summary>
    public void GrowHealth() {
        if (!isNearBasecamp) return;

        int maxHealth = GameController.Army.GetHealthFromLevel(__armyCode, __level);
        if (__health < maxHealth) {
            // With level health 300 and a ratio of 0.1, each tick adds 30, so 280 becomes 310 and
            // is clamped to 300. The cap is level health alone, without the tech bonus included in
            // __maxHealth.
            __health += Mathf.RoundToInt(maxHealth * BaseData.RECOVER_HEALTH_RATIO);
            if (__health > maxHealth) __health = maxHealth;

            HealthManager.UpdateHealth(this);
        }

        Invoke("GrowHealth", BaseData.RECOVER_HEALTH_INTERVAL);
    }

    #endregion
    private static GameObject missleObj = null;
}
