/*
 * Drives a flying unit that cruises at a fixed height along its facing, stops when an enemy ahead
 * comes within range, and launches paired missiles at it on a fixed interval. InitData must run
 * before InitGame. InitData records team, level and code and reads speed, range and interval from
 * the army tables. InitGame then uses those values to set the tag, team layer, enemy mask, attack
 * and health. Each frame Update either fires at the held target or walks while scanning for one,
 * and Fire drops the target once it leaves range or goes inactive.
 */
using UnityEngine;
using DG.Tweening;

public class BaseE3 : BaseAirBody {
    public float ATTACK_INTERVAL;

    public LegacyAnimateSpriteRenderer flameAnim;

    public Transform bodySprite;

    private float _attackRange;
    private float _currentSpeed;

    public Transform firePos1;
    public Transform firePos2;
    private static float Height = 9;

    private float lastMakeGunFireTime = 0;
    public static int initExperience = 100;
    public static float experienceRatio = 0.1f;

    #region impliment
    
    /// <summary>
    /// Facing 1 keeps the default rotation and -1 turns the unit 180 degrees about y, so the local
    /// right axis used for movement points the other way; any other value leaves the rotation
    /// unchanged. The held target is dropped because it may now lie behind.
    /// </summary>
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
        if (__direction == 1) {
            __transform.localRotation = Quaternion.Euler(Vector3.zero);
        }
        else if (__direction == -1) {
            __transform.localRotation = Quaternion.Euler(Vector3.up * 180);
        }
    }

    public override void InitData(string armyCode, int level, bool ifA)
    {
        Util.Log("Init() " + level + " " + ifA);

        // The unit stays on the ignore layer until InitGame moves it to its team layer.
        gameObject.layer = BaseData.LAYER_VALUE_IGNORE;

        __armyCode = armyCode;
        __ifA = ifA;
        __level = level;
        // Team A faces toward +x (direction 1) and the other team toward -x (-1).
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

        // Starting one interval in the past lets the first shot go at once: with an interval of 2,
        // Time.time 0.1 gives 0.1 - (-2) = 2.1, which exceeds 2.
        __lastAttackTime = -ATTACK_INTERVAL;
        if (__level > 1) SetupLevel(7);

        BuildBody();
        Vector3 bornPosition = __transform.position;
        // The spawn height is forced to Height whatever y the unit was placed at.
        bornPosition.y = Height;
        __transform.position = bornPosition;

        if (__ifA) __enermyLayer = TeamA.hitLayer;
        else __enermyLayer = TeamB.hitLayer;

        __attack = GameController.Army.GetATKFromLevel(__armyCode, __level) + GameController.Tech.GetATKAdd(__armyCode);
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level) + GameController.Tech.GetHealthAdd(__armyCode);
        __maxHealth = __health;

        enabled = true;

        // The body sprite bobs up to local y 0.5 and back over 0.7 seconds, repeating without end.
        bodySprite.DOLocalMoveY(0.5f, 0.7f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    void Update()
    {
        // With a target the unit halts and returns before the movement step, so it does not move
        // while engaged.
        if (__attackTarget)
        {
            StopWalk();
            if (Time.time - __lastAttackTime > ATTACK_INTERVAL)
            {
                Fire();
            }
            return;
        }
        else
        {
            if (__attackTarget == null && !__ifWalking)
            {
                StartWalk();
            }

            // Scanning runs only on frames that Util.RandomFrameLimit allows, so FindTarget does
            // not run every frame.
            if (Util.RandomFrameLimit())
            {
                FindTarget();
            }
        }

        if (__ifWalking && !isStopByCamp && !isForceStop)
        {
            // Translate works in local space, so after the 180 degree flip Vector3.right moves a
            // direction -1 unit toward -x.
            __transform.Translate(Vector3.right * _currentSpeed * Time.deltaTime);
        }
    }    

    //死亡
    protected override void SelfDestroy()
    {
        FxManager.MakeSoldierDieAtPoint(__transform.position);
        base.SelfDestroy();
    }

    #endregion

    #region logic

    private void FindTarget() {
        if (__attackTarget != null) return;

        Debug.DrawRay(__transform.position, __transform.TransformDirection(Vector3.right) * __direction * _attackRange, Color.red);
        // OverlapCircle returns a single enemy collider in range. It is rejected if terrain lies
        // on the line from firePos1 to it, or if it is behind the facing. For example, direction
        // -1 at x 10 accepts a target at x 3, because (3 - 10) * -1 = 7 > 0.
        Collider2D attackTargetCollider = Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if (attackTargetCollider != null) {
            if (!Physics2D.Linecast(firePos1.position, attackTargetCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN)) {
                Vector3 tarPos = attackTargetCollider.transform.position;
                if ((tarPos.x - __transform.position.x) * __direction > 0) {
                    __attackTarget = attackTargetCollider.transform;
                }
            }
        }
    }

    public void Fire() {
        // The target is released once it is out of range or inactive, and Update resumes walking
        // on a later frame.
        if (!Util.IsInAttackRange(__transform.position, __attackTarget.position, _attackRange) || !__attackTarget.gameObject.activeInHierarchy) __attackTarget = null;
        if (__attackTarget == null) return;
        // Missiles spawn only when Util.WhereThePos returns 0 for the fire point or for the
        // target; otherwise no shot is made, but the timer below still resets.
        if (Util.WhereThePos(firePos1.position) == 0
            || Util.WhereThePos(__attackTarget.position) == 0)
        {
            if (missleObj == null) {
                // The prefab is loaded once and kept in a static field shared by every BaseE3.
                missleObj = Resources.Load("Missle/E3Missle") as GameObject;
            }

            // Two pooled missiles, one from each fire point, aim at the target's current position,
            // and each carries the full __attack.
            E3Missle missile1 = ObjectPoolManager.createPooled(missleObj, firePos1.position, firePos1.rotation).GetComponent<E3Missle>();
            missile1.Init(firePos1.position, __attackTarget.position , __direction, __attack, this);

            E3Missle missile2 = ObjectPoolManager.createPooled(missleObj, firePos2.position, firePos2.rotation).GetComponent<E3Missle>();
            missile2.Init(firePos2.position, __attackTarget.position , __direction, __attack, this);

            GameController.Sound.PlaySound("Sound/4_Fire/E3", firePos1.position);
        }

        __lastAttackTime = Time.time;

        HideHealthBar(false);
    }

    #endregion
    private static GameObject missleObj = null;
}
