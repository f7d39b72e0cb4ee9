/*
 * Serializable record of one army team's code, unit count and experience, with its level derived
 * from experience.
 */
using System;
using UnityEngine;

[Serializable]
public class TeamSaveData {
    public string armyCode;
    public int teamCount;
    public int exp;

    public TeamSaveData(string code, int count) {
        armyCode = code;
        teamCount = count;
    }

    /// <summary>
    /// Refuses a change that would take the count below zero: count 2 with add -3 returns false and
    /// leaves 2.
    /// </summary>
    public bool AddCount(int add) {
        if (teamCount + add < 0) return false;
        teamCount += add;
        return true;
    }

    public void AddExp(int add) {
        exp += add;
    }

    public bool IsEmpty() {
        return teamCount <= 0;
    }

    public int GetLevel() {
        return Utils.GetArmyLevelByExp(exp);
    }
}
