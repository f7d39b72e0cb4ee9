/*
 * A unit derived from BaseAirBody that moves along x in its facing direction until a ground-tagged
 * enemy is in range ahead. It then stops and fires volleys of pooled missiles from two muzzle
 * points. InitData reads speed, range, armor and attack types, and the interval from army data.
 * InitGame must follow it to set the team layer, enemy mask, attack and health, and to enable
 * Update. Aim turns the turret to 30 degrees before Fire, which starts DoFire to spawn up to four
 * missiles 0.1 s apart.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class BaseT4 : BaseAirBody
{
    public float ATTACK_INTERVAL;

    public Transform bodySprite;
    private float _attackRange;

    private float _currentSpeed;
    public Transform turret;
    public Transform firePos1, firePos2;

    private float lastMakeGunFireTime;
    private static GameObject missleObj;

    /// <summary>
    /// A direction of 1 keeps the identity rotation and -1 turns the unit 180 degrees about y; any
    /// other value leaves the rotation as it is. The target is cleared because it may now be
    /// behind.
    /// </summary>
    public override void ResetDirection(int dir)
    {
        __direction = dir;
        if (__direction == 1)
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        else if (__direction == -1)
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
        __attackTarget = null;
    }

    public void BuildBody()
    {
        if (__direction == 1)
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        else if (__direction == -1)
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        Util.Log("Init() " + level + " " + ifA);
        // The unit stays on the ignore layer until InitGame assigns its team layer.
        gameObject.layer = BaseData.LAYER_VALUE_IGNORE;
        __armyCode = armyCode;
        __ifA = ifA;
        __level = level;
        // Side A faces +x (1) and side B faces -x (-1). Units that are not on side A also ignore
        // move commands.
        __direction = !ifA ? -1 : 1;
        __ifWalking = true;
        isForceStop = false;
        isNearBasecamp = false;
        ignoreMoveCommand = !__ifA;
        __exp = 0;

        _currentSpeed = BaseData.BASESPEED * GameController.Army.GetSpeedFromLevel(__armyCode, __level);
        _attackRange = BaseData.BASERANGE * GameController.Army.GetRangeFromLevel(__armyCode, __level);
        __armorType = (byte) GameController.Army.GetArmorType(__armyCode);
        __attackType = (byte) GameController.Army.GetATKType(__armyCode);
        ATTACK_INTERVAL = GameController.Army.GetATKIntervalFromLevel(__armyCode);

        base.InitData(armyCode, level, ifA);
    }

    public override void InitGame()
    {
        gameObject.tag = BaseData.GROUND_TAG;
        gameObject.layer = !__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;

        // Starting at -ATTACK_INTERVAL lets the first check pass at once. With an interval of 2 at
        // time 0.5, 0.5 - (-2) = 2.5 > 2.
        __lastAttackTime = -ATTACK_INTERVAL;
        if (__level > 1) SetupLevel(7f);

        BuildBody();
        if (__ifA) __enermyLayer = TeamA.hitLayer;
        else __enermyLayer = TeamB.hitLayer;

        __attack = GameController.Army.GetATKFromLevel(__armyCode, __level)
                   + GameController.Tech.GetATKAdd(__armyCode);
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level) +
                   GameController.Tech.GetHealthAdd(__armyCode);
        __maxHealth = __health;

        enabled = true;
    }

    private void Update()
    {
        // The implicit Unity bool test also treats a destroyed target as no target.
        if (__attackTarget)
        {
            StopWalk();
            if (Time.time - __lastAttackTime > ATTACK_INTERVAL)
                Aim();
            return;
        }
        else if (__attackTarget == null && !__ifWalking && !isForceStop)
        {
            // This runs only while the unit is not walking, so the turret reset is issued once per
            // change from attacking back to walking.
            StartWalk();
            RecoverGun();
        }

        // Target searches run only on frames where Util.RandomFrameLimit returns true, not every
        // frame.
        if (Util.RandomFrameLimit())
            FindTarget();

        // The mirrored rotation makes local right point in the facing direction, so a positive
        // speed moves the unit forward on either side.
        if (__ifWalking && !isStopByCamp && !isForceStop)
        {
            __transform.Translate(Vector3.right * _currentSpeed * Time.deltaTime);
        }
    }

    protected override void SelfDestroy()
    {
        FxManager.MakeSoldierDieAtPoint(__transform.position);
        base.SelfDestroy();
    }

    private void FindTarget()
    {
        if (__attackTarget != null)
            return;

        Debug.DrawRay(__transform.position, __transform.TransformDirection(Vector3.right) * __direction * _attackRange,
            Color.red);

        // OverlapCircle returns a single collider from the enemy mask. It must be ground-tagged,
        // have no terrain between firePos1 and it, and lie ahead.
        var col = Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if (col != null && col.gameObject.tag == BaseData.GROUND_TAG)
        {
            if (Physics2D.Linecast(firePos1.position, col.transform.position, BaseData.SCAN_LAYER_TERRAIN)) return;
            var found = col.transform.position;
            // Ahead means a positive product. Facing -1 at x 10 with an enemy at x 4 gives (4 -
            // 10) * -1 = 6, so the enemy is accepted.
            if ((found.x - __transform.position.x) * __direction > 0)
            {
                __attackTarget = col.transform;
                Debug.Log("FindTarget: " + __attackTarget.gameObject.name);
            }
        }
    }

    private void Aim()
    {
        var targetPos = __attackTarget.position;
        // The target is dropped if it is behind, inactive or out of range; a later search picks a
        // new one.
        if ((targetPos.x - __transform.position.x)*__direction < 0 ||
            !__attackTarget.gameObject.activeInHierarchy ||
            !Util.IsInAttackRange(__transform.position, __attackTarget.position, _attackRange))
        {
            Debug.LogWarning(gameObject.name + " Target is back..");
            __attackTarget = null;
            return;
        }
        // eulerAngles.z lies in [0, 360). Unless the turret is within 0.1 of 30 degrees, it tweens
        // there over 1 s and fires when the tween finishes.
        if (Mathf.Abs(turret.localRotation.eulerAngles.z - 30) > 0.1f)
            turret.DOLocalRotate(Vector3.forward*30, 1).OnComplete(Fire);
        else Fire();


        // The timestamp is taken when aiming starts, not when the shot is fired, so the rotation
        // time counts toward the interval.
        __lastAttackTime = Time.time;
    }

    private void RecoverGun()
    {
        turret.DOLocalRotate(Vector3.zero, 1.5f);
    }

    private void Fire()
    {
        // The target can be cleared during the 1 s turret tween, so it is checked again here.
        if (__attackTarget == null)
            return;
        // Missiles launch only when Util.WhereThePos gives 0 for the muzzle or the target
        // position. The health bar call runs either way.
        if (Util.WhereThePos(firePos1.position) == 0 || Util.WhereThePos(__attackTarget.position) == 0)
        {
            StartCoroutine(DoFire());
        }
        HideHealthBar(false);
    }

    private IEnumerator DoFire()
    {
        // The prefab is loaded once and shared by every instance through the static field.
        if (missleObj == null)
        {
            missleObj = Resources.Load("Missle/T4Missle") as GameObject;
        }
        if (__attackTarget != null)
        {
            GameController.Sound.PlaySound("Sound/4_Fire/T4", __transform.position);
            // The pooled prefab must carry a T4Missle component. Each missile aims at the target's
            // position at the moment it spawns.
            var missle = ObjectPoolManager.createPooled(missleObj, firePos1.position, firePos1.rotation)
                .GetComponent<T4Missle>();
            missle.Init(firePos1.position, __attackTarget.position, __direction, __attack, this);
        }
        yield return new WaitForSeconds(0.1f);
        // The three later shots alternate firePos2, firePos1, firePos2. Each needs firePos2 and a
        // live target, so a unit without firePos2 fires once.
        if (__attackTarget != null && firePos2 != null)
        {
            var missle = ObjectPoolManager.createPooled(missleObj, firePos2.position, firePos2.rotation)
                .GetComponent<T4Missle>();
            missle.Init(firePos2.position, __attackTarget.position, __direction, __attack, this);
        }
        GameController.Sound.PlaySound("Sound/4_Fire/T4", __transform.position);
        yield return new WaitForSeconds(0.1f);
        if (__attackTarget != null && firePos2 != null)
        {
            var missle = ObjectPoolManager.createPooled(missleObj, firePos1.position, firePos1.rotation)
                .GetComponent<T4Missle>();
            missle.Init(firePos1.position, __attackTarget.position, __direction, __attack, this);
        }
        GameController.Sound.PlaySound("Sound/4_Fire/T4", __transform.position);
        yield return new WaitForSeconds(0.1f);

        if (__attackTarget != null && firePos2 != null)
        {
            var missle = ObjectPoolManager.createPooled(missleObj, firePos2.position, firePos2.rotation)
                .GetComponent<T4Missle>();
            missle.Init(firePos2.position, __attackTarget.position, __direction, __attack, this);
        }
    }
}
