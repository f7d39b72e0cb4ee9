/*
 * A singleton that holds fixed pools of long bullets, short bullets and muzzle-flash sprites, all
 * created inactive under this object in Awake. SparkOne takes the first inactive bullet from the
 * chosen pool and initialises it; if all pollSize bullets are active, no shot is made. SparkMany
 * spreads n such shots over a coroutine with random gaps of 0.1 to 0.15 s.
 */
using UnityEngine;
using System.Collections;

public class BulletManager : MonoBehaviour {
	static BulletManager instance; 
	
	public Bullet shortBulletRef;
    public Bullet longBulletRef;
    /// <summary>
    /// Read only in Awake, so changing it later does not resize the pools.
    /// </summary>
    public int pollSize = 10;

    private Bullet[] longBulletArr;
    private Bullet[] shortBulletArr;


	public SpriteRenderer gunFireRef,bulletExploPref;
	SpriteRenderer[] gunFireArr;
	
	public static BulletManager Instance
	{
		get {
			// When the field is empty, the scene is searched first; if nothing is found, a new
			// empty object gets the component.
			if(!instance)
			{
				instance = FindObjectOfType(typeof(BulletManager)) as BulletManager;
				if (!instance)
				{
					var obj = new GameObject("BulletManager");
					instance = obj.AddComponent<BulletManager>();
				}
			}
			
			return instance;
		}
	}

	void Awake()
    {
        longBulletArr = new Bullet[pollSize];
        shortBulletArr = new Bullet[pollSize];
        gunFireArr = new SpriteRenderer[pollSize];

        Bullet bullet = null;
        for (int i = 0; i < pollSize; i++)
		{
			bullet = Instantiate<Bullet>(longBulletRef);
			bullet.transform.parent = transform;
			bullet.transform.localPosition = Vector3.zero;
			bullet.gameObject.SetActive(false);
            longBulletArr[i] = bullet;

		}
        for (int i = 0; i < pollSize; i++)
        {
            bullet = Instantiate<Bullet>(shortBulletRef);
            bullet.transform.parent = transform;
            bullet.transform.localPosition = Vector3.zero;
            bullet.gameObject.SetActive(false);
            shortBulletArr[i] = bullet;

        }
		SpriteRenderer gunFire = null;
		for (int i = 0; i < pollSize; i++)
		{
			gunFire = Instantiate<SpriteRenderer>(gunFireRef);
			gunFire.transform.parent = transform;
			gunFire.transform.localPosition = Vector3.zero;
			gunFire.gameObject.SetActive(false);
			gunFireArr[i] = gunFire;
		}
	}
	void OnDestroy()
	{
		longBulletArr = null;
        shortBulletArr = null;
		longBulletRef = null;
        shortBulletRef = null;
		// Clearing the static reference makes the next Instance access search again.
		instance = null;
	}
	
	public void SparkMany(bool _ifShortBullet, GameObject _owner, GameObject _target, Vector3 _startPos, Vector3 _endPos, Quaternion _quat,int n, int _power)
	{
		StartCoroutine(SparkManyBullet(_ifShortBullet, _owner, _target, _startPos, _endPos, _quat, n, _power));
	}

    IEnumerator SparkManyBullet(bool _ifShortBullet, GameObject _owner, GameObject _target, Vector3 _startPos, Vector3 _endPos, Quaternion _quat, int n, int _power)
	{
		for (int i = 0; i < n; i++)
		{
			SparkOne(_ifShortBullet, _owner, _target, _startPos, _endPos, _quat, _power);
			yield return new WaitForSeconds(Random.Range(0.1f,0.15f));
		}
	}

	public void SparkOne(bool _ifShortBullet, GameObject _owner, GameObject _target, Vector3 _startPos, Vector3 _endPos, Quaternion _quat, int _power)
	{
        Bullet[] pool = null;
	    if (_ifShortBullet)
	    {
	        pool = shortBulletArr;
	    }
	    else
	    {
	        pool = longBulletArr;
	    }
		Bullet bullet = null;
		for (int i = 0; i < pollSize; i++)
		{
			// activeSelf marks a bullet as in use. Bullet deactivates itself when it finishes,
			// which returns it to the pool.
			if(!pool[i].gameObject.activeSelf){
			    bullet = pool[i];
				bullet.Init(_owner, _target, _startPos, _endPos, _quat, _power);
			    // DestroyBullet reads this flag to choose between the white and the yellow
			    // explosion.
			    bullet.ifShortBullet = _ifShortBullet;
				return;
			}
		}
	}

	public void MakeGunFire(Vector3 exploPosition, Quaternion quat, float scale, int dir)
	{
		for (int i = 0; i < gunFireArr.Length; i++)
		{
			// The first free flash is placed one unit along negative z from the given point.
			if(!gunFireArr[i].gameObject.activeSelf){
				gunFireArr[i].gameObject.SetActive(true);
				gunFireArr[i].transform.position = exploPosition-Vector3.forward;
				gunFireArr[i].transform.rotation = quat;
				return;
			}
		}
	}
	/// <summary>
	/// Deactivating a flash returns it to the free set that MakeGunFire scans.
	/// </summary>
	void RecycleSprite(SpriteRenderer gunFire)
	{
		gunFire.gameObject.SetActive(false);
	}
}
