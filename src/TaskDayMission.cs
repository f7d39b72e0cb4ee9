/*
 * Daily task that is done after three missions, counted by GameController.Task.NowMissionTimes.
 * TDayMissionCompleteTime in GameController.Data is its only saved state. TaskComplete writes the
 * current time there, InitTask sets IsRewarded when that time is on today's date, and
 * CheckCurrentTaskDone requires the current time to be later than it.
 */
using UnityEngine;
using I2.Loc;
using System;

public class TaskDayMission : BaseTask
{
    private const int targetTimes = 3;

    private GameReward[] taskReward = new GameReward[]{
        new GameReward(RewardType.PETROL, amount: 200),
        new GameReward(RewardType.GOLD, amount: 30),
        new GameReward(RewardType.LEADERSHIP, amount: 30)};
    public override void InitTask()
    {
        taskType = TASK_TYPE.DAILY;
        if (DateTime.Now.Date == GameController.Data.TDayMissionCompleteTime.Date)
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

        if (GameController.Task.NowMissionTimes >= targetTimes)
        {
            // TotalDays is fractional, so even one second since the last completion counts as
            // greater than 0.
            if (DateTime.Now.Subtract(GameController.Data.TDayMissionCompleteTime).TotalDays > 0)
            {
                isDone = true;
            }
        }
        Debug.Log("TaskDayMission Task Done " + isDone);
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        return taskReward;
    }

    public override bool IsAllTaskComplete()
    {
        // Returns false, so this daily task never leaves the list.
        return false;
    }

    public override void NextTask()
    {
        // Ends like TaskComplete, but leaves the stored time unchanged and clears IsNew.
        IsRewarded = true;
        IsNew = false;
    }

    public override void TaskComplete()
    {
        IsRewarded = true;
        GameController.Data.TDayMissionCompleteTime = DateTime.Now;
    }

    public override string GetTitle()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_MISSION"), targetTimes);
    }

    public override string GetContent()
    {
        return string.Format(LocalizationManager.GetTermTranslation("TASK_DAY_MISSION"), targetTimes);
    }

    public override string GetIcon()
    {
        return "guanka";
    }

    public override DateTime GetLastCompleteTime()
    {
        return GameController.Data.TDayMissionCompleteTime;
    }
}
