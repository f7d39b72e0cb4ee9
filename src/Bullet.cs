/*
 * A straight-flying tracer that travels along its local right toward an end point at a fixed
 * speed. After the time that distance takes, it reports a hit through the owner's BaseBody and
 * shows an explosion. Init works out the rotation, flip and lifetime, and Update moves the bullet
 * while isMoving is set. DestroyBullet deactivates it so BulletManager can reuse it.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	
	int direction;
	public bool ifShortBullet;
	bool isMoving;
	Transform _transform;
	SpriteRenderer _sprite;
	GameObject owner;
	GameObject target;
	int power;
    static float moveSpeed = 80 * BaseData.BASESPEED;
    Vector3 endPos;

	void Awake(){
		_transform = transform;
		gameObject.layer = BaseData.LAYER_VALUE_MISSILE;
		// The 3D physics components are removed, so the bullet never collides; hits come only from
		// the timer.
		Destroy (GetComponent<Rigidbody>());
		Destroy (GetComponent<BoxCollider>());
	}
	
	public void Init(GameObject _owner, GameObject _target, Vector3 _startPos, Vector3 _endPos, Quaternion _quat, int _power){
        // With equal x the direction cannot be chosen, so the bullet stays inactive and unused.
        if (_startPos.x == _endPos.x) return;
        // The integer Random.Range excludes its upper bound, so the y jitter is one of -2, -1, 0
        // or 1.
        _endPos.y += Random.Range(-2, 2);
        endPos = _endPos;
		owner = _owner;
		target = _target;
		power = _power;
		_sprite = GetComponent<SpriteRenderer>();

		direction = _endPos.x > _startPos.x ? 1 : -1;
		
		_transform.position = _startPos;
		_transform.rotation = _quat;
		
		float angle;
		if(direction == 1)
		{
			angle = ((_endPos.y-_startPos.y> 0? 1:-1) * direction * Vector3.Angle(_endPos-_startPos, direction*_transform.right) );
			_sprite.flipX = false;
		}
		else
		{
			angle = ((_endPos.y-_startPos.y> 0? 1:-1) * -direction * Vector3.Angle(_endPos-_startPos, direction*_transform.right) );
			_sprite.flipX = true;
		}
		
		_transform.Rotate(0, 0, direction * angle);
		
		gameObject.SetActive(true);
		// A start point already at or past the end explodes at once instead of moving.
		if(direction*(_transform.position.x-endPos.x)>=0)
		{
			FxManager.MakeWhiteExploAtPoint(endPos);
			DestroyBullet();
		}
		else
		{
			isMoving = true;
			float distance = Vector3.Distance(_transform.position,_endPos);
			// The lifetime is distance over speed; for example, 10 units at a speed of 20 gives
			// 0.5 s.
			float moveTime = distance / moveSpeed;
            Invoke("DestroyBullet",moveTime);
		}
	}
	
	void Update(){
		if(isMoving){
			_transform.Translate( ( (float)direction * Vector3.right ) * Time.deltaTime * moveSpeed);
		}
	}
	
	void DestroyBullet(){
		// Damage is applied only if the owner and target still exist, wherever the bullet ends up.
		if(owner != null && target != null){
			owner.GetComponent<BaseBody>().SimulateBulletHit(target.GetComponent<BaseBody>(),1,power);
		}		
		if(ifShortBullet)
			FxManager.MakeWhiteExploAtPoint(_transform.position);
		else
			FxManager.MakeYellowExploAtPoint(_transform.position);
		gameObject.SetActive (false);
		isMoving = false;
	}
}
