/*
 * A pooled missile that lobs in a high arc toward a target at 120 units per second and explodes in
 * a radius of 6 when it lands. Init copies attack and team from the owner, calls BuildBody to set
 * the enemy layer and mirror the sprite, then starts a DOTween Catmull-Rom path. The path's
 * midpoint is lifted by 1.6 times the height gap. Update turns the sprite along its motion each
 * frame.
 */
using UnityEngine;
using DG.Tweening;

public class T4Missle : BaseMissle
{
	public static byte EXPLO_RANGE = 6;

	public Vector3 targetVec;
	private static int _MOVE_SPEED = 120;

	private Vector3 prevVec;

	public override void Init(Vector3 startPos, Vector3 targetVec,int direction, int attack,BaseBody _owner)
	{
		__ownerBaseBody = _owner;
		maxHitCnt = 2;
		beHitInfo.ResetInfo();
		// Clearing hit state first means even a missile pooled away for lacking an owner is reset.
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
		__ifA = __ownerBaseBody.__ifA;
		
		BuildBody();
		
		Vector3 mid = new Vector3((targetVec.x + __transform.position.x) * 0.5f,(targetVec.y + __transform.position.y) * 0.5f,targetVec.z);
		// Example: start (0,0), target (12,6) gives a mean of (6,3); y rises by 6*1.6=9.6 to 12.6,
		// and x drops by 2 to 4, giving a tall arc.
		mid.y += Mathf.Abs(targetVec.y - __transform.position.y)*1.6f;
		if ((targetVec.x-__transform.position.x)*(targetVec.y-__transform.position.y)>0)
			mid.x -= Mathf.Abs(targetVec.x - __transform.position.x)/6f;
		else
			mid.x += Mathf.Abs(targetVec.x - __transform.position.x)/6f;
		
		Vector3[] controlPoints = {__transform.position,mid,targetVec};
		// Second argument is speed, not duration, because of SetSpeedBased.
		transform.DOPath(controlPoints,_MOVE_SPEED,PathType.CatmullRom).SetSpeedBased().SetEase(Ease.Linear).
			OnComplete(MakeRangeExplosion);
		
		// Seeding prevVec stops the first Update from rotating against a position left over from
		// an earlier flight.
		prevVec = __transform.position;
	}

	
	void Update()
	{
		if(prevVec != transform.position)
		{
			float offsetX = this.__transform.position.x - prevVec.x;
			float offsetY = 0;
			float slope = 0;
			if(offsetX != 0)
			{
				offsetY = __transform.position.y - prevVec.y;
				slope = offsetY / offsetX;
			}
			// Atan keeps the angle within ±90 degrees; the x mirror set in BuildBody is what flips
			// the sprite for the other team.
			float angle = Mathf.Atan(slope) * Mathf.Rad2Deg;
			this.__transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));
			prevVec = __transform.position;
		}
	}
	
	public override void BuildBody()
	{
		if(__ifA)
		{
			__enermyLayer = TeamA.hitLayer;
			__transform.localScale = Vector3.one;
		}
		else
		{
			__enermyLayer = TeamB.hitLayer;
			// Team B missiles are mirrored on x, while team A ones are set back to normal scale,
			// since pooled objects keep their last scale.
			__transform.localScale = new Vector3(-1,1,1);
		}
	}
}
