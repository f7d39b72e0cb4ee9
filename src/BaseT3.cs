/*
 * Controls one land unit that walks along its facing, halts for ground-tagged enemies ahead within
 * range, turns its gun at 15 degrees per second and fires one bullet. InitData must run before
 * InitGame, which reads the side, level and interval InitData stored and then enables the
 * component that Awake turned off. Update splits each frame between aiming at a held target and
 * scanning plus walking. Aim's tween calls Fire on completion. Fire passes false as SparkMany's
 * first argument, where BaseT1 and BaseT2 pass true, and shakes the gun only when bullets are
 * spawned.
 */
using UnityEngine;
using DG.Tweening;

public class BaseT3 : BaseLandBody
{
    public static int initExperience = 100;
    public static float experienceRatio = 0.1f;
    /// <summary>
    /// Fire divides __attack by this count, so the single bullet carries the full attack value.
    /// </summary>
    private static byte _BULLET_COUNT = 1;

    public float ATTACK_INTERVAL;
    float _attackRange;
    float _currentSpeed;

    //u70ae u53e3
    public Transform gunTrans;

    public Transform firePos;

    /// <summary>
    /// Per-unit time stamp used only to space out the firing sound.
    /// </summary>
    float lastMakeGunFireTime;

    #region Inherit
    public override void ResetDirection(int dir)
    {
        __direction = dir;
        if (__direction == 1)
        {
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else if (__direction == -1)
        {
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
        }
        // Any held target is discarded, because it may now lie behind the unit.
        __attackTarget = null;
    }

    public void BuildBody()
    {
        if (__ifA)
        {
            // Gun local z is 1 for side A and -1 for side B, alongside the body rotation.
            Util.SetLocalZ(gunTrans, 1);
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            Util.SetLocalZ(gunTrans, -1);
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
        }
    }


    protected void Awake()
    {
        base.Awake();
        enabled = false;
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        // The team layer is set later by InitGame.
        gameObject.layer = BaseData.LAYER_VALUE_IGNORE;

        __armyCode = armyCode;
        __ifA = ifA;
        __level = level;
        __direction = ifA ? 1 : -1;
        __ifWalking = true;

        isForceStop = false;
        isNearBasecamp = false;
        ignoreMoveCommand = !__ifA;

        __exp = 0;
        _currentSpeed = BaseData.BASESPEED * GameController.Army.GetSpeedFromLevel(__armyCode, __level);
        _attackRange = BaseData.BASERANGE * GameController.Army.GetRangeFromLevel(__armyCode, __level);

        __armorType = (byte)GameController.Army.GetArmorType(__armyCode);
        __attackType = (byte)GameController.Army.GetATKType(__armyCode);

        // Stored before base.InitData and read by InitGame to seed __lastAttackTime.
        ATTACK_INTERVAL = GameController.Army.GetATKIntervalFromLevel(__armyCode);

        base.InitData(armyCode, level, ifA);
    }

    public override void InitGame()
    {
        gameObject.tag = BaseData.GROUND_TAG;
        gameObject.layer = !__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;

        __lastAttackTime = -ATTACK_INTERVAL;

        if (__level > 1)
        {
            // Only units above level 1 call SetupLevel.
            SetupLevel(7);
        }
        BuildBody();

        if (__ifA)
        {
            // Side A scans with TeamA.hitLayer and side B with TeamB.hitLayer.
            __enermyLayer = TeamA.hitLayer;
        }
        else
        {
            __enermyLayer = TeamB.hitLayer;
        }

        __attack = GameController.Army.GetATKFromLevel(__armyCode, __level) + GameController.Tech.GetATKAdd(__armyCode);
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level) + GameController.Tech.GetHealthAdd(__armyCode);
        __maxHealth = __health;

        enabled = true;
    }

    #endregion


    void Update()
    {
        if (__attackTarget)
        {
            StopWalk();
            // Aim is retried every frame once the interval has passed, until it starts a turn or
            // drops the target.
            if (Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Aim();
            }
            return;
        }

        else if ((__attackTarget == null) && (!__ifWalking) && (!isForceStop))
        {
            RecoverGun();
            StartWalk();
        }

        // Scans happen only on frames where Util.RandomFrameLimit returns true, and never while a
        // target is held.
        if (Util.RandomFrameLimit())
        {
            FindTarget();
        }

        if (__ifWalking)
        {
            if (!isStopByCamp && !isForceStop)
                __transform.Translate(Vector3.right * _currentSpeed * Time.deltaTime);
        }
    }

    protected override void SelfDestroy()
    {
        FxManager.MakeTankDieAtPoint(__transform.position);
        base.SelfDestroy();
    }

    private void FindTarget()
    {
        if (__attackTarget != null)
        {
            return;
        }

        Debug.DrawRay(__transform.position, __transform.TransformDirection(Vector3.right) * __direction * _attackRange, Color.red);
        Collider2D enemyCollider = Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);

        if (enemyCollider != null)
        {
            if (enemyCollider.gameObject.tag == BaseData.GROUND_TAG)
            {
                // A terrain hit on the line from gun to enemy rejects the candidate.
                if (!Physics2D.Linecast(gunTrans.position, enemyCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN))
                {
                    var pos = enemyCollider.transform.position;

                    if ((pos.x - __transform.position.x) * __direction > 0)
                    {
                        __attackTarget = enemyCollider.transform;

                        Debug.Log("FindTarget: " + __attackTarget.gameObject.name);
                    }
                }
            }
        }
    }

    private void Aim()
    {
        // Measured from the gun, not the body, and multiplied by direction so that negative always
        // means behind.
        var distanceResidual = (__attackTarget.position.x - gunTrans.position.x) * __direction;

        if (distanceResidual < 0
            || !(__attackTarget.gameObject.activeInHierarchy)
            || !Util.IsInAttackRange(gunTrans.position, __attackTarget.position, _attackRange))
        {
            Debug.LogWarning(gameObject.name + " Target is back..");
            __attackTarget = null;

            return;
        }
        else if (__attackTarget.gameObject.layer == gameObject.layer)
        {
            __attackTarget = null;

            return;
        }

        if (!(Util.IsNearPos(__attackTarget.position, __tarPrePos) && Util.IsNearPos(__transform.position, __prePos)))
        {
            if (Physics2D.Linecast(gunTrans.position, __attackTarget.position, BaseData.SCAN_LAYER_TERRAIN))
            {
                __attackTarget = null;
                return;
            }

            __prePos = __transform.position;
            __tarPrePos = __attackTarget.position;
        }

        Vector3 targetPos = __attackTarget.position;
        Vector3 gunPos = gunTrans.position;
        // Both points are set to z 0 so BuildBody's gun z offset does not enter the angle.
        targetPos.z = 0;
        gunPos.z = 0;

        __lastAttackTime = Time.time;
        float angle = CalAng(gunPos, targetPos, __direction);
        // Stops an earlier turn or a pending recover tween so only this turn ends in Fire.
        gunTrans.DOKill();
        // Linear and speed based: a 30 degree turn takes two seconds before Fire runs.
        gunTrans.DOLocalRotate(Vector3.forward * angle, 15, RotateMode.Fast).SetSpeedBased(true).OnComplete(Fire).SetEase(Ease.Linear);

    }


    private void RecoverGun()
    {
        if (!Util.IsVisiableInMainCamera(gunTrans.position) || Util.IsSmallAngle(gunTrans.localRotation.eulerAngles.z))
        {
            gunTrans.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else
        {
            gunTrans.DOLocalRotate(Vector3.zero, 15, RotateMode.Fast).SetSpeedBased(true).SetDelay(0.5f);
        }
    }

    public void Fire()
    {
        // Guards against a tween finishing after the target was cleared.
        if (__attackTarget == null)
        {
            return;
        }

        if (firePos != null)
        {
            if (Util.WhereThePos(firePos.position) == 0 || Util.WhereThePos(__attackTarget.position) == 0)
            {
                BulletManager.Instance.SparkMany(false, gameObject, __attackTarget.gameObject, firePos.position,
                    __attackTarget.position, firePos.rotation, _BULLET_COUNT, __attack / _BULLET_COUNT);
                // Unlike the sound below, this shake is not throttled and plays on every shot that
                // spawns a bullet.
                gunTrans.DOShakePosition(0.2f, 0.3f, 1, 90, false);
            }

            // With the sound throttled, rapid shots can fire silently until
            // Util.GetGunFireInterval has passed.
            if (Time.time - lastMakeGunFireTime > Util.GetGunFireInterval())
            {
                GameController.Sound.PlaySound("Sound/4_Fire/T3", firePos.position);
                lastMakeGunFireTime = Time.time;
            }
        }
        HideHealthBar(false);
    }

    private static GameObject missleObj;
}
