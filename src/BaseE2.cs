/*
 * A walking unit that fires missiles instead of turning a gun. It advances until FindTarget picks
 * an enemy ahead with a clear line from firePos1, then stops and calls Fire once per
 * ATTACK_INTERVAL. Fire re-checks range and activity, and chooses a random Sit or Stand pose once
 * per engagement. It then spawns a pooled E3Missle aimed at the target's current position,
 * carrying this unit's attack. InitData must run first, since it caches the Animation that
 * StartWalk and Fire use.
 */
using UnityEngine;
using DG.Tweening;

public class BaseE2 : BaseLandBody 
{
    public float ATTACK_INTERVAL; //攻击频率
    float _attackRange;
    float _currentSpeed;
    public UnityEngine.Transform firePos1;    
    float lastMakeGunFireTime;
    /// <summary>
    /// Static, so all BaseE2 instances share one prefab reference, loaded from Resources on the
    /// first shot that spawns a missile.
    /// </summary>
    static UnityEngine.GameObject missleObj;
    UnityEngine.Animation m_Animation;
    /// <summary>
    /// Marks that the firing pose was chosen for this engagement. It is cleared when walking
    /// resumes or the direction is reset.
    /// </summary>
    bool isAimOk;

    /// <summary>
    /// Flipping clears the target and the pose flag, so firing restarts with a new pose.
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
        if (__direction == 1)
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
        else if (__direction == -1)
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.up * 180);
    }

    public static int initExperience = 100;
    public static float experienceRatio = 0.1f;

    /**********************  engine functions *************************/
    protected void Awake()
    {
        base.Awake();
        this.enabled = false;
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        Util.Log("Init() " + level + " " + ifA);
        this.gameObject.layer = BaseData.LAYER_VALUE_IGNORE;
        // Cached here, before StartWalk or Fire can play animations.
        m_Animation = GetComponent<Animation>();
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
        base.InitData(armyCode, level, ifA);
    }

    public override void InitGame()
    {
        this.gameObject.tag = BaseData.GROUND_TAG;
        this.gameObject.layer = !this.__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;
        // Backdated one interval so the first Fire can happen on the frame a target is held.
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
        // Fire is called directly here, since there is no gun to turn.
        if (__attackTarget)
        {
            StopWalk();
            if (UnityEngine.Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Fire();
            }
            return;
        }
        if (__ifWalking && !isStopByCamp && !isForceStop)
            __transform.Translate(_currentSpeed * UnityEngine.Time.deltaTime * UnityEngine.Vector3.right);
        else if (!isStopByCamp && !isForceStop)
        {
            StartWalk();
            isAimOk = false;
        }
        if (Util.RandomFrameLimit())
        {
            FindTarget();
        }
    }

    public override void StartWalk()
    {
        m_Animation.CrossFade("Walk");
        base.StartWalk();
    }

    protected override void SelfDestroy()
    {
        FxManager.MakeSoldierDieAtPoint(__transform.position);
        base.SelfDestroy();
    }

    void FindTarget()
    {
        if (__attackTarget != null)
            return;
        UnityEngine.Debug.DrawRay(__transform.position, __transform.TransformDirection(UnityEngine.Vector3.right) * __direction * _attackRange, UnityEngine.Color.red);
        UnityEngine.Collider2D enemyCollider = UnityEngine.Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if (enemyCollider != null)
        {   
            //另一合法目标找到 再进行Linecast判断 目标是否被阻碍
            if (UnityEngine.Physics2D.Linecast(firePos1.position, enemyCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN))
                return;
            var posOther = enemyCollider.transform.position;
            if ((posOther.x - __transform.position.x) * __direction > 0)
            {
                __attackTarget = enemyCollider.transform;
            }
        }
    }

    void AimOk()
    {
        isAimOk = true;
        Fire();
    }

    public void Fire()
    {
        // Range here is measured from the body, not from the muzzle.
        if(!Util.IsInAttackRange(__transform.position,__attackTarget.position ,_attackRange) || !__attackTarget.gameObject.activeInHierarchy)
        {
            __attackTarget = null;
        }
        if (__attackTarget == null)
        {
            return;
        }
        if (!isAimOk)
        {
            if (UnityEngine.Random.Range(0, 100) % 2 == 0)
                m_Animation.CrossFade("Sit", 0.3f);
            else
                m_Animation.CrossFade("Stand", 0.3f);
            isAimOk = true;
        }
        // A missile spawns only when Util.WhereThePos gives 0 for the muzzle or the target.
        // __lastAttackTime still advances either way.
        if (Util.WhereThePos(firePos1.position) == 0 || Util.WhereThePos(__attackTarget.position) == 0)
        {
            if (missleObj == null)
            {
                missleObj = Resources.Load("Missle/E3Missle") as GameObject;
            }
            GameController.Sound.PlaySound("Sound/4_Fire/E2", firePos1.position);
            E3Missle missle = ObjectPoolManager.createPooled(missleObj, firePos1.position, firePos1.rotation).GetComponent<E3Missle>();            
            // The missile receives start and target positions, facing, this unit's full attack and
            // the unit itself.
            missle.Init(firePos1.position,__attackTarget.position, __direction, __attack,this);
        }
        __lastAttackTime = UnityEngine.Time.time;
        HideHealthBar(false);
    }
    #endregion
}
