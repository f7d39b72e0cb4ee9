/*
 * Saved state of one building: its level, an upgrade timer, and a petrol store that fills with
 * wall-clock time since the last collect. A non-positive upgradeTimeLeft marks no upgrade, and
 * FinishBuilding sets it back to that state. Collect amounts are recomputed from DateTime.Now on
 * every call, using the level's rate and capacity from BaseData. RefreshCollect and FillCollect
 * only move lastCollectTime, which empties or fills the store.
 */
using UnityEngine;
using System;

[Serializable]
public class BuildingSaveData
{
    public string buildingCode;
    public bool isLocked;
    public int buildingLevel;
    public DateTime upgradeStartTime;
    /// <summary>
    /// Seconds the upgrade takes from upgradeStartTime; zero or below means no upgrade is running.
    /// </summary>
    public float upgradeTimeLeft;
    public DateTime lastCollectTime;

    public BuildingSaveData(string _buildingCode)
    {
        buildingCode = _buildingCode;
        buildingLevel = 1;
        // Setting -1 starts the building idle, so IsBuilding is false until an upgrade time is
        // stored.
        upgradeTimeLeft = -1;
        upgradeStartTime = DateTime.Now;
        lastCollectTime = DateTime.Now;
    }

    public bool IsBuilding()
    {
        if (upgradeTimeLeft <= 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Compares elapsed seconds with the stored upgrade time.
    /// </summary>
    public bool IsFinishBuilding()
    {
        TimeSpan tsRange = DateTime.Now.Subtract(upgradeStartTime);
        if (tsRange.TotalSeconds >= upgradeTimeLeft)
            return true;
        else
            return false;
    }

    public void FinishBuilding()
    {
        upgradeTimeLeft = -1;
    }

    public bool CanCollect()
    {
        if (GetCollectVal() > Constant.MIN_COLLECT_VAL && !IsBuilding())
            return true;
        else
            return false;
    }

    public int GetCollectVal()
    {
        float speed = BaseData.GetPetrolCollectBaseSpeed(buildingLevel);
        // Whole elapsed seconds are multiplied by the level's rate and then capped at capacity;
        // e.g. 90.7 s at 0.5 per second gives 45.
        int val = Mathf.RoundToInt((int)DateTime.Now.Subtract(lastCollectTime).TotalSeconds * speed);
        if (val > BaseData.GetPetrolCapacity(buildingLevel))
            val = BaseData.GetPetrolCapacity(buildingLevel);

        return val;
    }

    public float GetCollectScale()
    {
        int val = GetCollectVal();
        int max = BaseData.GetPetrolCapacity(buildingLevel);
        // The full check comes first, so when the capacity is below three times the minimum, a
        // full store still gets 1.3.
        if (val >= max)
            return 1.3f;
        else if (val >= Constant.MIN_COLLECT_VAL * 3)
            return 1f;
        else
            return 0.75f;
    }

    public int GetCollectLeft()
    {
        int total;
        float speed = BaseData.GetPetrolCollectBaseSpeed(buildingLevel);
        total = Mathf.RoundToInt((int)DateTime.Now.Subtract(lastCollectTime).TotalSeconds * speed);
        // This uses the uncapped total, so the result would go negative once the store is full; it
        // is clamped to zero.
        int left = BaseData.GetPetrolCapacity(buildingLevel) - total;
        if (left < 0)
            left = 0;
        return left;
    }

    public void RefreshCollect()
    {
        Debug.Log("DoCollect() " + GetCollectVal());
        lastCollectTime = DateTime.Now;
    }

    public int GetCollectGems()
    {
        // Gem cost rises in steps with the space left; e.g. 150 left costs 18, and 300 or more
        // costs 36.
        int left = GetCollectLeft();
        // 12
        if (left < 100)
            return 12;
        // 18
        else if(left < 200)
            return 18;
        // 25
        else if(left < 300)
            return 25;
		// 36
		else
			return 36;
    }

    public void FillCollect()
    {
        // Backdating by five days makes the next GetCollectVal accrue over that span, capped at
        // capacity.
        lastCollectTime = DateTime.Now.AddDays(-5);
    }

    public int GetSpeedUpGems()
    {
        // Prices the seconds still to run, converted to minutes; e.g. 600 s total with 240 elapsed
        // is priced as 6 minutes.
        return Utils.GetSpeedUpGems((upgradeTimeLeft - (float)DateTime.Now.Subtract(upgradeStartTime).TotalSeconds) / 60.0f);
    }

    public float GetUpgradeTimeLeft()
    {
        return upgradeTimeLeft;
    }
}
