/*
 * Daily slots task that four spins, read from GameController.Task.NowSlotsTimes, complete.
 * TDaySlotsCompleteTime links the steps: TaskComplete writes the current time there, and InitTask
 * treats a time on today's date as already rewarded. CheckCurrentTaskDone requires both the spin
 * count and a current time past that stored value.
 */
using UnityEngine;
using I2.Loc;
using System;

public class TaskDaySlots : BaseTask
{
    /// <summary>
    /// This target is an instance field rather than a const; the title formats it into the
    /// localized text.
    /// </summary>
    private int targetTimes = 4;

    private GameReward[] taskReward = new GameReward[]{
        new GameReward(RewardType.PETROL, amount: 100),
        new GameReward(RewardType.GOLD, amount: 20),
        new GameReward(RewardType.LEADERSHIP, amount: 30)};
    public override void InitTask()
    {
        taskType = TASK_TYPE.DAILY;
        // Comparing .Date ignores the time of day, so a completion at 23:59 counts as rewarded
        // only until midnight.
        if (DateTime.Now.Date == GameController.Data.TDaySlotsCompleteTime.Date)
        {
            IsRewarded = true;
        }
        else
        {
            IsRewarded = false;
        }
    }

    public override bool CheckCurrentTaskDone()
    {
        bool isDone = false;
        if (GameController.Task.NowSlotsTimes >= targetTimes)
        {
            if (DateTime.Now.Subtract(GameController.Data.TDaySlotsCompleteTime).TotalDays > 0)
            {
                isDone = true;
            }
        }
        Debug.Log("Slots Task Done " + isDone);
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        return taskReward;
    }

    public override bool IsAllTaskComplete()
    {
        return false;
    }

    public override void NextTask()
    {
        IsRewarded = true;
        IsNew = false;
    }

    public override void TaskComplete()
    {
        IsRewarded = true;
        // Saving the time here also keeps CheckCurrentTaskDone false until time moves past it.
        GameController.Data.TDaySlotsCompleteTime = DateTime.Now;
    }

    public override string GetTitle()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_SLOTS"), targetTimes);
    }

    public override string GetContent()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_SLOTS"), targetTimes);
    }

    public override string GetIcon()
    {
        return "pan1";
    }

    public override DateTime GetLastCompleteTime()
    {
        return GameController.Data.TDaySlotsCompleteTime;
    }
}
