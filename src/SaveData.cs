/*
 * Plain container for the local player's persisted state: account identity, currencies and their
 * spend totals, versus and campaign counters, news and reward timestamps, and per-code
 * dictionaries for factories, tech, buildings, teams, levels, chapter rewards, items, tasks and
 * achievements. It has no methods; other code fills and reads its public fields.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Security;
using System;
using System.Collections.Generic;

public class SaveData {
    public bool IsSoundOn = true;

    //ID
    public string ParseUserID = null;
    public string NickName = null;
    public string Password = null;
    
    /// <summary>
    /// An unset DateTime field holds default(DateTime), which equals DateTime.MinValue, the same
    /// value the explicit initializers below use.
    /// </summary>
    public DateTime lastSaveTime;

    public int Gold = 0;
    public int Gems = 0;
    public int Petrol = 0;
    public int Exp = 0;
    public int Level = 0;
    public int Avatar = 0;
    public int Medal = 0;
    public string Udid = null;

    public int GoldUsed = 0;
    public int GemsUsed = 0;
    public int PetrolUsed = 0;
    public int Leadership = 0;
    public int PetrolRobed = 0;

    public int GoldRobed = 0;

    public int TotalVSTimes = 0;
    public int VSWinTimes = 0;
    public int TotalCampaignTimes = 0;
    public int CampaignWinTimes = 0;
    public int TodayVSTimes = 0;

    public int NewMessageCount = 0;
    public int NewFeedsCount = 0;
    public DateTime lastReadNewsFeedDataTime;
    public DateTime nextSlotsFreeTime;

    public bool IsRated = false;
    public int LaunchedTimes = 0;
    public int LoginDays = 0;
    public string gameVersion;

    /// <summary>
    /// Collections start as null and must be created before anything is added.
    /// </summary>
    public List<string> iapList;
    public Dictionary<string, FactoryData> factoryDataDict;
    public Dictionary<string, TechSaveData> techSaveDataDict;
    public Dictionary<string, BuildingSaveData> buildingDataDict;
    public Dictionary<string, TeamSaveData> teamDataDict;
    public Dictionary<string, int[]> levelDataDict;
    public Dictionary<string, int> chapterRewardDict;
    public Dictionary<string, int> itemSaveDataDict;

    public int TaskPlayerIndex = 0;
    public Dictionary<string, int> TaskBuildingIndex;
    public Dictionary<string, int> TaskTechIndex; 
    public Dictionary<string, bool> AchievementIndex;
    public int TaskMissionIndex = 0;
    public int TaskMedalIndex = 0;
    public int TutorialIndex = 0;
    /// <summary>
    /// DateTime.MinValue sorts before every real date, so any comparison with the current day
    /// treats these as earlier.
    /// </summary>
    public DateTime TDayMissionCompleteTime = DateTime.MinValue;
    public DateTime TDayVSCompleteTime = DateTime.MinValue;
    public DateTime TDayGemsCompleteTime = DateTime.MinValue;
    public DateTime TDayCollectCompleteTime = DateTime.MinValue;
    public DateTime lastWheelRefreshTime = DateTime.MinValue;

}
