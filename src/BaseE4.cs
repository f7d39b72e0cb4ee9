/*
 * Drives a ground unit that walks along its facing and, once it finds an enemy ahead within range,
 * charges at double speed and explodes on reaching it. InitData must run before InitGame, which
 * relies on the team, level, code and interval that InitData stores. Update switches from scanning
 * to charging through isActivated. Attack ends the unit by playing an explosion and calling
 * SelfDestroy. This happens either within 5 units of the target or on collision with an object on
 * the enemy team layer.
 */
using UnityEngine;

public class BaseE4 : BaseLandBody {
    public float ATTACK_INTERVAL;

    private float _attackRange;
    private float _currentSpeed;

    private float lastMakeGunFireTime = 0;

    private static GameObject missleObj = null;

    [SerializeField]
    private bool isActivated = false;

    #region impliment

    /// <summary>
    /// Direction 1 keeps the default rotation and -1 turns the unit 180 degrees about y; the target
    /// is dropped because the charge only runs along the facing.
    /// </summary>
    public override void ResetDirection( int dir )
    {
        __direction = dir;
        if (__direction == 1) {
            __transform.localRotation = Quaternion.Euler( Vector3.zero );
        }
        else if (__direction == -1) {
            __transform.localRotation = Quaternion.Euler( Vector3.up * 180 );
        }
        __attackTarget = null;
    }

    public void BuildBody() {
        if (__direction == 1) {
            __transform.localRotation = Quaternion.Euler( Vector3.zero );
        }
        else if (__direction == -1) {
            __transform.localRotation = Quaternion.Euler( Vector3.up * 180 );
        }
    }

    public override void InitData( string armyCode, int level, bool ifA )
    {
        Util.Log( "Init() " + level + " " + ifA );

        // The unit stays on the ignore layer until InitGame assigns the team layer.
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

        _currentSpeed = BaseData.BASESPEED * GameController.Army.GetSpeedFromLevel( __armyCode, __level );
        _attackRange = BaseData.BASERANGE * GameController.Army.GetRangeFromLevel( __armyCode, __level );
        __armorType = (byte)GameController.Army.GetArmorType( __armyCode );
        __attackType = (byte)GameController.Army.GetATKType( __armyCode );
        ATTACK_INTERVAL = GameController.Army.GetATKIntervalFromLevel( __armyCode );

        base.InitData( armyCode, level, ifA );
    }

    public override void InitGame()
    {
        // The unit is tagged with GROUND_TAG, whereas the air units in this code use SKY_TAG.
        gameObject.tag = BaseData.GROUND_TAG;
        gameObject.layer = !__ifA ? BaseData.LAYER_VALUE_B : BaseData.LAYER_VALUE_A;

        // This unit only attacks by exploding, and nothing reads its attack time.
        __lastAttackTime = -ATTACK_INTERVAL;
        if ( __level > 1 ) SetupLevel( 7 );

        BuildBody();

        if (__ifA) __enermyLayer = TeamA.hitLayer;
        else __enermyLayer = TeamB.hitLayer;
        
        __attack = GameController.Army.GetATKFromLevel(__armyCode, __level) + GameController.Tech.GetATKAdd(__armyCode);
        __health = GameController.Army.GetHealthFromLevel(__armyCode, __level) + GameController.Tech.GetHealthAdd(__armyCode);
        __maxHealth = __health;

        enabled = true;
    }

    void Update()
    {
        //begin target
        if (__attackTarget && !isActivated)
        {
            Activate();
            return;
        }
        else//no target, keep going
        {
            //if last time no target & stop now, back to walk
            if (__attackTarget == null && !__ifWalking && !isForceStop)
            {
                StartWalk();
            }

            //when no target, scan
            if (__attackTarget == null)
            {
                if (Util.RandomFrameLimit())
                {
                    FindTarget();
                }
            }
        }

        if (__ifWalking && !isStopByCamp && !isForceStop)
        {
            // While charging, the unit moves at twice its walking speed; with _currentSpeed 3 it
            // covers 6 units a second.
            if (__attackTarget != null && isActivated)
            {
                __transform.Translate(Vector3.right * _currentSpeed * 2 * Time.deltaTime);
                // Within 5 units of the target, measured as a 3D distance including z, the unit
                // stops and detonates.
                if ( Vector3.Distance( __transform.position, __attackTarget.position ) < 5f)
                {
                    StopWalk();
                    Attack();
                }
            }
            else
            {
                // isActivated is never cleared. If the target is lost, the unit walks at normal
                // speed and rescans, and a new target resumes the charge without passing through
                // Activate.
                __transform.Translate(Vector3.right * _currentSpeed * Time.deltaTime);
            }
        }

    }

    public override void StartWalk()
    {
        // Plays the sprite animation on this GameObject if one is attached, then lets the base
        // class resume walking.
        if (gameObject.GetComponent<LegacyAnimateSpriteRenderer>() != null)
        {
            gameObject.GetComponent<LegacyAnimateSpriteRenderer>().Play();
        }
        base.StartWalk();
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
        // The range check, a terrain line of sight from the unit's own position, and the facing
        // test must all pass before a target is kept.
        Collider2D attackTargetCollider = Physics2D.OverlapCircle(__transform.position, _attackRange, __enermyLayer);
        if (attackTargetCollider != null) {
            // Only a target ahead in the facing direction starts a charge, since the charge runs
            // along the facing.
            if (!Physics2D.Linecast(__transform.position, attackTargetCollider.transform.position, BaseData.SCAN_LAYER_TERRAIN)
                && (attackTargetCollider.transform.position.x - __transform.position.x) * __direction > 0) {
                __attackTarget = attackTargetCollider.transform;
            }
        }
    }    

    private void Activate() {
        // Does nothing without a target, so isActivated is only set once a charge has something to
        // chase.
        if (__attackTarget == null) return;
        isActivated = true;
    }

    private void Attack()
    {
        // The explosion effect plays at the current position, then SelfDestroy adds the death
        // effect and hands over to the base cleanup.
        FxManager.MakeYellowExploAtPoint(__transform.position);
        SelfDestroy();
    }

    #endregion

    #region calback

	protected void OnCollisionEnter2D(Collision2D collision) {
        base.OnCollisionEnter2D(collision);
		// The hit layer is the opposing team's layer: LAYER_VALUE_B for team A and LAYER_VALUE_A
		// otherwise. Touching any body on that layer detonates the unit even when it is not
		// charging.
		int myHitLayer = !__ifA ? BaseData.LAYER_VALUE_A : BaseData.LAYER_VALUE_B;
		if (collision.gameObject.layer == myHitLayer) {
            //sometimes at the border, stop
            StopWalk();
            Attack();
        }
	}

    #endregion
}
