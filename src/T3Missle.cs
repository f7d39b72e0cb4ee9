/*
 * A pooled missile that flies from launch to target at 160 units per second and explodes in a
 * radius of 5 on arrival. Init takes attack and team from the owner and starts a DOTween
 * Catmull-Rom path. Update rotates the sprite toward its frame-to-frame movement.
 */
using UnityEngine;
using DG.Tweening;

public class T3Missle : BaseMissle {

	public static byte EXPLO_RANGE = 5;

	public Vector3 targetVec;
	private static int _MOVE_SPEED = 160;
	
	private Vector3 prevVec;

	public override void Init(Vector3 startPos, Vector3 targetVec,int direction, int attack,BaseBody _owner)
	{
		// The owner is stored and hit state cleared before the null check, so a discarded missile
		// returns to the pool reset.
		__ownerBaseBody = _owner;
		maxHitCnt = 2;
		beHitInfo.ResetInfo();
		isExploded = false;

		if (_owner == null)
		{
			ObjectPoolManager.destroyPooled(this.gameObject);
			return;
		}
		
		__attack = attack;
		__direction = direction;
		__exploRange = EXPLO_RANGE;
		
		__ownerAttackType = _owner.__attackType;
		// __ifA has to be set before BuildBody, which picks the enemy hit layer from it.
		__ifA = __ownerBaseBody.__ifA;
		
		BuildBody();
		
		// Plain average of start and target with no offset, so the middle point lies on the
		// straight segment and adds no bend.
		Vector3 mid = new Vector3((targetVec.x + __transform.position.x) * 0.5f,(targetVec.y + __transform.position.y) * 0.5f,targetVec.z);
		
		Vector3[] controlPoints = {__transform.position,mid,targetVec};
		// Speed-based tween with linear easing moves at a constant rate, and MakeRangeExplosion
		// runs only once the whole path completes.
		transform.DOPath(controlPoints,_MOVE_SPEED,PathType.CatmullRom).SetSpeedBased().SetEase(Ease.Linear).OnComplete(MakeRangeExplosion);
		
		prevVec = __transform.position;
	}

	void Update()
	{
		if(prevVec != transform.position)
		{
			// Slope from the last two positions; if x did not change, slope stays 0 so the
			// division never divides by zero.
			float offsetX = this.__transform.position.x - prevVec.x;
			float offsetY = 0;
			float slope = 0;
			if(offsetX != 0)
			{
				offsetY = __transform.position.y - prevVec.y;
				slope = offsetY / offsetX;
			}
			float angle = Mathf.Atan(slope) * Mathf.Rad2Deg;
			this.__transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
			prevVec = __transform.position;
		}
	}
	
	public override void BuildBody()
	{
		if(__ifA)
			__enermyLayer = TeamA.hitLayer;
		else
			__enermyLayer = TeamB.hitLayer;
	}
}
