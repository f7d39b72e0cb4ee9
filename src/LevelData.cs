/*
 * Level configuration asset whose field defaults cover enemy spawning, goals, and weighted tables
 * for extra level and group amount.
 */
using UnityEngine;

public class LevelData:ScriptableObject
{
	public string enermyName;
	public MAP_ICON mapIcon;
	public MAP gameMap = MAP.RANDOM;
	public GameMode gameMode;

	public int MAX_ENERMY_CNT = 5;
	public int enermyFirstSpawnTime = 30;
	public int enermySpawnInterval = 30;
	public int superWeaponSpawnInterval = 50;
	public int killRequired;
	public int timeRequired;
	public int lostRequired;
	public int baseLevel = 1;
	public byte[] levelAdd = new byte[3]{0, 1, 2};
	/// <summary>
	/// Weights pair with levelAdd by index; the defaults sum to 100.
	/// </summary>
	public int[] levelAddRatio = new int[3] {84, 15, 1};
	
	public string[] enermyGroups = new string[1]{"E1,E2"};
	public int[] cntInGroup = new int[1]{2};
	public int[] amount = new int[4] { 1, 2, 3, 4 };
	/// <summary>
	/// Weights pair with amount by index; the defaults also sum to 100, and the last weight is
	/// zero.
	/// </summary>
	public int[] amountRatio = new int[4] { 77, 20, 3, 0 };
	public int amountAddProb1Camp = 3;
	public string[] initCampEnermyGroup = new string[0];
	public string[] superWeaponGroups = new string[0];
	public int[] cntInSuperGroup = new int[0];
}
