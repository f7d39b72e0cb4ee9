/*
 * Tracks building levels and upgrade timers in the shared GameController.Data.buildingDataDict,
 * keyed by building code. Some lookups insert a missing entry on demand and others do not. An
 * upgrade starts by setting upgradeTimeLeft from the building template. ProgressBarUI's completion
 * event then raises the level, and OnBuildingComplete tells listeners. The capacity getters use
 * the Constant.BUILDING_CANGKU level as a 1-based index into constant tables.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildingManager : MonoBehaviour
{

    /// <summary>
    /// Raised with the building code when a level-up completes, and also as soon as a gem upgrade
    /// is started.
    /// </summary>
    public static event Action<string> OnBuildingComplete;

	// Use this for initialization
	void Start () {
		
	}

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a disabled manager does not react to
    /// progress completions.
    /// </summary>
    private void OnEnable()
    {
        ProgressBarUI.OnBuildingProgressComplete += ProgressBarUI_OnProgressComplete;
    }

    private void OnDisable()
    {
        ProgressBarUI.OnBuildingProgressComplete -= ProgressBarUI_OnProgressComplete;
    }

    public BuildingSaveData GetBuildSaveData(string buildingCode)
    {
        if (GameController.Data.buildingDataDict.ContainsKey(buildingCode))
        {
            return GameController.Data.buildingDataDict[buildingCode];
        }
        else
        {
            // Missing codes get a fresh entry that is stored before it is returned, so this method
            // never returns null.
            BuildingSaveData data = new BuildingSaveData(buildingCode);
            GameController.Data.buildingDataDict.Add(buildingCode, data);

            return data;
        }
    }

    public bool IsUpgrading(string buildCode)
    {
        if (GameController.Data.buildingDataDict.ContainsKey(buildCode))
        {
            return GameController.Data.buildingDataDict[buildCode].upgradeTimeLeft > 0;
        }
        else
        {
            // An unknown code is registered as a side effect, then reported as not upgrading.
            BuildingSaveData data = new BuildingSaveData(buildCode);
            GameController.Data.buildingDataDict.Add(buildCode, data);

            return false;

        }
    }

    public bool CanUpgrade(string buildCode)
    {
        
        // Unknown codes return false without being added, unlike IsUpgrading.
        return GameController.Data.buildingDataDict.ContainsKey(buildCode)
            && GameController.Data.buildingDataDict[buildCode].buildingLevel < Constant.MAX_BUILDING_LEVEL;
    }

    public int GetUpgradeCount()
    {
        int count = 0;
        foreach(BuildingSaveData data in GameController.Data.buildingDataDict.Values)
        {
            if (data.IsBuilding())
                count++;
        }

        return count;
    }

    public BuildingSaveData GetUpgradingData()
    {
        // Returns the first entry found in dictionary enumeration order whose IsBuilding is true,
        // or null when there is none.
        foreach(BuildingSaveData data in GameController.Data.buildingDataDict.Values)
        {
            if (data.IsBuilding())
                return data;
        }

        return null;
    }

    public void StartUpgrade(string buildCode)
    {
        if (!GameController.Data.buildingDataDict.ContainsKey(buildCode)) return;

        var data = GameController.Data.buildingDataDict[buildCode];
        var template = GameController.Data.GetBuildingTemplate(buildCode);
        // upgradeSecond is indexed by level minus one, so a level 2 building reads element 1, and
        // the level must be at least 1.
        data.upgradeTimeLeft = (float)template.upgradeSecond[data.buildingLevel - 1];
        data.upgradeStartTime = System.DateTime.Now;
    }

    public void StartUpgradeGems(string buildCode)
    {
        if (!GameController.Data.buildingDataDict.ContainsKey(buildCode))
        {
            Debug.Log("Not Correct Building Code:" + buildCode);
            return;
        }

        var data = GameController.Data.buildingDataDict[buildCode];
        // The level is not raised here; the small positive time keeps IsUpgrading true while
        // OnBuildingComplete fires at once.
        data.upgradeTimeLeft = 0.1f;
        data.upgradeStartTime = System.DateTime.Now;

      
        if (OnBuildingComplete != null)
            OnBuildingComplete (data.buildingCode);

    }



    private void ProgressBarUI_OnProgressComplete(string buildCode)
    {
        var data = GameController.Data.buildingDataDict[buildCode];
        // A value of -1 marks the timer finished, so IsUpgrading returns false; the level is then
        // raised by one before listeners are notified.
        data.upgradeTimeLeft = -1;
        data.upgradeStartTime = System.DateTime.Now;
        data.buildingLevel++;

        if (OnBuildingComplete != null)
            OnBuildingComplete(data.buildingCode);
    }

    public int GetBuildingLevel(string buildCode)
    {
        if (GameController.Data.buildingDataDict.ContainsKey(buildCode))
        {
            var data = GameController.Data.buildingDataDict[buildCode];
            return data.buildingLevel;
        }
        else
        {
            Debug.LogError("Wrong buildCode : " + buildCode);
            // Unknown codes fall back to level 1, so the capacity getters read the first table
            // entry.
            return 1;
        }
    }

    /// <summary>
    /// Reads from the given dictionary instead of GameController.Data and does not check that the
    /// key exists.
    /// </summary>
    public int GetBuildingLevel(Dictionary<string, BuildingSaveData> dataDict, string buildCode)
    {
        var data = dataDict[buildCode];
        return data.buildingLevel;
    }
    
    public int GetGoldCapacity()
    {
        int level = GetBuildingLevel(Constant.BUILDING_CANGKU);
        // A level 3 building reads GOLD_CAPACITY[2].
        return Constant.GOLD_CAPACITY[level - 1];
    }

    public int GetPetrolCapacity()
    {
        int level = GetBuildingLevel(Constant.BUILDING_CANGKU);
        return Constant.PETROL_CAPACITY[level - 1];
    }

    public int GetGoldCapacity(Dictionary<string, BuildingSaveData> dataDict)
    {
        int level = GetBuildingLevel(dataDict, Constant.BUILDING_CANGKU);
        return Constant.GOLD_CAPACITY[level - 1];
    }

    public int GetPetrolCapacity(Dictionary<string, BuildingSaveData> dataDict)
    {
        int level = GetBuildingLevel(dataDict, Constant.BUILDING_CANGKU);
        return Constant.PETROL_CAPACITY[level - 1];
    }


}
