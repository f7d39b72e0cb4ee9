/*
 * Defines the shared combat base for units: side, level, health, attack and armor state, plus the
 * hit, experience and death pipeline. A hit comes from SimulateBulletHit, SimulateMissileHit or a
 * collision and goes into the target's BeHit, which fills a BeHitInfo. The attacker's GetHitInfo
 * then turns a kill into unit experience and, for the A side, global exp and gold. AddArmyExp can
 * trigger Upgrade, which refreshes attack and redraws the pooled "Level" badge. Death runs through
 * SelfDestroy or SilentDestroy, which release the badge, raise the static OnTroopRemoved event and
 * destroy the GameObject. Camp flags and a delayed Invoke let B-side units hold near a camp and
 * later be released.
 */
using System;
using UnityEngine;


/// <summary>
/// 单位的类型
/// </summary>
public enum UnitType
{
    //！士兵单位
    SOLDIER,
    //！坦克
    TANK,
    //！大型兵种 机械战警
    BIGARMY,
    //! 大型兵种 战车
    BIG_BOSS_TYPE1,
    //！ 塔=> 泰坦
    TOWER,
    //！ 基地塔 =》 基地
    BASE_TOWER,
    //！ 气桶 =》 火球
    BARREL,
    //！ 其他
    NONE
}

/// <summary>
/// 单位的状态
/// </summary>
public enum UnitStats
{
    //！运动状态
    MOVING,
    //！死亡
    DIE,
    //！营房
    IN_BASECAMP,
    //！ 等待协助
    WAIT_COVER,
    //！ 其他
    NONE
}
public abstract class BaseBody : MonoBehaviour
{
    //! 是否是A阵营的单位
    public bool __ifA;
    //! 当前的经验值
    public int __exp;
    //! 当前的等级
    public int __level;
    //! 攻击力
    public int __attack;
    //! 当前的血量
    public int __health;
    //! 最大的血量
    public int __maxHealth;
    //! 是否处于移动状态
    public bool __ifWalking;
    //! 敌人层级
    public ushort __enermyLayer;
    //! 当前攻击的目标
    public Transform __attackTarget;
    //! 装甲类型
    public byte __armorType;
    //! 攻击类型
    public byte __attackType;
    //! 兵种代号
    public string __armyCode;
    //! 是否是自爆
    public bool isSuicide;
    //! 位置数据
    //! Transform组件
    public Transform __transform;
    //! 当前位置
    public Vector3 __prePos;
    //! 目标位置
    public Vector3 __tarPrePos;
    //! 血条偏移
    public Vector3 __healthOffset;
    //! 移动方向
    public int __direction;
    //! 上一次的攻击时间
    public float __lastAttackTime;
    public byte __spoint;

    //////////////////////////////////////////
    // 控制相关
    //////////////////////////////////////////
    //! 是否无视移动指令
    public bool ignoreMoveCommand;
    //! 是否无视阻挡
    public bool ignoreCamp;
    //! 是否在营寨前停止过
    public bool isStopByCamp;
    //! 是否处于营寨附近
    public bool isInCamp;
    //! 是否在基地塔附近
    public bool isNearBasecamp;
    //! 是否在堡垒中
    public bool isInBastion;
    //! 是否处于强制静止状态
    public bool isForceStop;
    //! UI控制
    //! 是否处于人为控制状态
    public bool isInControl;
    //! 标签
    //! 是否被标记
    public bool isControled;
    /// <summary>
    /// 获取生命值的百分比
    /// </summary>
    public float HealthPercent
    {
        get
        {
            return (float)__health / (float)__maxHealth;
        }
    }

    #region Events

    /// <summary>
    /// Static events fire for every BaseBody instance, so one subscription on the class hears all
    /// units added or removed.
    /// </summary>
    public static event Action<BaseBody> OnTroopAdded;
    public static event Action<BaseBody> OnTroopRemoved;
    /// <summary>
    /// Per-instance event, raised from BeHit on every damaging hit, including the one that kills.
    /// </summary>
    public event Action<BaseBody> OnBodyHit;

    #endregion


    /// <summary>
    /// Scratch result reused by SimulateBulletHit and SimulateMissileHit; it is reset before each
    /// BeHit so one hit's kill data never leaks into the next.
    /// </summary>
    private BeHitInfo beHitInfo = new BeHitInfo();


    /// <summary>
    /// 开始行走
    /// </summary>
    public abstract void StartWalk();
    /// <summary>
    /// 停止行走, 给出时间
    /// </summary>
    /// <param name="stopTime"></param>
    public abstract void StopWalk(float stopTime);
    /// <summary>
    /// 停止行走
    /// </summary>
    public abstract void StopWalk();



    /// <summary>
    /// 标记控制状态
    /// </summary>
    /// <param name="_isControl"></param>
    public virtual void SetControl(bool _isControl) {
        // The health bar is hidden while the unit is not under control; isControled is set true
        // whether control is being granted or released.
        isInControl = _isControl;
        HideHealthBar(!isInControl);
        isControled = true;
    }
    /// <summary>
    /// 隐藏血条
    /// </summary>
    /// <param name="_isHide"></param>
    public virtual void HideHealthBar(bool _isHide)
    {
        HealthManager.HideHealth(this, _isHide);
    }
    /// <summary>
    /// 检查血条是否隐藏中
    /// </summary>
    /// <returns></returns>
    public virtual bool IsHealthBarHidden()
    {
        return HealthManager.IsHidden(this);
    }

    //! 初始化数据
    public virtual void InitData(string armyCode, int itemLevel, bool ifA) {
        // Overrides must call this base method, or OnTroopAdded is never raised for the unit.
        if (OnTroopAdded != null)
            OnTroopAdded (this);
    }

    public virtual void InitGame() {
    }

    //! 调整方向
    public virtual void ResetDirection(int dir) {
    }

    //! 得到伤害的信息
    public virtual void GetHitInfo(BeHitInfo _hitOtherInfo) {
        // 被击杀
        if (!_hitOtherInfo.isKill) {
            // Only kills give rewards; plain damage leaves the attacker's exp and gold unchanged.
            return;
        }
        AddArmyExp(_hitOtherInfo.exp);
        if (__ifA) {
            // Global exp, gold and per-code army exp are credited only for A-side attackers;
            // B-side kills still level the unit itself.
            GameController.Game.AddExp(_hitOtherInfo.exp);
            GameController.Game.AddGold(_hitOtherInfo.gold);
            GameController.Game.AddArmyExp(__armyCode, _hitOtherInfo.exp);
            FxManager.MakeGoldAddFx(_hitOtherInfo.hitPos);
        }
    }

    public void BeHit(int _power, ref BeHitInfo _beHitInfo) {
        // A body that is already at zero health reports no kill, so a second hit on a dying unit
        // cannot pay out twice.
        if (__health <= 0) {
            _beHitInfo.isKill = false;
            return;
        }
        // Damage clamps at zero: health 30 hit by 50 ends at 0, not -20.
        if (__health >= _power) {
            __health -= _power;
        } else {
            __health = 0;
        }

        // 如果当前没有攻击的目标
        if (__attackTarget == null)
        {
            // A unit struck while it has no target starts walking again.
            StartWalk();
        }
       
        if (OnBodyHit != null)
            OnBodyHit(this);
   
        // Any hit forces the health bar visible, even if control had hidden it.
        HideHealthBar(false);

        if (__health <= 0) {
            _beHitInfo.isKill = true;
            _beHitInfo.exp = Util.GetKillExpWithNameAndLevel(__armyCode , __level);
            // Gold is 30% of kill exp, rounded: exp 10 gives 3 gold.
            _beHitInfo.gold = Mathf.RoundToInt(_beHitInfo.exp * 0.3f);
            _beHitInfo.hitPos = __transform.position;
            // SelfDestroy runs after the BeHitInfo is filled, so the attacker still receives the
            // kill data.
            SelfDestroy();
        } else if (!__ifA && __attackTarget == null && isInCamp) {
            // 通知同伴进行协助
            MiniMap._instance.TeammateNeedHelpAtPoint(__transform.position); //! 他们主动进行支援
            // 自発的行動
            StayInCamp(false , 0);
        }
    }

    public void AddArmyExp(int _expGet)
    {
        __exp += _expGet;

        // Experience is not reduced on upgrade and only one level is gained per call, even if the
        // total passes several thresholds.
        float nextLevelNeedExp = Utils.GetArmyUpgradeExp(__armyCode , __level);
        if (__exp >= nextLevelNeedExp) {
            Upgrade();
        }
    }

    protected void Upgrade() {
        // Level stops at BaseData.MAX_ARMY_LEVEL_INGAME; extra exp is kept but grants nothing.
        if (__level >= BaseData.MAX_ARMY_LEVEL_INGAME) {
            return;
        }
        __level++;
        // Attack is re-read from the army table for the new level rather than incremented.
        __attack = GameController.Army.GetATKFromLevel(__armyCode , __level);
        SpriteLevelUp();
    }

    //! 隐藏行为，同时隐藏 或者 显示血条
    public void Hide(bool isHide) {
        HealthManager.HideHealth(this , isHide);
    }

    //! 强制停止
    public virtual void ForceStop(bool _stop) {
        // Motion is halted on every call, even when the force-stop flag already matches.
        StopMomentum();
        StopWalk();
        // 状態変わらない
        if (isForceStop == _stop) {
            return;
        }
        isForceStop = _stop;
    }

    //! 停止移动
    public virtual void StopMomentum() {
        // 内容为空返回
        if (GetComponent<Rigidbody2D>() == null) {
            return;
        }
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().angularVelocity = 0;
    }
    //! 营寨处处理
    public virtual void StayInCamp(bool _isInCamp)
    {
    }
    public virtual void StayInCamp(bool _isInCamp , float delayStopWalk) {
        isInCamp = _isInCamp;
        if (_isInCamp) {
            // StopWalkByCamp runs by name after the delay; with a delay of 0 it runs on a later
            // frame, not immediately.
            Invoke("StopWalkByCamp" , delayStopWalk);
        }
        else {
            isStopByCamp = false;
        }
    }
    //! 在营寨前停止行走
    public virtual void StopWalkByCamp() {
        // 兵士离开营寨
        if (!isInCamp) {
            // The delay lets isInCamp be cleared before the invoke fires; this check then keeps
            // the unit moving.
            return;
        }
        // 停下来要等味方
        isStopByCamp = true;
        StopMomentum();
        StopWalk();
    }
    
    //! 协助同伴
    public void HelpTeammate() {
        // Only B-side units inside a camp respond; they leave camp and turn to direction -1.
        if (!__ifA && isInCamp) {
            StayInCamp(false, 0);
            ResetDirection(-1);
        }
    }
    //! 静态引用切勿销毁 
    public static int DOWN_FORCE_BACK = 100;
    /// <summary>
    /// Takes the value of DOWN_FORCE_BACK at type initialization; later changes to one do not
    /// affect the other.
    /// </summary>
    public static int DOWN_FORCE = DOWN_FORCE_BACK;

    public static GameObject __levelPref = null;
    //// 显示等级标志
    public void SetupLevel(float posY) {
        Transform levelTransform = __transform.Find("Level");
        if (levelTransform == null) { 
            // The badge is reused if the unit already has a "Level" child; otherwise a pooled copy
            // of the UI/Level prefab is placed posY units above the unit.
            levelTransform = ObjectPoolManager.createPooled((Resources.Load("UI/Level") as GameObject), __transform.position + Vector3.up * posY, __transform.rotation).transform;
        }
        levelTransform.SetParent(__transform);
        levelTransform.gameObject.name = "Level";
        SpriteRenderer renderer = levelTransform.GetComponent<SpriteRenderer>();
        renderer.sprite = GameController.Army.GetLevelSprite(__level);
        // Odd levels use Constant.levelColor and even levels use white, so adjacent levels are
        // told apart.
        if (__level % 2 == 1)
            renderer.color = Constant.levelColor;
        else
            renderer.color = Color.white;
    }

    public void SpriteLevelUp() {
        if (__ifA) {
            GameController.Sound.PlayArmyUpgrade();
        }
        SetupLevel(6);
    }

    public void SimulateBulletHit(Transform other, int cnt , int _power) {
        BaseBody otherBody = other.GetComponent<BaseBody>();
        SimulateBulletHit(otherBody ,cnt ,_power);
    }
    public void SimulateBulletHit(BaseBody other, int cnt , int _power) {
        // The ratio table is indexed by the sum of attack type and armor type; damage is power ×
        // ratio × count, rounded: 10 × 1.5 × 2 gives 30.
        float ratio = BaseData.REAL_ATTACK_RATIO[__attackType + other.__armorType];
        int realAttack = Mathf.RoundToInt(_power * ratio * cnt);
        beHitInfo.ResetInfo();
        other.BeHit(realAttack, ref beHitInfo);
        GetHitInfo(beHitInfo);
    }

    public void SimulateMissileHit(Vector3 tarPos, int expRange, int cnt ,int _power) {
        // Every enemy collider inside the circle is hit once, with damage based on this unit's
        // __attack.
        Collider2D[] items = Physics2D.OverlapCircleAll(tarPos, expRange, __enermyLayer);
        beHitInfo.ResetInfo();
        for (int i = 0, n = items.Length; i < n; ++i) {
            if (items[i] != null) {
                BaseBody otherBody = items[i].GetComponent<BaseBody>();
                if (otherBody) {
                    float ratio = BaseData.REAL_ATTACK_RATIO[__attackType + otherBody.__armorType];
                    int realAttack = Mathf.RoundToInt(__attack * ratio * cnt);
                    otherBody.BeHit(realAttack, ref beHitInfo);
                    GetHitInfo(beHitInfo);
                    beHitInfo.ResetInfo();
                }
            }
        }
    }

    //// 资源,等级销毁
    protected virtual void SelfDestroy() {
        Transform levelTransform = __transform.Find("Level");
        if (levelTransform != null) {
            ObjectPoolManager.destroyPooled(levelTransform.gameObject);
        }
		// The death sound is chosen by the first character of __armyCode, so the code must not be
		// empty; Random.Range(1,3) picks variant 1 or 2.
		string codePrefix = __armyCode.Substring (0 , 1);
        if (codePrefix == "E") {
            GameController.Sound.PlaySound("Sound/6_Die/Die_E_" + UnityEngine.Random.Range(1,3) , __transform.position);
        } else if (codePrefix == "T") {
            GameController.Sound.PlaySound("Sound/6_Die/Die_T_" + UnityEngine.Random.Range(1,3) , __transform.position);
        } else if (codePrefix == "C") {
            GameController.Sound.PlaySound("Sound/6_Die/Die_T_" + UnityEngine.Random.Range(1,3) , __transform.position);
        } else if (codePrefix == "D") {
            GameController.Sound.PlaySound("Sound/6_Die/Die_C" , __transform.position);
        }
        if (OnTroopRemoved != null) {
            OnTroopRemoved(this);
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Same cleanup and OnTroopRemoved event as SelfDestroy, but with no death sound.
    /// </summary>
    public void SilentDestroy() {
        Transform levelTransform = __transform.Find("Level");
        if (levelTransform != null) {
            ObjectPoolManager.destroyPooled(levelTransform.gameObject);
        }
        if (OnTroopRemoved != null) {
            OnTroopRemoved(this);
        }
        Destroy(gameObject);
    }


    #region MonoBehaviour Functions

    protected void Awake() {
        // Caches the transform for the other methods, and starts the component disabled so Update
        // does not run until it is enabled.
        __transform = transform;

        enabled = false;
        isInCamp = false;
    }

    //! 计算角度
    public static float CalAng(Vector3 curPos, Vector3 tarPos, int dir) {
        // Returns 0 when the target lies behind the facing direction, that is when dir times the x
        // offset is negative.
        if (dir * (tarPos.x - curPos.x) < 0) {
            return 0;
        }
            float slope = Mathf.Abs((tarPos.y - curPos.y) / (tarPos.x - curPos.x));
            // Angle comes from the absolute slope in degrees: an offset of 10 right and 10 up
            // gives 45.
            float angle = Mathf.Atan(slope) * Mathf.Rad2Deg;
            float ret = 0;
            dir = -1;
            switch (dir) {
                case 1:
				if (tarPos.y > curPos.y) {
						ret = -angle;
					}
					else {
                        ret = angle;
                    }
                    break;
                case -1:
				if (tarPos.y > curPos.y) {
						ret = angle;
					}
					else {
						ret = -angle;
					}
                    break;
                default :
                    break;
            }
            return ret;
    }

    protected void OnCollisionEnter2D(Collision2D collision) {
        
        int hitLayer = __ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;

        if (collision.gameObject.layer == hitLayer) {
            
            BaseBody otherBody = collision.gameObject.GetComponent<BaseBody>();
            
            if (otherBody != null && !otherBody.isSuicide) {
                    
                // Health is read first because the hit below may lower it; each side then takes
                // the other's health as damage, so equal health destroys both.
                int otherHealth = otherBody.__health;
                BeHitInfo hitInfo = new BeHitInfo();
                otherBody.BeHit(__health, ref hitInfo);
                BeHit(otherHealth, ref hitInfo);

            }
        }
    }
}
#endregion
