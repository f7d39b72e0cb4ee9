/*
 * Drives one land unit that walks along its facing, halts when an enemy lies ahead within range,
 * turns its gun toward it and fires two bullets per shot. The owner calls InitData and then
 * InitGame. Awake disables the component, so Update runs only after InitGame. Each frame Update
 * either aims at the held target once ATTACK_INTERVAL has passed, or scans with FindTarget and
 * keeps walking. Aim starts a gun-turn tween that calls Fire when it ends. __attackTarget is
 * shared by Update, FindTarget, Aim and Fire, and any of them may clear it.
 */
using UnityEngine;
using DG.Tweening;

public class BaseT1 : BaseLandBody
{
    public static int initExperience = 100;
    public static float experienceRatio = 0.1f;
    /// <summary>
    /// Fire splits __attack across this many bullets, so an attack of 50 sends two bullets of 25.
    /// </summary>
    private static byte _BULLET_COUNT = 2;

    public float ATTACK_INTERVAL;
    float _attackRange;
    float _currentSpeed;

    //u70ae u53e3
    public Transform gunTrans;

    public Transform firePos;

    /// <summary>
    /// Time of the last muzzle effect, kept apart from __lastAttackTime so the effects follow
    /// Util.GetGunFireInterval rather than the attack interval.
    /// </summary>
    float lastMakeGunFireTime;

    #region Inherit
    /// <summary>
    /// Direction 1 faces unrotated and -1 turns 180 degrees around Y. Any other value keeps the old
    /// rotation. Clearing the target makes FindTarget pick one ahead in the new facing.
    /// </summary>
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
        __attackTarget = null;
    }

    public void BuildBody()
    {
        if (__ifA)
        {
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
        // Update must wait until InitData and InitGame have set speed, range and layers; InitGame
        // switches the component back on.
        enabled = false;
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        // Stays on the ignore layer until InitGame gives the unit its team layer.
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

        ATTACK_INTERVAL = GameController.Army.GetATKIntervalFromLevel(__armyCode);

        base.InitData(armyCode, level, ifA);
    }

    public override void InitGame()
    {
        gameObject.tag = BaseData.GROUND_TAG;
        gameObject.layer = !__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;

        // Starting one interval in the past lets Update aim on the first frame that has a target.
        // With an interval of 2 at time 0, 0 - (-2) = 2, and every later frame exceeds 2.
        __lastAttackTime = -ATTACK_INTERVAL;

        if (__level > 1) 
        {
            SetupLevel(7);
        }

        BuildBody();

        if (__ifA)
        {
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
        // Unity's bool conversion also treats a destroyed target as absent. While a target is
        // held, the unit stands still and skips scanning and moving.
        if (__attackTarget)
        {
            StopWalk();
            if (Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Aim();
            }
            return;
        }

        else if ((__attackTarget == null) && (!__ifWalking) && (!isForceStop))
        {
            // Runs once after a target is lost. The gun returns to rest and walking resumes,
            // unless a forced stop is in effect.
            RecoverGun();
            StartWalk();
        }

        if (Util.RandomFrameLimit())
        {
            FindTarget();
        }

        if (__ifWalking)
        {
            // Translate works in local space, so side B's 180 degree flip turns Vector3.right
            // toward negative x.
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
            if (!Physics2D.Linecast(gunTrans.position, enemyCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN))
            {
                var pos = enemyCollider.transform.position;

                // Keeps only enemies ahead. With direction -1, self at x 10 and the enemy at x 6,
                // (6 - 10) * -1 = 4 > 0, so the enemy is taken.
                if ((pos.x - __transform.position.x) * __direction > 0)
                {
                    __attackTarget = enemyCollider.transform;
                }
            }
        }
    }

    private void Aim()
    {
        var distanceResidual = (__attackTarget.position.x - gunTrans.position.x) * __direction;

        if (distanceResidual < 0
            || !(__attackTarget.gameObject.activeInHierarchy)
            || !Util.IsInAttackRange(gunTrans.position, __attackTarget.position, _attackRange))
        {
            __attackTarget = null;

            return;
        }
        else if (__attackTarget.gameObject.layer == gameObject.layer)
        {
            __attackTarget = null;

            return;
        }

        // The terrain linecast is repeated only when the target or this unit has moved away from
        // the positions cached at the last check.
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
        targetPos.z = 0;
        gunPos.z = 0;

        // Stamped when the turn starts, not when Fire runs, so the interval counts from the start
        // of aiming.
        __lastAttackTime = Time.time;
        float angle = CalAng(gunPos, targetPos, __direction);
 

        gunTrans.DOKill();
        // Speed based, so 50 is degrees per second: a 25 degree turn ends, and calls Fire, after
        // half a second.
        gunTrans.DOLocalRotate(Vector3.forward * angle, 50, RotateMode.Fast).SetSpeedBased(true).OnComplete(Fire).SetEase(Ease.Linear);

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
        // The turn can end after the target was cleared elsewhere; Fire then does nothing.
        if (__attackTarget == null)
        {
            return;
        }

        if (firePos != null)
        {
            if (Util.WhereThePos(firePos.position) == 0 || Util.WhereThePos(__attackTarget.position) == 0)
            {
                BulletManager.Instance.SparkMany(true, gameObject, __attackTarget.gameObject, firePos.position,
                    __attackTarget.position, firePos.rotation, _BULLET_COUNT, __attack / _BULLET_COUNT);
            }

            // Shake, sound and muzzle flash are throttled per unit, whether or not bullets were
            // spawned above.
            if (Time.time - lastMakeGunFireTime > Util.GetGunFireInterval())
            {
                gunTrans.DOShakePosition(0.3f, 0.3f, 5, 90, false);
                GameController.Sound.PlaySound("Sound/4_Fire/T1", firePos.position);
                lastMakeGunFireTime = Time.time;
                BulletManager.Instance.MakeGunFire(firePos.position, firePos.rotation,1, __direction);
            }
        }
        HideHealthBar(false);
    }
}
