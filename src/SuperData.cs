/*
 * Unity asset holding a super weapon's attack, speed, range, cooldown, prices, upgrade times and
 * unlock level.
 */
using UnityEngine;

public class SuperData : ScriptableObject {
    public SuperWeapon superCode;
    public int initAttack;
    public int speed;
    public int range;
    public float coolDownSeconds;
    public Price buyPrice;
    public Price[] upgradePrice;
    public int[] upgradeSeconds;    //升级时间
    public int unlockLevel;
}
