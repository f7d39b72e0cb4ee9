/*
 * Holds the inspector-assigned templates for armies, buildings, techs and super weapons, along
 * with the player's progress dictionaries, and answers lookups over both. Awake rebuilds the
 * tables derived from templates on every run: the army lookup, fresh building entries, and task
 * indices reset to 1. Start seeds team and level data only while those dictionaries are still
 * null, so values assigned before Start survive. Level progress is one int per level: -1 locked, 0
 * unlocked but not won, otherwise decimal flags where the ones, tens and hundreds digits mark
 * missions one to three. FactoryManager reads lastSaveTime and edits factoryDataDict through
 * GameController.Data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in the inspector. InitArmyData indexes armyDataTemplate by armyCode, while
    /// GetBuildingTemplate and GetSuperTemplate scan their arrays directly.
    /// </summary>
    public ArmyData[] armyDataTemplate;
    public BuildingData[] buildingDataTemplate;
    public TechData[] techDataTemplate;
    public SuperData[] superDataTemplate;

    // 玩家部队等级
    public Dictionary<string, TeamSaveData> teamDataDict;
    // 建筑
    public Dictionary<string, BuildingSaveData> buildingDataDict = new Dictionary<string, BuildingSaveData>();

    public Dictionary<string, TechSaveData> techSaveDataDict = new Dictionary<string, TechSaveData>();

    /// <summary>
    /// Chapter code to one int per level. Values are -1 when locked, 0 when unlocked and not won,
    /// or 1, 11, 101 or 111 once won, built from mission flags weighted 1, 10 and 100.
    /// </summary>
    public Dictionary<string, int[]> levelSaveDataDict;

    public Dictionary<string, int> itemSaveDataDict;

    /// <summary>
    /// Chapter code to a stored reward index; a missing key reads as 0 in GetChapterReward.
    /// </summary>
    public Dictionary<string, int> chapterRewardDict;

    public int TaskPlayerIndex = 0;

    /// <summary>
    /// Every Awake resets these to 1 for each code in TaskBuilding.BUILDING_CODE and
    /// TaskTech.TECH_CODE.
    /// </summary>
    public Dictionary<string, int> TaskBuildingIndex;
    public Dictionary<string, int> TaskTechIndex;
    public Dictionary<string, bool> AchievementIndex;
    public int TaskMissionIndex;
    public int TaskMedalIndex;
    public int TutorialIndex;

    /// <summary>
    /// Army code to template, built from armyDataTemplate in Awake.
    /// </summary>
    public Dictionary<string, ArmyData> armyDataDict;
    /// <summary>
    /// Holds one order per army code; FactoryManager merges new builds into an existing entry and
    /// removes entries.
    /// </summary>
    public Dictionary<string, FactoryData> factoryDataDict = new Dictionary<string, FactoryData>();
    // Diff Data
    public DateTime TDayMissionCompleteTime = DateTime.MinValue;
    public DateTime TDayVSCompleteTime = DateTime.MinValue;
    public DateTime TDayGemsCompleteTime = DateTime.MinValue;
    public DateTime TDayCollectCompleteTime = DateTime.MinValue;
    public DateTime TDaySlotsCompleteTime = DateTime.MinValue;
    public DateTime lastWheelRefreshTime = DateTime.MinValue;
    /// <summary>
    /// FactoryManager.InitFactoryData reads this to work out how many seconds have passed since the
    /// last save.
    /// </summary>
    public DateTime lastSaveTime;

    /// <summary>
    /// Builds the template-derived tables in Awake so they already exist when other components run
    /// their Start.
    /// </summary>
    void Awake()
    {
        InitArmyData();
        InitBuildingData();
        InitTaskData();
    }

    /// <summary>
    /// Team and level data are seeded only if still null, so dictionaries assigned before Start are
    /// kept.
    /// </summary>
    void Start()
    {
        InitData();
    }

    // 初始化部队数据
    private void InitData()
    {
        InitTeamData();
        InitLevelData();
    }

    /// <summary>
    /// An existing dictionary is cleared rather than replaced, so references to it held elsewhere
    /// stay valid.
    /// </summary>
    public void InitArmyData()
    {
        if (armyDataDict == null)
        {
            armyDataDict = new Dictionary<string, ArmyData>();
        }
        else
        {
            armyDataDict.Clear();
        }
        Util.Log("Init Army Data " + armyDataTemplate.Length);
        for (int i = 0; i < armyDataTemplate.Length; i++)
        {
            // Duplicate codes are skipped, so the earliest template for a code is the one kept.
            if (!armyDataDict.ContainsKey(armyDataTemplate[i].armyCode))
            {
                armyDataDict.Add(armyDataTemplate[i].armyCode, armyDataTemplate[i]);
            }
        }
    }

    public void InitBuildingData()
    {
        if (buildingDataDict == null)
        {
            buildingDataDict = new Dictionary<string, BuildingSaveData>();
        }
        else
        {
            // Every call discards saved building state and gives each template code a fresh
            // BuildingSaveData.
            buildingDataDict.Clear();
        }
        Util.Log("Init Building Data " + buildingDataTemplate.Length);
        for (int i = 0; i < buildingDataTemplate.Length; i++)
        {
            if (!buildingDataDict.ContainsKey(buildingDataTemplate[i].buildingCode))
            {
                buildingDataDict.Add(buildingDataTemplate[i].buildingCode, new BuildingSaveData(buildingDataTemplate[i].buildingCode));
            }
        }
    }

    /// <summary>
    /// Task indices restart at 1 for every known building and tech code; AchievementIndex is only
    /// created, never cleared, so existing entries are kept.
    /// </summary>
    private void InitTaskData()
    {
        if (TaskBuildingIndex == null)
        {
            TaskBuildingIndex = new Dictionary<string, int>();
        }
        else
        {
            TaskBuildingIndex.Clear();
        }

        if (TaskTechIndex == null)
        {
            TaskTechIndex = new Dictionary<string, int>();
        }
        else
        {
            TaskTechIndex.Clear();
        }

        for (int i = 0; i < TaskBuilding.BUILDING_CODE.Length; i++)
        {
            if (!TaskBuildingIndex.ContainsKey(TaskBuilding.BUILDING_CODE[i]))
            {
                TaskBuildingIndex.Add(TaskBuilding.BUILDING_CODE[i], 1);
            }
        }
        for (int i = 0; i < TaskTech.TECH_CODE.Length; i++)
        {
            if (!TaskTechIndex.ContainsKey(TaskTech.TECH_CODE[i]))
            {
                TaskTechIndex.Add(TaskTech.TECH_CODE[i], 1);
            }
        }

        if (AchievementIndex == null) {
            AchievementIndex = new Dictionary<string, bool>();
        }
    }

    public void InitTeamData()
    {
        // Seeds four starting teams only when the dictionary is null; an existing one, even empty,
        // is left as it is. The second argument is the same value AddTeamData passes as addCount,
        // e.g. 20 for E1.
        if (teamDataDict == null)
        {
            teamDataDict = new Dictionary<string, TeamSaveData>();
            teamDataDict.Add("E1", new TeamSaveData("E1", 20));
            teamDataDict.Add("E2", new TeamSaveData("E2", 16));
            teamDataDict.Add("T1", new TeamSaveData("T1", 3));
            teamDataDict.Add("F1", new TeamSaveData("F1", 2));
        }

    }

    private void InitLevelData()
    {
        // An existing dictionary is kept whole, and chapterRewardDict is then not created here;
        // GetChapterReward and SetChapterReward both allow for a null reward dictionary.
        if (levelSaveDataDict != null)
        {
            return;
        }

        levelSaveDataDict = new Dictionary<string, int[]>();
        // Six chapters with MAX_CHAPTER_LEVELS slots each, all set to -1, so IsLevelLocked is true
        // for every level until something stores 0 or more.
        int[] results1 = new int[Constant.MAX_CHAPTER_LEVELS];
        int[] results2 = new int[Constant.MAX_CHAPTER_LEVELS];
        int[] results3 = new int[Constant.MAX_CHAPTER_LEVELS];
        int[] results4 = new int[Constant.MAX_CHAPTER_LEVELS];
        int[] results5 = new int[Constant.MAX_CHAPTER_LEVELS];
        int[] results6 = new int[Constant.MAX_CHAPTER_LEVELS];
        for (int i = 0; i < results1.Length; i++)
        {
            results1[i] = -1;
        }
        for (int i = 0; i < results2.Length; i++)
        {
            results2[i] = -1;
        }
        for (int i = 0; i < results3.Length; i++)
        {
            results3[i] = -1;
        }
        for (int i = 0; i < results4.Length; i++)
        {
            results4[i] = -1;
        }
        for (int i = 0; i < results5.Length; i++)
        {
            results5[i] = -1;
        }
        for (int i = 0; i < results6.Length; i++)
        {
            results6[i] = -1;
        }

        levelSaveDataDict.Add("CHAPTER1", results1);
        levelSaveDataDict.Add("CHAPTER2", results2);
        levelSaveDataDict.Add("CHAPTER3", results3);
        levelSaveDataDict.Add("CHAPTER4", results4);
        levelSaveDataDict.Add("CHAPTER5", results5);
        levelSaveDataDict.Add("CHAPTER6", results6);

        if (chapterRewardDict == null)
        {
            chapterRewardDict = new Dictionary<string, int>();
        }
    }

    /// <summary>
    /// Needs teamDataDict to be set, either by Start or from a save. An existing team returns
    /// whatever AddCount reports; a new code is created with addCount and always reports true.
    /// </summary>
    public bool AddTeamData(string armyCode, int addCount)
    {
        if (teamDataDict.ContainsKey(armyCode))
        {
            return teamDataDict[armyCode].AddCount(addCount);
        }
        else
        {
            teamDataDict.Add(armyCode, new TeamSaveData(armyCode, addCount));
            return true;
        }
    }

    #region 查询数据
    /// <summary>
    /// Unknown codes log a warning and return null here, while GetTeamLevel logs an error and
    /// returns -1.
    /// </summary>
    public TeamSaveData GetTeamData(string armyCode)
    {
        if (teamDataDict.ContainsKey(armyCode))
        {
            return teamDataDict[armyCode];
        }
        else
        {
            Debug.LogWarning("Wrong armyCode: " + armyCode);
            return null;
        }
    }

    public int GetTeamLevel(string armyCode)
    {
        if (teamDataDict.ContainsKey(armyCode))
        {
            return teamDataDict[armyCode].GetLevel();
        }
        else
        {
            Debug.LogError("Wrong armyCode: " + armyCode);
            return -1;
        }
    }

    /// <summary>
    /// Sums teamCount over GameController.Data's dictionary rather than this instance's field, so
    /// it only matches this object's teams when this is that DataManager.
    /// </summary>
    public int GetTotalTeamCount()
    {
        int count = 0;
        foreach (TeamSaveData data in GameController.Data.teamDataDict.Values)
        {
            count += data.teamCount;
        }
        return count;
    }
    #endregion

    #region 查询建筑/部队等级信息
    /// <summary>
    /// Gets the amry template.
    /// </summary>
    /// <returns>The amry template.</returns>
    /// <param name="armyID">Army I.</param>
    public ArmyData GetArmyTemplate(string armyID)
    {
        // Unknown ids log an error and return null; FactoryManager.GetSecondsForOne checks for
        // that null.
        if (armyDataDict.ContainsKey(armyID))
        {
            return armyDataDict[armyID];
        }
        else
        {
            Debug.LogError("Wrong ArmyID: " + armyID);
            return null;
        }
    }

    public BuildingData GetBuildingTemplate(string buildingID)
    {
        // Scans the template array, not buildingDataDict; returns the first match, and a miss
        // returns null without logging.
        for (int i = 0; i < buildingDataTemplate.Length; i++)
        {
            if (buildingDataTemplate[i].buildingCode == buildingID)
            {
                return buildingDataTemplate[i];
            }
        }
        return null;
    }

    public SuperData GetSuperTemplate(SuperWeapon superCode)
    {
        // Same scan as GetBuildingTemplate: first match wins, and a miss returns null without
        // logging.
        for (int i = 0; i < superDataTemplate.Length; i++)
        {
            if (superDataTemplate[i].superCode == superCode)
            {
                return superDataTemplate[i];
            }
        }
        return null;
    }

    public LevelData GetLevelData(string chapterCode, int level)
    {
        // level is 1-based, from 1 to MAX_CHAPTER_LEVELS.
        if (level > Constant.MAX_CHAPTER_LEVELS || level < 1)
        {
            Debug.LogError("Wrong LevelID: " + level);
            return null;
        }
        // Loads from the Resources path Level/<chapter>/<level>, e.g. CHAPTER2 and 5 give
        // Level/CHAPTER2/5. A missing asset, or one that is not a LevelData, gives null through
        // the as cast.
        return Resources.Load("Level/" + chapterCode + "/" + level) as LevelData;
    }

    public int[] GetChapterSaveData(string chapterCode)
    {
        if (levelSaveDataDict.ContainsKey(chapterCode))
        {
            // Returns the stored array itself, so writing into it changes saved progress.
            return levelSaveDataDict[chapterCode];
        }
        return null;
    }

    public int GetLevelStarCount(string chapterCode, int level)
    {
        // Counts completed missions, 0 to 3. Locked, unplayed or out-of-range levels decode to all
        // false and give 0.
        bool[] results = GetLevelSaveDataArr(chapterCode, level);
        int starCount = 0;
        for (int i = 0; i < results.Length; i++)
        {
            if (results[i])
            {
                starCount++;
            }
        }
        return starCount;
    }

    public bool IsChapterComplete(string chapterCode)
    {
        int[] chapter = GetChapterSaveData(chapterCode);
        if (chapter == null)
        {
            Debug.LogError("NULL Chapter : " + chapterCode);
            return false;
        }
        bool isComplete = true;
        // Complete means every level was won at least once (value above 0); both -1 and 0 fail. An
        // empty array counts as complete.
        for (int i = 0; i < chapter.Length; i++)
        {
            if (chapter[i] <= 0)
            {
                isComplete = false;
                break;
            }
        }

        return isComplete;
    }

    public int GetLevelSaveData(string chapterCode, int level)
    {
        // level is 1-based and stored at index level-1. An out-of-range level or an unknown
        // chapter both return -1, which IsLevelLocked reads as locked.
        if (level > Constant.MAX_CHAPTER_LEVELS || level < 1)
        {
            Debug.LogError("Wrong Level Query: " + level);
            return -1;
        }

        if (levelSaveDataDict.ContainsKey(chapterCode))
        {
            int[] chapter = levelSaveDataDict[chapterCode];
            return chapter[level - 1];
        }
        return -1;
    }

    public bool IsLevelLocked(string chapterCode, int level)
    {
        return GetLevelSaveData(chapterCode, level) < 0;
    }


    public bool[] GetLevelSaveDataArr(string chapterCode, int level)
    {
        int saveResult = GetLevelSaveData(chapterCode, level);
        bool[] missionsComplete = new bool[3];
        // Locked (-1) and unplayed (0) values give three false flags.
        if (saveResult <= 0)
        {
            return missionsComplete;
        }
        // Stored won values always have ones digit 1, so % 2 reads mission one. For 101: 101 % 2 =
        // 1, so mission one is set; 101 / 100 = 1, so mission three is set; (101 - 100 - 1) / 10 =
        // 0, so mission two is not. For 11, the tens term is (11 - 0 - 1) / 10 = 1, so mission two
        // is set.
        missionsComplete[0] = saveResult % 2 == 1;
        missionsComplete[2] = saveResult / 100 >= 1;
        missionsComplete[1] = (saveResult - Mathf.FloorToInt(saveResult / 100) * 100 - saveResult % 2) / 10 >= 1;
        return missionsComplete;
    }

    /// <summary>
    /// Merges results so a mission once completed stays completed; a new run can only add flags.
    /// chapterCode must be a key and level must be in range, because the dictionary is indexed
    /// directly at the end.
    /// </summary>
    public void UpdateLevelSaveData(string chapterCode, int level, bool mission1, bool mission2, bool mission3)
    {
        bool[] oldSave = GetLevelSaveDataArr(chapterCode, level);
        if (!oldSave[0])
        {
            if (mission1)
            {
                oldSave[0] = mission1;
            }
        }
        if (!oldSave[1])
        {
            if (mission2)
            {
                oldSave[1] = mission2;
            }
        }
        if (!oldSave[2])
        {
            if (mission3)
            {
                oldSave[2] = mission3;
            }
        }

        // Re-encodes with weights 1, 10 and 100. For example, a stored 1 plus missions two and
        // three this run becomes 111.
        int saveResult = (oldSave[0] ? 1 : 0) + (oldSave[1] ? 10 : 0) + (oldSave[2] ? 100 : 0);
        // A level never won keeps what it had: unplayed (0) or locked (-1).
        if (!oldSave[0])
        {
            saveResult = levelSaveDataDict[chapterCode][level - 1];
        }

        levelSaveDataDict[chapterCode][level - 1] = saveResult;
    }

    public int GetChapterReward(string chapterCode)
    {
        if (chapterRewardDict == null || !chapterRewardDict.ContainsKey(chapterCode))
        {
            return 0;
        }

        return chapterRewardDict[chapterCode];
    }

    public void SetChapterReward(string chapterCode, int rewardIndex)
    {
        // Creates the dictionary first, in case InitLevelData returned early and skipped it.
        if (chapterRewardDict == null)
        {
            chapterRewardDict = new Dictionary<string, int>();
        }

        if (chapterRewardDict.ContainsKey(chapterCode))
        {
            chapterRewardDict[chapterCode] = rewardIndex;
        }
        else
        {
            chapterRewardDict.Add(chapterCode, rewardIndex);
        }
    }

    /// <summary>
    /// level is the 1-based level just played, so index level is the next level's slot: level 3
    /// writes index 3, which is level 4. chapterCode must be a key.
    /// </summary>
    public void UnlockNextLevel(string chapterCode, int level)
    {
        if (level + 1 > Constant.MAX_CHAPTER_LEVELS)
        {
            Debug.LogWarning("Level MAX");
            return;
        }

        // Only a locked (negative) value is raised to 0, so a won level keeps its flags; the log
        // below prints either way.
        if (levelSaveDataDict[chapterCode][level] < 0)
        {
            levelSaveDataDict[chapterCode][level] = 0;
        }

        Debug.Log(chapterCode + " - Level:" + level + " Unlocked.");
    }
    #endregion
}
