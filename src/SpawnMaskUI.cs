using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

/// <summary>
/// Overlay shown while the player picks where a super weapon strikes: the next tap on the
/// battlefield spawns it there, hides the overlay and raises OnSpawnEnd.
/// </summary>
public class SpawnMaskUI : MonoBehaviour
{
    public static event Action<SuperWeapon> OnSpawnEnd;

    private SuperWeapon m_Weapon;

    public void Init(SuperWeapon weapon)
    {
        m_Weapon = weapon;
        gameObject.SetActive(true);
    }

    void OnEnable()
    {
        EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
    }

    void OnDisable()
    {
        EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
    }

    void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        Vector3 pos = Camera.main.ScreenToWorldPoint(gesture.position);
        pos.z = 0;
        GameObject spawnObj = Instantiate(Resources.Load("Super/SuperSpawner")) as GameObject;
        spawnObj.GetComponent<SuperSpawner>().Init(m_Weapon, 1, pos);
        gameObject.SetActive(false);
        if (OnSpawnEnd != null)
        {
            OnSpawnEnd(m_Weapon);
        }
    }
}
