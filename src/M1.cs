/*
 * Flies one pooled bomber at a fixed height toward a target and blasts every enemy body in range.
 * Init sets side, stats and facing, then either flies straight to 500 units short of the target or
 * skips that leg. AimAtTarget then puts it 800 units short and runs a path through a point 400
 * short down to the target. MakeExplosion fires at path end or on terrain contact, deals damage
 * once, and returns the object to the pool half a second later.
 */
using UnityEngine;
using DG.Tweening;

public class M1 : MonoBehaviour
{
	private int attackLayer;
	private int attackType;
	private float _attackRange = 60;
	private float attack;
	public const int flyHeight = 80;

	private int _direction;
	private Vector3 _tarPos;
	private float moveSpeed;

	private Transform _transform;
	private Vector3[] movePath;
	private Vector3 prePos;
	private Quaternion endRo;
	private SpriteRenderer sprite;

	private bool isExploded = false;

	BeHitInfo beHitInfo = new BeHitInfo();

	private void Awake()
	{
		_transform = transform;
		sprite = GetComponent<SpriteRenderer>();
	}

	public void Init(int level, int dir, Vector3 targetPosition)
	{
		beHitInfo.ResetInfo();
		_direction = dir;
		_tarPos = targetPosition;
		BuildBody();
		// Direction 1 hits objects on SCAN_LAYER_B; any other direction hits SCAN_LAYER_A.
		attackLayer = _direction != 1 ? BaseData.SCAN_LAYER_A : BaseData.SCAN_LAYER_B;
		attackType = BaseData.ATTACK_TYPE_Z;
		SuperData superData = GameController.Data.GetSuperTemplate(SuperWeapon.M1);
		int initAttackVal = superData.initAttack;
		moveSpeed = superData.speed;
		_attackRange = superData.range;
		// Attack grows by 10% of the base per level: base 100 at level 3 gives 100 + 30 = 130.
		attack = initAttackVal + initAttackVal * level * 0.1f;

		isExploded = false;
		// A reused pooled object may still have a Recycle pending from its last explosion, which
		// would otherwise pull the new flight back to the pool.
		CancelInvoke("Recycle");
		float startPosX;
		if(_direction == 1)
		{
			startPosX = TeamA.Instance.transform.position.x;
		}
		else
		{
			startPosX = TeamB.Instance.transform.position.x;
		}

		Vector3 moveInlineEndPos = new Vector3(_tarPos.x + -_direction * 500, flyHeight, _tarPos.z);

		// The straight leg is flown only when its end lies ahead of the start in the flight
		// direction. With direction 1 and target x 1000 the leg ends at 500, so a base at x 200
		// flies 200 to 500, while a base at x 700 goes straight to AimAtTarget.
		if((moveInlineEndPos.x - startPosX) * _direction >= 0)
		{
			MoveInLine(new Vector3(startPosX, flyHeight, _tarPos.z), moveInlineEndPos);
		}
		else
		{
			AimAtTarget();
		}
	}

	public void MoveInLine(Vector3 startPos, Vector3 endPos)
	{
		_transform.position = startPos;
		_transform.DOMove(endPos, moveSpeed).SetSpeedBased().SetEase(Ease.Linear).OnComplete(AimAtTarget);

	}

	public void AimAtTarget()
	{
		_transform.position = new Vector3(_tarPos.x + -_direction * 800, flyHeight, _tarPos.z);
		Vector3 diveStartPos = new Vector3(_tarPos.x -_direction * 400, flyHeight, _tarPos.z);
		movePath = new Vector3[]{_transform.position, diveStartPos, _tarPos};
		transform.DOPath(movePath, moveSpeed, PathType.Linear, PathMode.Sidescroller2D, 10)
			.SetSpeedBased().OnComplete(MakeExplosion);
		prePos = _transform.position;
	}

	private void BuildBody()
	{

		if(_direction == 1)
		{
			_transform.localScale = Vector3.one;
		}
		else
		{
			_transform.localScale = new Vector3(-1, 1, 1);
		}

		Hide(false);
	}

	public void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.layer == BaseData.LAYER_VALUE_TERRAIN )
		{
			MakeExplosion();
			return;
		}
	}

	private void MakeExplosion()
	{
		if(isExploded)
			return;
		
		// Set first, so a later touch does not explode the bomber again. The flight is killed, not
		// completed, so the blast is where the bomber is, not at the path's end.
		isExploded = true;
		Hide(true);
		transform.DOKill(false);
		FxManager.MakeYellowExploAtPoint(_transform.position);
		FxManager.MakeMissleExploSound(_transform.position);
		FxManager.ShakeCamera();
		Collider2D[] cols = Physics2D.OverlapCircleAll(_transform.position, _attackRange, attackLayer);
		BaseBody body = null;
		int damage = 0;
		if(cols.Length > 0)
		{
			
			foreach(Collider2D col in cols)
			{
				body = col.gameObject.GetComponent<BaseBody>();
				if(body != null)
				{
					// Damage is the attack scaled by the ratio for this attack and armor pair,
					// truncated to an int; a "D1" body then takes a quarter, so 120 becomes 30.
					damage = (int)(BaseData.REAL_ATTACK_RATIO[attackType + body.__armorType] * attack);
					if(body.__armyCode == "D1")
					{
						damage = Mathf.RoundToInt(damage * 0.25f);
					}
					body.BeHit(damage, ref beHitInfo);
					SuperSpawner.ControlHitInfo(beHitInfo, _direction, _transform.position);
					// One info object serves every body, so clearing it after each hit keeps kills
					// and rewards reported per body.
					beHitInfo.ResetInfo();
				}
			}
		}
		Invoke("Recycle", 0.5f);

	}

	void Update()
	{
		Vector3 curPos = _transform.position;
		if(curPos != prePos)
		{
			float deltaX = curPos.x - prePos.x;
			float tan = 0;
			if(deltaX != 0)
			{
				tan = (curPos.y - prePos.y) / deltaX;
			}
			// 计算夹角
			float angle = Mathf.Atan(tan) * 57.29578f;
			transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
		}
		prePos = _transform.position;
	}

	private void Hide(bool isHide)
	{
		sprite.enabled = !isHide;
	}

	private void Recycle()
	{
		ObjectPoolManager.destroyPooled(gameObject);
	}
}
