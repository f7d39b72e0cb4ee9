/*
 * Building tuning asset; GetUpgradeGems turns one level's upgrade seconds into a gem cost.
 */
using UnityEngine;

public class BuildingData:ScriptableObject
{
	public string buildingCode;
	public bool unlockLevel;
	public string[] buildingRequired;
	public int[] petrolRequired;
	public int[] goldRequired;
	public int[] upgradeSecond;

	public int GetUpgradeGems(int level)
    {
        // Levels past the end of the table use its last entry, so high levels stay in range.
        if (level > upgradeSecond.Length - 1)
            level = upgradeSecond.Length - 1;

		return Utils.GetSpeedUpGems(upgradeSecond[level]/60.0f);
    }
}
