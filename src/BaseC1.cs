/*
 * A land unit with no walking code of its own that watches ahead for enemies, turns its gun onto
 * one and fires paired bullets through BulletManager. Awake leaves the component disabled.
 * InitData loads stats for the army code and level, and InitGame sets team layers, attack and
 * health, then enables Update and registers with HealthManager. Each Update either aims at the
 * held target once per ATTACK_INTERVAL, or returns the gun and polls FindTarget. Aim, AimOk,
 * RecoverGun and Fire share __attackTarget and isAimOk: the finished rotation tween sets isAimOk,
 * and later Aim calls then fire at once. AddSoldier and DeleteSoldier adjust attack and refresh a
 * CntsControl counter.
 */
using DG.Tweening;

public class BaseC1 : BaseLandBody
{
    /// <summary>
    /// Each volley is split into this many bullets, and Fire divides __attack by it, so attack 30
    /// gives two bullets of 15.
    /// </summary>
    private static byte _BULLET_COUNT = 2;
    public float ATTACK_INTERVAL; //攻击频率
    public UnityEngine.Transform gunTrans;
    public UnityEngine.Transform firePos;
    /// <summary>
    /// Scan and firing radius, set once in InitData as BaseData.BASERANGE times the level's range
    /// factor.
    /// </summary>
    float _attackRange;
    /// <summary>
    /// Time of the last muzzle flash, which throttles flashes and the firing sound apart from
    /// ATTACK_INTERVAL.
    /// </summary>
    float lastMakeGunFireTime;
    /// <summary>
    /// True once the gun has finished turning toward the current target, so Aim fires at once
    /// instead of tweening again. RecoverGun clears it.
    /// </summary>
    bool isAimOk;
    public event System.Action OnC1Destroy;

    /// <summary>
    /// Team A keeps no rotation. Team B is turned 180° about Y, so local right, and with it the
    /// gun, points left.
    /// </summary>
    public void BuildBody()
    {
        if (__ifA)
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
        else
            __transform.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.up * 180);
    }

    /**********************  engine functions *************************/
    protected void Awake()
    {
        base.Awake();
        // Kept disabled so Update cannot run before InitGame has filled in stats and layers.
        // InitGame re-enables it.
        this.enabled = false;
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        Util.Log(armyCode + " Init() " + level + " " + ifA);
        // Stays on the ignore layer until InitGame moves it onto its team layer.
        this.gameObject.layer = BaseData.LAYER_VALUE_IGNORE;
        this.__armyCode = armyCode;
        this.__ifA = ifA;
        this.__level = level;
        this.__direction = ifA ? 1 : -1;
        this.isForceStop = false;
        this.isNearBasecamp = false;
        // Only team A units accept move commands.
        this.ignoreMoveCommand = !this.__ifA;
        __exp = 0;
        _attackRange = BaseData.BASERANGE * GameController.Army.GetRangeFromLevel(__armyCode, __level);
        __armorType = (byte)GameController.Army.GetArmorType(__armyCode);
        __attackType = (byte)GameController.Army.GetATKType(__armyCode);
        ATTACK_INTERVAL = GameController.Army.GetATKIntervalFromLevel(__armyCode);
    }

    public override void InitGame()
    {
        this.gameObject.tag = BaseData.GROUND_TAG;
        this.gameObject.layer = !this.__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;
        // Backdating the last attack by one interval lets the first Aim run as soon as a target
        // appears. With an interval of 1.5, at Time.time 0.1 the gap is 1.6 > 1.5.
        __lastAttackTime = -ATTACK_INTERVAL;
        if (__level > 1)
            SetupLevel(-1.5f);
        BuildBody();

        if (__ifA)
        {
            // The enemy mask later passed to OverlapCircle comes from the unit's own team class.
            __enermyLayer = TeamA.hitLayer;
        }
        else
        {
            __enermyLayer = TeamB.hitLayer;
        }
        __attack = GameController.Army.GetATKFromLevel(__armyCode, __level);
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level);
        __maxHealth = __health;
        this.enabled = true;
        // Registers with HealthManager only after health and maxHealth are set.
        HealthManager.Instance.BaseBody_OnTroopAdded(this);
    }

    #region 关卡任务相关的方法
    private void Update()
    {
        // While a target is held, Aim runs at most once per ATTACK_INTERVAL, and the early return
        // skips the search below.
        if(__attackTarget)
        {
            if (UnityEngine.Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Aim();
            }
            return;
        }
        else if (__attackTarget == null)
        {
            // When the target is lost, the first frame returns the gun, since RecoverGun clears
            // isAimOk. Later frames only keep the health bar hidden.
            if (isAimOk)
            {
                RecoverGun();
            }
            else
            {
                if (!IsHealthBarHidden())
                    HideHealthBar(true);
            }
        }
        // Searches run only on frames that Util.RandomFrameLimit allows.
        if (Util.RandomFrameLimit())
        {
            FindTarget();
        }
    }

    protected override void SelfDestroy()
    {
        FxManager.MakeSoldierDieAtPoint(__transform.position);
        // Listeners are told before the base teardown runs.
        if (OnC1Destroy != null)
            OnC1Destroy();
        base.SelfDestroy();
    }

    void FindTarget()
    {
        if(__attackTarget != null)
            return;
        UnityEngine.Debug.DrawRay(__transform.position, __transform.TransformDirection(UnityEngine.Vector3.right) * __direction * _attackRange, UnityEngine.Color.red);
        // Only the one collider that OverlapCircle returns is tested. If terrain blocks it, or it
        // lies behind the unit, nothing is picked and a later frame tries again.
        UnityEngine.Collider2D enemyCollider = UnityEngine.Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if (enemyCollider != null)
        {
            //另一合法目标找到 再进行Linecast判断 目标是否被阻碍
            if (UnityEngine.Physics2D.Linecast(gunTrans.position, enemyCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN))
                return;
            var posOther = enemyCollider.transform.position;
            // Keeps only targets ahead of the facing. For team A (direction 1) at x 4, an enemy at
            // x 10 gives 6 > 0 and is taken. For team B (direction -1), the same enemy gives -6
            // and is skipped.
            if ((posOther.x - __transform.position.x) * __direction > 0)
            {
                __attackTarget = enemyCollider.transform;
            }
        }
    }

    private void Aim()
    {
        // Drops the target if it has slipped behind the gun, been deactivated, or left the attack
        // range measured from the gun.
        if ((__attackTarget.position.x - gunTrans.position.x) * __direction < 0
            || (!__attackTarget.gameObject.activeInHierarchy)
            || !Util.IsInAttackRange(gunTrans.position, __attackTarget.position, _attackRange))
        {
            __attackTarget = null;
            return;
        }
        // A target that now shares this unit's layer is no longer treated as an enemy.
        if (__attackTarget.gameObject.layer == base.gameObject.layer)
        {
            __attackTarget = null;
            return;
        }
        // 减少射线检测次数
        if (!Util.IsNearPos(__attackTarget.position, __tarPrePos) || !Util.IsNearPos(__transform.position, __prePos))
        {
            // 阻碍物是地形
            if (UnityEngine.Physics2D.Linecast(gunTrans.position, __attackTarget.position, BaseData.SCAN_LAYER_TERRAIN))
            { 
                __attackTarget = null;
                return;
            }
            // The cached positions are refreshed only after a clear line of sight, so the next
            // Linecast is skipped until either side moves away from them.
            __prePos = __transform.position;
            __tarPrePos = __attackTarget.position;
        }

        UnityEngine.Vector3 tarPos = __attackTarget.position;
        UnityEngine.Vector3 gunPos = gunTrans.position;
        tarPos.z = 0;
        gunPos.z = 0;
        // Marked when the turn starts; a turn outlasting the interval is replaced by the next Aim's.
        __lastAttackTime = UnityEngine.Time.time;

        // The result is used as the gun's local Z rotation. The z components are zeroed above so
        // depth cannot affect it.
        float rot = CalAng(
             gunPos
            , tarPos
            , __direction);

        if (isAimOk)
        {
            Fire();
        }
        else
        {
            // Any running gun tween is killed first so turns don't stack. SetSpeedBased makes 15 a
            // rate in degrees per second, so a 45° turn takes 3 s. When the turn ends, AimOk marks
            // the aim and fires.
            gunTrans.DOKill();
            gunTrans.DOLocalRotate(UnityEngine.Vector3.forward * rot, 15, DG.Tweening.RotateMode.Fast).SetSpeedBased().SetEase(DG.Tweening.Ease.Linear).OnComplete(AimOk);
        }
    }

    void AimOk()
    {
        isAimOk = true;
        Fire();
    }

    void RecoverGun()
    {
        isAimOk = false;
        // Snaps straight back when the gun is off-screen or nearly level. Otherwise it turns back
        // at 15° per second after a 0.5 s delay.
        if ( !Util.IsVisiableInMainCamera(gunTrans.position) || Util.IsSmallAngle(gunTrans.localRotation.eulerAngles.z))
        {
            gunTrans.localRotation = UnityEngine.Quaternion.Euler(UnityEngine.Vector3.zero);
            HideHealthBar(true);
        }
        else
        {
            gunTrans.DOLocalRotate(UnityEngine.Vector3.zero, 15, DG.Tweening.RotateMode.Fast).SetSpeedBased().SetDelay(0.5f);
            HideHealthBar(true);            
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
            // Bullets are spawned only when Util.WhereThePos returns 0 for the muzzle or the
            // target. The flash and sound below do not depend on this.
            if (Util.WhereThePos(firePos.position) == 0 || Util.WhereThePos(__attackTarget.position) == 0)
            {
                BulletManager.Instance.SparkMany(true, this.gameObject, __attackTarget.gameObject, this.firePos.position, __attackTarget.position, firePos.rotation, _BULLET_COUNT, __attack / _BULLET_COUNT);
            }

            // A flash needs one gun-fire interval since the last flash, and the sound needs three.
            // With an interval of 0.1, shots 0.2 s apart flash but stay silent, while a 0.4 s gap
            // also plays the sound.
            if (UnityEngine.Time.time - lastMakeGunFireTime > Util.GetGunFireInterval())
            {
                if (UnityEngine.Time.time - lastMakeGunFireTime > Util.GetGunFireInterval() * 3)
                    GameController.Sound.PlaySound("Sound/4_Fire/C1", firePos.position);
                lastMakeGunFireTime = UnityEngine.Time.time;
                BulletManager.Instance.MakeGunFire(firePos.position, firePos.rotation, 1, __direction);
            }
        }
        // Shows the health bar while firing. Update hides it again once the target is gone.
        HideHealthBar(false);
    }
    #endregion
    /// <summary>
    /// Heals 2% of max health, rounded up, per call. A max of 130 gives ceil(2.6) = 3, so health
    /// 128 becomes 131 and is clamped to 130.
    /// </summary>
    public void GrowHealth()
    {
        if (__health < __maxHealth)
        {
            __health += UnityEngine.Mathf.CeilToInt(__maxHealth * 0.02f);
            if (__health > __maxHealth)
                __health = __maxHealth;
        }
    }

    /// <summary>
    /// Resets attack to its level value, dropping every bonus that AddSoldier added.
    /// </summary>
    public void ClearSoldiers()
    {
        this.__attack = GameController.Army.GetATKFromLevel(__armyCode, __level);//最初的攻击力
    }

    public void AddSoldier(BaseBody body)
    {
        // Each soldier adds half its attack, rounded, so 14 adds 7. DeleteSoldier subtracts the
        // same amount, so a matching pair cancels if the soldier's attack didn't change in
        // between.
        this.__attack += UnityEngine.Mathf.RoundToInt(body.__attack * 0.5f);
        RefreshCountUI();
    }

    public void DeleteSoldier(BaseBody body)
    {
        this.__attack -= UnityEngine.Mathf.RoundToInt(body.__attack * 0.5f);
        RefreshCountUI();
    }

    public void RefreshCountUI()
    {
        // Expects a BaseCamp two levels up the hierarchy and a CntsControl on this object. The
        // count shown is the length of the camp's soldierInPillbox list.
        int cnt = this.transform.parent.parent.GetComponent<BaseCamp>().soldierInPillbox.Count;
        this.GetComponent<CntsControl>().ShowCnt(cnt);
    }
}
