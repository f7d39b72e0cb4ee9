/*
 * Main task chain that asks the player to raise one building at a time.
 * GameController.Data.TaskBuildingIndex stores, per building code, how many levels have been
 * rewarded. The current task is the building with the fewest, and its goal is that count plus one.
 * Rewards grow with the building's present level, and NextTask advances the stored count before
 * choosing again.
 */
using UnityEngine;
using I2.Loc;
using System;
using System.Collections.Generic;

public class TaskBuilding : BaseTask
{
    /// <summary>
    /// Order matters: when counts are equal, GetCurrentTaskIndex keeps the earlier code.
    /// </summary>
    public static string[] BUILDING_CODE = { "B2", "B1", "B4", "B5" };

    private GameReward[] taskReward = new GameReward[]{
        new GameReward(RewardType.PETROL, amount: 20),
        new GameReward(RewardType.GOLD, amount: 5),
        new GameReward(RewardType.EXP, amount: 25)};
    public override void InitTask()
    {
        m_TaskIndex = GetCurrentTaskIndex();
        taskType = TASK_TYPE.MAIN;
    }

    public override bool CheckCurrentTaskDone()
    {
        int currentLevel = GameController.Building.GetBuildingLevel(BUILDING_CODE[m_TaskIndex]);
        int targetLevel = GameController.Data.TaskBuildingIndex[BUILDING_CODE[m_TaskIndex]] + 1;
        bool isDone = false;
        if (currentLevel >= targetLevel)
        {
            isDone = true;
        }
        else
        {
            isDone = false;
        }
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        int buildLevel = GameController.Building.GetBuildingLevel(BUILDING_CODE[m_TaskIndex]);
        // The same array is rewritten on each call, so building level 3 yields 60 petrol, 15 gold
        // and 75 exp.
        taskReward[0].amount = 20 * buildLevel;
        taskReward[1].amount = 5 * buildLevel;
        taskReward[2].amount = 25 * buildLevel;
        return taskReward;
    }

    public override void NextTask()
    {
        IsRewarded = false;
        // Records the reward, then moves to the lowest building still below the top level.
        GameController.Data.TaskBuildingIndex[BUILDING_CODE[m_TaskIndex]]++;
        m_TaskIndex = GetCurrentTaskIndex();
        IsNew = true;
    }

    public override bool IsAllTaskComplete()
    {
        bool isComplete = true;
        // Checks every key stored in the dictionary, not only the codes in BUILDING_CODE.
        foreach(string buildingCode in GameController.Data.TaskBuildingIndex.Keys)
        {
            if(GameController.Data.TaskBuildingIndex[buildingCode] < Constant.MAX_BUILDING_LEVEL)
            {
                isComplete = false;
                break;
            }
        }
        return isComplete;
    }

    public override void TaskComplete()
    {
        IsRewarded = true;
    }

    public override string GetTitle()
    {
        // Title and content both show the goal level, the stored count plus one.
        return string.Format(LocalizationManager.GetTermTranslation("TASK_BUILDING_TO"),
                                           LocalizationManager.GetTermTranslation(BUILDING_CODE[m_TaskIndex]),
                                           GameController.Data.TaskBuildingIndex[BUILDING_CODE[m_TaskIndex]] + 1);
    }

    public override string GetContent()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_BUILDING_TO"),
                                           LocalizationManager.GetTermTranslation(BUILDING_CODE[m_TaskIndex]),
                                           GameController.Data.TaskBuildingIndex[BUILDING_CODE[m_TaskIndex]] + 1);
    }

    public override string GetIcon()
    {
        return BUILDING_CODE[m_TaskIndex];
    }

    public int GetCurrentTaskIndex()
    {
        int index = 0;
        int level = Constant.MAX_BUILDING_LEVEL;
        // Strict < keeps the first lowest count, and index 0 is returned when every count is at
        // MAX_BUILDING_LEVEL. Counts {2, 1, 1, 3} give index 1.
        for (int i = 0; i < BUILDING_CODE.Length; ++i)
        {
            if (GameController.Data.TaskBuildingIndex[BUILDING_CODE[i]] < level)
            {
                index = i;
                level = GameController.Data.TaskBuildingIndex[BUILDING_CODE[i]];
            }
        }
        return index;
    }

    public override DateTime GetLastCompleteTime()
    {
        // Main tasks keep no completion time, so the current time is returned.
        return DateTime.Now;
    }
}
