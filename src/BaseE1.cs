/*
 * A walking infantry unit that advances along its facing until it spots an enemy. It then halts,
 * takes a random sitting or standing pose, turns its gun and fires paired bullets. InitData
 * computes speed, range and interval from the army code and level before calling the base
 * InitData. InitGame sets layers, attack and health with tech bonuses and enables Update. Each
 * Update either aims at the held target once per ATTACK_INTERVAL, keeps walking, or returns the
 * gun and resumes walking, then polls FindTarget. Aim, AimOk, RecoverGun, Fire and ResetDirection
 * share isAimOk and __attackTarget.
 */
using UnityEngine;
using DG.Tweening;

public class BaseE1 : BaseLandBody
{
    /// <summary>
    /// Each shot becomes this many bullets that split __attack between them, so attack 40 gives two
    /// of 20.
    /// </summary>
    private static byte _BULLET_COUNT = 2;
    public float ATTACK_INTERVAL; //攻击频率
    float _attackRange;
    /// <summary>
    /// Movement rate along local right, computed as BaseData.BASESPEED times the level's speed
    /// factor.
    /// </summary>
    float _currentSpeed;
    public UnityEngine.Transform gunTrans;
    public UnityEngine.Transform firePos;
    float lastMakeGunFireTime;
    /// <summary>
    /// Set when the turn tween completes. RecoverGun returns early unless it is true.
    /// </summary>
    bool isAimOk;

    /// <summary>
    /// Turning clears the aim and the target, so the unit must find and aim again along the new
    /// heading.
    /// </summary>
    public override void ResetDirection(int dir)
    {
        __direction = dir;
        if (__direction == 1)
        {
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
        }
        else if (__direction == -1)
        {
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.up * 180);
        }

        isAimOk = false;
        __attackTarget = null;
    }

    public void BuildBody()
    {
        // Direction -1 flips the body 180° about Y, and any other value faces right.
        if (__direction == -1)
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.up * 180);
        else
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);            
    }

    /**********************  engine functions *************************/
    protected void Awake()
    {
        base.Awake();
        // Disabled until InitGame, so Update never runs on a unit without stats.
        this.enabled = false;
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        Util.Log("Init() " + level + " " + ifA);
        this.gameObject.layer = BaseData.LAYER_VALUE_IGNORE;
        this.__armyCode = armyCode;
        this.__ifA = ifA;
        this.__level = level;
        this.__direction = ifA ? 1 : -1;
        this.__ifWalking = true;
        this.isForceStop = false;       
        this.isNearBasecamp = false;
        this.ignoreMoveCommand = !this.__ifA;
        __exp = 0;
        _currentSpeed = BaseData.BASESPEED * GameController.Army.GetSpeedFromLevel(__armyCode, __level);
        _attackRange = BaseData.BASERANGE * GameController.Army.GetRangeFromLevel(__armyCode, __level);
        __armorType = (byte)GameController.Army.GetArmorType(__armyCode);
        __attackType = (byte)GameController.Army.GetATKType(__armyCode);
        ATTACK_INTERVAL = GameController.Army.GetATKIntervalFromLevel(__armyCode);
        // The base InitData runs after this class's own fields are set.
        base.InitData(armyCode, level, ifA);
    }

    public override void InitGame()
    {
        this.gameObject.tag = BaseData.GROUND_TAG;
        this.gameObject.layer = !this.__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;
        // Backdated one interval so the first Aim is not delayed. With an interval of 1.2, at
        // Time.time 0.5 the gap is 1.7 > 1.2.
        __lastAttackTime = -ATTACK_INTERVAL;
        if (__level > 1)
            SetupLevel(7);

        BuildBody();
        if (__ifA)
        {
            __enermyLayer = TeamA.hitLayer; 
        }
        else 
        {
            __enermyLayer = TeamB.hitLayer;
        }
        __attack = GameController.Army.GetATKFromLevel(__armyCode, __level)
            + GameController.Tech.GetATKAdd(__armyCode);
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level)
            + GameController.Tech.GetHealthAdd(__armyCode);
        __maxHealth = __health;

        this.enabled = true;
    }

    #region 关卡任务相关的方法
    void Update()
    {
        if(__attackTarget)
        {
            // Holding a target halts the walk, and the return below skips the search.
            StopWalk();
            if(UnityEngine.Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Aim();
            }
            return;
        }
        else if (__ifWalking && !isStopByCamp && !isForceStop)
        {
            // Translate moves in local space, so a body rotated 180° by BuildBody walks left.
            __transform.Translate(UnityEngine.Vector3.right * _currentSpeed * UnityEngine.Time.deltaTime);
        }
        else
        {
            // Stopped with no target: it returns the gun, then resumes walking unless a camp or a
            // forced stop holds it.
            RecoverGun();
            if (!isStopByCamp && !isForceStop)
            { 
                StartWalk();
                isAimOk = false;
            }
        }
        if (Util.RandomFrameLimit())
        {
            FindTarget();
        }
    }

    public override void StartWalk()
    {
        this.GetComponent<UnityEngine.Animation>().Play("Walk");
        base.StartWalk();
    }

    protected override void SelfDestroy()
    {
        FxManager.MakeSoldierDieAtPoint(__transform.position);
        base.SelfDestroy();
    }

    void FindTarget()
    {
        if(__attackTarget != null)
            return;
        UnityEngine.Debug.DrawRay(__transform.position, __transform.TransformDirection(UnityEngine.Vector3.right) * __direction * _attackRange, UnityEngine.Color.red);
        // Only the one collider that OverlapCircle returns is tested. If terrain blocks it or it
        // lies behind, nothing is chosen this frame.
        UnityEngine.Collider2D enemyCollider = UnityEngine.Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if(enemyCollider != null)
        {
            //另一合法目标找到 再进行Linecast判断 目标是否被阻碍
            if (UnityEngine.Physics2D.Linecast(
                gunTrans.position, enemyCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN))
                return;
            var posOther = enemyCollider.transform.position;
            // Accepts only enemies ahead. For direction -1 at x 8, an enemy at x 3 gives (3 - 8) ·
            // -1 = 5 > 0 and is taken.
            if ((posOther.x - __transform.position.x) * __direction > 0)
            {
                __attackTarget = enemyCollider.transform;
            }
        }
    }

    private void Aim()
    {    
        // The target is dropped if it is behind the gun, inactive, or out of range measured from
        // the gun.
        if ((__attackTarget.position.x - gunTrans.position.x) * __direction <0
            || ( ! __attackTarget.gameObject.activeInHierarchy)
            || !Util.IsInAttackRange(gunTrans.position, __attackTarget.position,_attackRange))           
        {
            __attackTarget = null;
            return;
        }
        if (__attackTarget.gameObject.layer == base.gameObject.layer)
        {
            __attackTarget = null;
            return;
        }
        // 减少射线检测次数
        if (!Util.IsNearPos(__attackTarget.position, __tarPrePos) || !Util.IsNearPos(__transform.position, __prePos))
        {
            // 阻碍物是地形
            if (UnityEngine.Physics2D.Linecast(
                gunTrans.position, __attackTarget.position, BaseData.SCAN_LAYER_TERRAIN))
            {
                __attackTarget = null;
                return;
            }
            // The cached positions update only after a clear Linecast, so line of sight is
            // rechecked only once either side moves.
            __prePos = __transform.position;
            __tarPrePos = __attackTarget.position;
        }

        UnityEngine.Vector3 tarPos = __attackTarget.position;
        UnityEngine.Vector3 gunPos = gunTrans.position;
        tarPos.z = 0;
        gunPos.z = 0;        
        // The attack time is marked before the pose and turn, so the next Aim waits a full
        // interval even while the tween is still running.
        __lastAttackTime = UnityEngine.Time.time;
        float rot = CalAng(
             gunPos
            , tarPos ,__direction);

        if (isAimOk)
        {
            Fire();
        }
        else
        {
            // Random.Range(0, 100) returns 0 to 99, so the even values, half of them, choose Sit.
            if (UnityEngine.Random.Range(0, 100) % 2 == 0)
                this.GetComponent<UnityEngine.Animation>().CrossFade("Sit", 0.2f);
            else
                this.GetComponent<UnityEngine.Animation>().CrossFade("Stand", 0.2f);
            // Killing earlier tweens stops turns from stacking. This turn lasts a fixed 0.2 s and
            // then calls AimOk to fire.
            gunTrans.DOKill();
            gunTrans.DOLocalRotate(UnityEngine.Vector3.forward * rot, 0.2f, DG.Tweening.RotateMode.Fast).SetEase(DG.Tweening.Ease.Linear).OnComplete(AimOk);            
        }
    }
    void AimOk()
    {
        isAimOk = true;
        Fire();
    }

    void RecoverGun()
    {
        if (!isAimOk)
            return;
        isAimOk = false;
        // Snaps level when the gun is off-screen or nearly level. Otherwise it turns back over 0.4
        // s after a 0.4 s delay.
        if (!Util.IsVisiableInMainCamera(gunTrans.position) || Util.IsSmallAngle(gunTrans.localRotation.eulerAngles.z))
            gunTrans.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
        else
        {
            gunTrans.DOLocalRotate(UnityEngine.Vector3.zero, 0.4f, DG.Tweening.RotateMode.Fast).SetDelay(0.4f);
        }
    }

    public void Fire()
    {
        if (__attackTarget == null)
        {
            return;
        }
        
        if (firePos != null)
        {
            // Bullets spawn only when Util.WhereThePos gives 0 for the muzzle or the target. The
            // flash and sound below are separate.
            if (Util.WhereThePos(firePos.position) == 0 || Util.WhereThePos(__attackTarget.position) == 0)
            {
                BulletManager.Instance.SparkMany(true, this.gameObject, __attackTarget.gameObject, this.firePos.position, __attackTarget.position, firePos.rotation, _BULLET_COUNT, __attack / _BULLET_COUNT);
            }

            // Flash and sound come together, at most once per Util.GetGunFireInterval, with no
            // longer gap needed for the sound.
            if (UnityEngine.Time.time - lastMakeGunFireTime > Util.GetGunFireInterval())
            {
                GameController.Sound.PlaySound("Sound/4_Fire/E1", firePos.position);
                lastMakeGunFireTime = UnityEngine.Time.time;
                BulletManager.Instance.MakeGunFire(firePos.position, firePos.rotation, 1, __direction);
            }
        }
        // Shows the health bar while firing.
        HideHealthBar(false);
    }
    #endregion
}
