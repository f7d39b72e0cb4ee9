/*
 * Spawns a super weapon at a position one second after Init, then raises OnSuperSpawn with its
 * direction and name. For M1 it creates pooled bombers, with the count set by the TE10 tech level,
 * spaced 0.25 to 0.5 seconds apart. After the last bomber it plays a sound and destroys itself.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.Collections;

public enum SuperWeapon
{
	M1, 
	M2,
}
public class SuperSpawner : MonoBehaviour
{
	private SuperWeapon m_Weapon;

	public static event Action<int, string> OnSuperSpawn;

	private GameObject M1_ref;
	private int m_Direction;

	void Start()
	{
	}

	public void Init(SuperWeapon weapon, int direction, Vector3 position)
	{
		this.m_Weapon = weapon;
		transform.position = position;
		m_Direction = direction;
		Invoke("DoSpawn", 1);
	}

	void DoSpawn()
	{
		Debug.Log("Do Spawn");
		switch (m_Weapon)
		{
			case SuperWeapon.M1:
				StartCoroutine(MakeM1(GameController.Tech.GetTechLevel("TE10"), m_Direction, transform.position));
				break;
			default:
				break;
		}

		// The event is raised for every weapon, including one that has no spawn case.
		if (OnSuperSpawn != null)
		{
			OnSuperSpawn(m_Direction, m_Weapon.ToString());
		}
	}

	private void SelfDestroy()
	{
		Destroy(gameObject);
	}

	private IEnumerator MakeM1(int _level, int _direction, Vector3 tarPos)
	{
		
		if(M1_ref == null)
		{
			M1_ref = Resources.Load("Super/M1") as GameObject;
		}

		M1 bomber = null;
		// Count is ceil((level + 1) / 3) + 1: level 0 gives 2, level 3 gives 3, level 6 gives 4.
		int count = Mathf.CeilToInt((_level + 1) / 3f) + 1;
		Debug.Log(count);
		for(int i = 0; i < count; ++i)
		{
			GameObject bomberObj = ObjectPoolManager.createPooled(M1_ref,  Vector3.zero,  Quaternion.identity);
			bomber = bomberObj.GetComponent<M1>();
			if(i != 0)
			{
				// tarPos is changed in place, so each bomber's offset of -5 to 4 adds to the
				// offsets before it.
				tarPos.x += UnityEngine.Random.Range(-5, 5);
				tarPos.y += UnityEngine.Random.Range(-5, 5);
			}
			bomber.Init(_level, _direction, tarPos);
			yield return new WaitForSeconds(UnityEngine.Random.Range(0.25f, 0.5f));
		}
		SoundManager.Instance.playSound(Resources.Load("Sound/4_Fire/M1_M2_Fall") as AudioClip);
		SelfDestroy();
	}

	/// <summary>
	/// Only kills pay: direction 1 earns exp and gold. GameManager counts the units killed and lost,
	/// as it does for every death.
	/// </summary>
	public static void ControlHitInfo(BeHitInfo _hitOtherInfo, int _weaponDir, Vector3 happenPos)
	{
		if (!_hitOtherInfo.isKill)
		{
			return;
		}

		if (_weaponDir == 1)
		{
			GameController.Game.AddExp(_hitOtherInfo.exp);
			GameController.Game.AddGold(_hitOtherInfo.gold);
		}
	}

}
