/*
 * Daily task that is done once the collect count in GameController.Task reaches 4. Completion is
 * stored as a time in GameController.Data. InitTask marks the task rewarded if that time falls on
 * today's date, and TaskComplete stamps the current time. The task never reports all complete, so
 * it stays in the daily list.
 */
using UnityEngine;
using I2.Loc;
using System;

public class TaskDayCollect : BaseTask
{
    private const int targetTimes = 4;

    private GameReward[] taskReward = new GameReward[]{
        new GameReward(RewardType.PETROL, amount: 80),
        new GameReward(RewardType.GOLD, amount: 10),
        new GameReward(RewardType.LEADERSHIP, amount: 20)};

    public override void InitTask()
    {
        taskType = TASK_TYPE.DAILY;
        if (DateTime.Now.Date == GameController.Data.TDayCollectCompleteTime.Date)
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
        if (GameController.Task.NowCollectTimes >= targetTimes)
        {
            // Passes whenever any time has elapsed since the stored completion; unlike InitTask,
            // this check does not compare calendar dates.
            if (DateTime.Now.Subtract(GameController.Data.TDayCollectCompleteTime).TotalDays > 0)
            {
                isDone = true;
            }
        }
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        return taskReward;
    }

    public override void NextTask()
    {
        // Unlike the main task, nothing advances here: the task is only marked rewarded and no
        // longer new.
        IsRewarded = true;
        IsNew = false;
    }

    public override bool IsAllTaskComplete()
    {
        return false;
    }

    public override void TaskComplete()
    {
        IsRewarded = true;
        GameController.Data.TDayCollectCompleteTime = DateTime.Now;
    }

    public override string GetTitle()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_COLLECT"), targetTimes);
    }

    public override string GetContent()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_COLLECT"), targetTimes);
    }

    public override string GetIcon()
    {
        return "collect";
    }

    public override DateTime GetLastCompleteTime()
    {
        return GameController.Data.TDayCollectCompleteTime;
    }
}
