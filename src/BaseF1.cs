/*
 * Drives a flying gunship that cruises at a fixed height, stops when an enemy ahead comes within
 * range, turns its gun toward it, and fires a burst of bullets once the turn finishes. Update
 * calls Aim whenever the attack interval has passed. Aim validates the target, reruns the terrain
 * line check only after either side has moved, then starts a gun rotation whose completion calls
 * Fire. When the target is lost, RecoverGun returns the gun to rest before walking resumes.
 * GrowHealth restores health on a repeating timer while the unit is near its base camp.
 */
using UnityEngine;
using DG.Tweening;

public class BaseF1 : BaseAirBody {
    public float ATTACK_INTERVAL;

    private float _attackRange;
    private float _currentSpeed;

    public Transform gunTrans;
    public Transform firePos;

    public Transform bodySprite;
    /// <summary>
    /// Number of bullets per burst; Fire divides __attack by it.
    /// </summary>
    private static byte _BULLET_COUNT = 2;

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

        // The body sprite bobs to local y 0.4 and back over 0.6 seconds, repeating without end.
        bodySprite.DOLocalMoveY(0.4f, 0.6f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);

        // Team A faces +x with the gun at local z 1; the other team is turned 180 degrees about y
        // with the gun at local z -1. Facing follows the team here, not __direction.
        if (__ifA) {
            Util.SetLocalZ(gunTrans, 1);
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else {
            Util.SetLocalZ(gunTrans, -1);
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
        }

    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        Util.Log("Init() " + armyCode + " " + level + " " + ifA);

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

        // Starting one interval in the past makes the first aim immediate: with an interval of 1,
        // Time.time 0.2 gives 0.2 - (-1) = 1.2, which exceeds 1.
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
            StopWalk();
            // Aim stamps the attack time when the turn starts, so the next aim waits a full
            // interval even while the gun is still turning.
            if (Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Aim();
            }
            return;
        }
        else
        {
            // On losing a target, the gun is sent back to rest before walking resumes.
            if (__attackTarget == null && !__ifWalking && !isForceStop)
            {
                RecoverGun();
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

    //死亡
    protected override void SelfDestroy()
    {
        FxManager.MakeTankDieAtPoint(__transform.position);
        base.SelfDestroy();
    }

    #endregion

    #region logic

    private void FindTarget() {
        if (__attackTarget != null) return;

        Debug.DrawRay(__transform.position, __transform.TransformDirection(Vector3.right) * __direction * _attackRange, Color.red);
        Collider2D attackTargetCollider = Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if (attackTargetCollider != null) {
            // Line of sight is checked from the gun, and the target must also lie ahead along the
            // facing.
            if (!Physics2D.Linecast(gunTrans.position, attackTargetCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN)) {
                Vector3 tarPos = attackTargetCollider.transform.position;
                if ((tarPos.x - __transform.position.x) * __direction > 0) {
                    __attackTarget = attackTargetCollider.transform;
                }
            }
        }
    }

    private void Aim() {

        Vector3 tarPos = __attackTarget.position;
        Vector3 gunPos = gunTrans.position;

        // Before each aim, the target is dropped if it has moved behind the gun, gone inactive, or
        // left range measured from the gun.
        if ((tarPos.x - gunPos.x) * __direction < 0
        || !__attackTarget.gameObject.activeInHierarchy 
        || !Util.IsInAttackRange(gunTrans.position, __attackTarget.position, _attackRange)) 
        {
            __attackTarget = null;
            return;
        }

        // A target on this unit's own layer is also dropped.
        if (__attackTarget.gameObject.layer == gameObject.layer)
        {
            __attackTarget = null;
            return;
        }

        // The terrain line check is repeated only when the target or this unit has moved away from
        // the positions cached in __tarPrePos and __prePos. Those caches are refreshed only when
        // the path is clear.
        if (!Util.IsNearPos(__attackTarget.position, __tarPrePos) ||
            !Util.IsNearPos(__transform.position, __prePos))
        {
            if (Physics2D.Linecast(gunTrans.position, __attackTarget.position, BaseData.SCAN_LAYER_TERRAIN))
            {
                __attackTarget = null;
                return;
            }

            __prePos = __transform.position;
            __tarPrePos = __attackTarget.position;
        }


        Vector3 tarPos0 = __attackTarget.position;
        Vector3 gunPos0 = gunTrans.position;

        // z is zeroed on both points so the angle is computed in the 2D plane only.
        tarPos0.z = 0;
        gunPos0.z = 0;

        __lastAttackTime = Time.time;

        float angle = CalAng(gunPos0, tarPos0, __direction);
        // Killing any running turn first means only the newest rotation's completion calls Fire.
        gunTrans.DOKill();
        // The gun turns at 50 degrees per second, so a 90 degree turn takes 1.8 seconds before
        // Fire runs.
        gunTrans.DOLocalRotate(Vector3.forward * angle, 50, RotateMode.Fast)
            .SetSpeedBased().SetEase(Ease.Linear).OnComplete(Fire);
    }

    private void RecoverGun() {
        // When the gun is off the main camera or Util.IsSmallAngle accepts its angle, it snaps
        // straight back. Otherwise it turns back at 15 degrees per second after a 0.5 second
        // delay.
        if (!Util.IsVisiableInMainCamera(gunTrans.position) || Util.IsSmallAngle(gunTrans.localRotation.eulerAngles.z)) {
            gunTrans.localRotation = Quaternion.Euler(Vector3.zero);
            return;
        }

        gunTrans.DOLocalRotate(Vector3.zero, 15, RotateMode.Fast)
            .SetSpeedBased().SetDelay(0.5f);
    }

    public void Fire() {
        // Fire runs from the tween's completion, by which time Update may have cleared the target
        // or the target may have gone inactive.
        if (__attackTarget == null || !__attackTarget.gameObject.activeInHierarchy) return;

        if (firePos != null) {
            if (Util.WhereThePos(firePos.position) == 0
                || Util.WhereThePos(__attackTarget.position) == 0)
            {
                // Bullets are sent only when Util.WhereThePos returns 0 for the muzzle or the
                // target, and __attack is split across the _BULLET_COUNT bullets, two here.
                BulletManager.Instance.SparkMany(true, gameObject, __attackTarget.gameObject,
                    firePos.position, __attackTarget.position, firePos.rotation, _BULLET_COUNT, __attack / _BULLET_COUNT);
            }

            // The muzzle flash is throttled separately by Util.GetGunFireInterval, using
            // lastMakeGunFireTime.
            if (Time.time - lastMakeGunFireTime > Util.GetGunFireInterval())
            {
                lastMakeGunFireTime = Time.time;
                BulletManager.Instance.MakeGunFire(firePos.position, firePos.rotation, 1f, __direction);
            }
        }

        HideHealthBar(false);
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
            // Each tick adds a share of level health. With level health 200 and a ratio of 0.1 it
            // adds 20, so 190 becomes 210 and is clamped to 200. The cap is level health alone,
            // not __maxHealth, which also includes the tech bonus.
            __health += Mathf.RoundToInt(maxHealth * BaseData.RECOVER_HEALTH_RATIO);
            if (__health > maxHealth) __health = maxHealth;

            HealthManager.UpdateHealth(this);
        }

        Invoke("GrowHealth", BaseData.RECOVER_HEALTH_INTERVAL);
    }

    #endregion
}
