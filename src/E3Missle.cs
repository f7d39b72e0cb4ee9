/*
 * A pooled missile that arcs from its launch point to a target and explodes in a radius of 4 when
 * it arrives. Init resets per-flight state, takes its attack and team from the owning body, and
 * starts a speed-based DOTween path along a Catmull-Rom curve. The curve runs through a midpoint
 * pushed up and sideways. Update then turns the sprite each frame to follow the direction it
 * moved.
 */
using UnityEngine;
using DG.Tweening;

public class E3Missle : BaseMissle
{
	public static byte EXPLO_RANGE = 4;

	public Vector3 targetVec;
	private static int _MOVE_SPEED = 135;

	private Vector3 prevVec;

	public override void Init(Vector3 startPos, Vector3 targetVec,int direction, int attack,BaseBody _owner)
	{
		// Hit state is reset before the owner check, so a missile sent straight back to the pool
		// still goes back cleared.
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
		// Team must be copied before BuildBody, which reads __ifA to choose the enemy layer.
		__ifA = __ownerBaseBody.__ifA;
		
		BuildBody();
		
		// Example: start (0,0), target (12,6) gives a mean of (6,3); y rises by 6/6=1 to 4, and
		// the product 12*6 is positive, so x drops by 12/6=2, giving (4,4).
		Vector3 mid = new Vector3((targetVec.x + __transform.position.x) * 0.5f,(targetVec.y + __transform.position.y) * 0.5f,targetVec.z);
		mid.y += Mathf.Abs(targetVec.y - __transform.position.y)/6f;
		if ((targetVec.x-__transform.position.x)*(targetVec.y-__transform.position.y)>0)
			mid.x -= Mathf.Abs(targetVec.x - __transform.position.x)/6f;
		else
			mid.x += Mathf.Abs(targetVec.x - __transform.position.x)/6f;
		
		Vector3[] controlPoints = {__transform.position,mid,targetVec};
		// With SetSpeedBased, _MOVE_SPEED is read as units per second rather than a duration, so
		// longer shots take longer to fly.
		transform.DOPath(controlPoints,_MOVE_SPEED,PathType.CatmullRom).SetSpeedBased().SetEase(Ease.Linear).
			OnComplete(MakeRangeExplosion);
		
		// Seeding prevVec with the start position stops the first Update from comparing against a
		// stale position from an earlier use of the pooled object.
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
			// Atan of the slope keeps the angle between -90 and 90 degrees, and purely vertical
			// moves (offsetX 0) give slope 0 and angle 0.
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
