/*
 * Runs army production orders kept in GameController.Data.factoryDataDict, one FactoryData per
 * army code. On Start it spends the seconds elapsed since lastSaveTime across the pending orders.
 * While enabled it listens to ProgressBarUI's completion event, refreshes the finished order and
 * raises the army code again through its own static OnFactoryComplete. The other methods add,
 * count, query and remove entries in that shared dictionary, and CanBuild caps concurrent building
 * orders at maxBuildingCount.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class FactoryManager : MonoBehaviour
{
    public static event Action<string> OnFactoryComplete;

    public int maxBuildingCount = 2;

    void Start()
    {

        InitFactoryData();
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from holding this
    /// handler after the component is disabled or destroyed.
    /// </summary>
    void OnEnable()
    {
        ProgressBarUI.OnFactoryProgressComplete += ProgressBarUI_OnFactoryProgressComplete;
    }

    void ProgressBarUI_OnFactoryProgressComplete(string armyCode)
    {
        Debug.Log("ProgressBarUI_OnFactoryProgressComplete: " + armyCode);
        // The training list may have finished this order first: its units are delivered already.
        if (GetFactoryData(armyCode) != null)
        {
            GetFactoryData(armyCode).RefreshFactory();
        }
        // Raised even when no entry remains, so listeners hear of every completion.
        if (OnFactoryComplete != null)
        {
            OnFactoryComplete(armyCode);
        }
    }

    void OnDisable()
    {
        ProgressBarUI.OnFactoryProgressComplete -= ProgressBarUI_OnFactoryProgressComplete;
    }

    public void InitFactoryData()
    {
        // Elapsed offline time becomes a budget passed from order to order in dictionary
        // enumeration order. Each RefreshFactory call gets the seconds still left, and its return
        // value becomes the budget for the next order; the loop stops once that reaches 0 or
        // below.
        int passedSeconds = (int)DateTime.Now.Subtract(GameController.Data.lastSaveTime).TotalSeconds;
        // A copy, since a factory that finishes removes itself from the dictionary.
        foreach (FactoryData data in new List<FactoryData>(GameController.Data.factoryDataDict.Values))
        {
            passedSeconds = data.RefreshFactory(passedSeconds);
            if (passedSeconds <= 0)
            {
                break;
            }
        }
    }

    public void AddBuild(string armyCode, int count)
    {
        // Repeated builds for the same army add to the existing order instead of creating a second
        // one.
        if (GameController.Data.factoryDataDict.ContainsKey(armyCode))
        {
            GameController.Data.factoryDataDict[armyCode].AddCount(count);
        }
        else
        {
            FactoryData data = new FactoryData(armyCode, count);
            GameController.Data.factoryDataDict.Add(armyCode, data);
        }
    }

    public bool CanBuild()
    {
        // With the default maxBuildingCount of 2, two orders reporting IsBuilding make this false.
        if (GetBuildingCount() < maxBuildingCount)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public int GetBuildingCount()
    {
        int count = 0;
        foreach (FactoryData data in GameController.Data.factoryDataDict.Values)
        {
            if (data.IsBuilding())
            {
                count++;
            }
        }
        return count;
    }

    public FactoryData GetBuildingData()
    {
        // Returns the first building order in enumeration order, or null when none is building.
        foreach (FactoryData data in GameController.Data.factoryDataDict.Values)
        {
            if (data.IsBuilding())
            {
                return data;
            }
        }
        return null;
    }

    public int GetSecondsForOne(string armyCode)
    {
        // Returns -1 for an unknown army code, after GetArmyTemplate has logged its error.
        if (GameController.Data.GetArmyTemplate(armyCode) != null)
        {
            return GameController.Data.GetArmyTemplate(armyCode).buildSeconds;
        }
        else
        {
            return -1;
        }
    }

    public int GetTotalBuildSeconds()
    {
        int result = 0;
        // Sums the time left over every order, whether it is building or not.
        foreach (FactoryData data in GameController.Data.factoryDataDict.Values)
        {
            result += data.GetTimeLeftSeconds();
        }
        return result;
    }

    public FactoryData GetFactoryData(string armyCode)
    {
        if (GameController.Data.factoryDataDict.ContainsKey(armyCode))
        {
            return GameController.Data.factoryDataDict[armyCode];
        }
        else
        {
            return null;
        }
    }

    public void RemoveFactoryData(string armyCode)
    {
        if (GameController.Data.factoryDataDict.ContainsKey(armyCode))
        {
            GameController.Data.factoryDataDict.Remove(armyCode);
        }
    }
}
