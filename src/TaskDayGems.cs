/*
 * Daily gems task with a target of one. InitTask compares today's date with TDayGemsCompleteTime
 * to set IsRewarded. CheckCurrentTaskDone needs NowGemsTimes to reach the target and the current
 * time to be past the stored one, and TaskComplete records the current time there. Rewards are a
 * fixed array of 400 petrol, 60 gold and 50 leadership.
 */
using UnityEngine;
using I2.Loc;
using System;

public class TaskDayGems : BaseTask
{
    private const int targetTimes = 1;

    private GameReward[] taskReward = new GameReward[]{
        new GameReward(RewardType.PETROL, amount: 400),
        new GameReward(RewardType.GOLD, amount: 60),
        new GameReward(RewardType.LEADERSHIP, amount: 50)};

    public override void InitTask()
    {
        taskType = TASK_TYPE.DAILY;
        // A completion at any hour today counts as rewarded; one from yesterday leaves IsRewarded
        // false, so the task reopens on the new date.
        if (DateTime.Now.Date == GameController.Data.TDayGemsCompleteTime.Date)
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

        if (GameController.Task.NowGemsTimes >= targetTimes)
        {
            if (DateTime.Now.Subtract(GameController.Data.TDayGemsCompleteTime).TotalDays > 0)
            {
                isDone = true;
            }
            else
            {
                isDone = false;
            }
        }
        else
        {
            isDone = false;
        }
        Debug.Log("TaskDayGems Task Done " + isDone);
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        return taskReward;
    }

    public override bool IsAllTaskComplete()
    {
        // Always false, so the task is never retired.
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
        // This stamp is what InitTask and CheckCurrentTaskDone read next.
        GameController.Data.TDayGemsCompleteTime = DateTime.Now;
    }

    public override string GetTitle()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_GEMS"), targetTimes);
    }

    public override string GetContent()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_GEMS"), targetTimes);
    }

    public override string GetIcon()
    {
        return "zuanshi";
    }

    public override DateTime GetLastCompleteTime()
    {
        return GameController.Data.TDayGemsCompleteTime;
    }
}
