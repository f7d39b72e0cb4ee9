/*
 * Tracks one tech's level and any running upgrade timer; secondsTotal below zero means no upgrade
 * is running. StartUpgrade sets the start time and duration using TechManager. RefreshTech hands
 * the record to TechManager.UpgradeTechComplete once the time has run out, and DoSpeedUp does so
 * at once.
 */
using System;
using UnityEngine;

[Serializable]
public class TechSaveData {
    public string techCode;
    public int techLevel;
    public int secondsTotal; //-1 for not upgrading.
    public DateTime startTime;

    public TechSaveData(string _techCode) {
        techCode = _techCode;
        secondsTotal = -1;
    }

    public TechSaveData(string _techCode, DateTime _startTime, int totalSeconds) {
        techCode = _techCode;
        startTime = _startTime;
        secondsTotal = -1;
        techLevel = 0;
    }

    public void StartUpgrade() {
        startTime = DateTime.Now;
        // The duration scales with the next level: at level 2 with 60 seconds per unit,
        // secondsTotal is 3 * 60 = 180.
        secondsTotal = (techLevel + 1) * GameController.Tech.GetSecondsForOne(techCode, techLevel);

        Debug.Log("StartUpgrade() " + techCode + secondsTotal);
    }

    public bool IsBuilding() {
        if (secondsTotal < 0) {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Returns true for 0 and for the idle value -1, so an idle record also counts as complete.
    /// </summary>
    public bool IsComplete() {
        if (secondsTotal > 0) {
            return false;
        }

        return true;
    }

    public void RefreshTech() {
        // Checks the time only while a timer is set, so idle records are never passed on.
        if (secondsTotal > 0 && GetTimeLeftSeconds() <= 0) {
            GameController.Tech.UpgradeTechComplete(this);
        }
    }

    public void DoSpeedUp() {
        GameController.Tech.UpgradeTechComplete(this);
    }

    public void CancelUpgrade() {
        secondsTotal = -1;
    }

    /// <summary>
    /// The cost depends on how long the upgrade has been running: under 5 minutes it is a flat 8,
    /// and 25 minutes gives 12 + 15 = 27. A clock set behind startTime is clamped to 0 minutes.
    /// </summary>
    public int GetSpeedUpCost() {
        float minutes = (float)(DateTime.Now.Subtract(startTime).TotalMinutes);
        if(minutes < 0) {
            minutes = 0;
        }

        if (minutes < 5) {
            return 8;
        } else if (minutes < 10) {
            return Mathf.RoundToInt(8 + minutes * 0.4f);
        } else if (minutes < 20) {
            return Mathf.RoundToInt(10 + minutes * 0.5f);
        } else if (minutes < 30) {
            return Mathf.RoundToInt(12 + minutes * 0.6f);
        } else if (minutes < 60) {
            return Mathf.RoundToInt(16 + minutes * 0.5f);
        } else if (minutes < 120) {
            return Mathf.RoundToInt(18 + minutes * 0.4f);
        } else if (minutes < 360) {
            return Mathf.RoundToInt(20 + minutes * 0.3f);
        } else {
            return Mathf.RoundToInt(25 + minutes * 0.2f);
        }
    }

    public int GetTimeLeftSeconds() {
        // Turns negative once the end time has passed; the int cast truncates toward zero.
        return (int)((startTime.AddSeconds(secondsTotal)).Subtract(DateTime.Now)).TotalSeconds;
    }
}
