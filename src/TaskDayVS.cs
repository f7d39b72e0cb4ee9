/*
 * Daily task that asks for two VS battles and gives petrol, gold and leadership at most once per
 * day. InitTask marks it rewarded when the stored completion time falls on today's date.
 * TaskComplete stores the current time, and both the check and GetLastCompleteTime read that
 * timestamp.
 */
using UnityEngine;
using System;

public class TaskDayVS : BaseTask{

    GameReward[] taskReward = {
			new GameReward(RewardType.PETROL, null, 100),
			new GameReward(RewardType.GOLD, null, 40),
			new GameReward(RewardType.LEADERSHIP, null, 30),

		};



    //目标次数
    const int targetTimes = 2;


    public override void InitTask()
    {
        this.taskType = TASK_TYPE.DAILY;
        if (System.DateTime.Now.Date == GameController.Data.TDayVSCompleteTime.Date)
        {
            this.IsRewarded = true;
        }
        else
        {
            this.IsRewarded = false;
        }
    }

    public override bool CheckCurrentTaskDone()
    {
        bool isDone = false;

        // Done needs NowVSTimes of at least 2 and a current time later than the stored completion
        // time; the same-day check itself lives in InitTask, not here.
        if (GameController.Task.NowVSTimes >= targetTimes)
            if (System.DateTime.Now.Subtract(GameController.Data.TDayVSCompleteTime).TotalDays > 0)
                isDone = true;
        Debug.Log("Player Task Done " + isDone);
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
        this.IsRewarded = true;
        this.IsNew = false;
    }

    public override void TaskComplete()
    {
        IsRewarded = true;
        GameController.Data.TDayVSCompleteTime = System.DateTime.Now;

    }

    public override string GetTitle()
    {
        // Title and content use the same localized term, with the target count filling its first
        // placeholder.
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_DAY_VS"), targetTimes.ToString()); 
    }

    public override string GetContent()
    {
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_DAY_VS"), targetTimes.ToString()); 
    }

    public override string GetIcon()
    {
        return "vs";
    }

    public override System.DateTime GetLastCompleteTime()
    {
        return GameController.Data.TDayVSCompleteTime;
    }
}
