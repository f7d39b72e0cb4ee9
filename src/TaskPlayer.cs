/*
 * Main-line task chain for reaching the player levels listed in levels, one step per claimed
 * reward. TaskPlayerIndex in the saved data picks the target level. InitTask copies it into
 * m_TaskIndex, which drives the reward tier and the end check, while the check and title read the
 * saved index directly. NextTask advances both together.
 */
using UnityEngine;

public class TaskPlayer : BaseTask {

    GameReward[] taskReward = {
			new GameReward(RewardType.GOLD, null, 50),
			new GameReward(RewardType.GEMS, null, 10),
			new GameReward(RewardType.LEADERSHIP, null, 50),

		};

    int[] levels = { 2, 3, 4,5,7,10,15,20,25,30,40,50,60,70,80,90,95,99 };

    public override void InitTask()
    {
        this.m_TaskIndex=GameController.Data.TaskPlayerIndex;
        taskType = TASK_TYPE.MAIN;
    }

    public override bool CheckCurrentTaskDone()
    {
        bool isDone = false;
        // Index 0 asks for level 2, index 5 for level 10, and the last index (17) for level 99.
        if (PlayData.Level >= levels[GameController.Data.TaskPlayerIndex])
        { isDone = true; }
        else
        { isDone = false; }
        Debug.Log("Player Task Done " + isDone);
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        // Tiers are inclusive: indexes 0–5, 6–10, 11–15, then 16 and up. Amounts are written into
        // the shared array on every call, replacing earlier values, and the top tier sets only the
        // gold and gems amounts.
        if (this.m_TaskIndex <= 5)
        {
            this.taskReward[0].amount = 80;
            this.taskReward[1].amount = 10;
            this.taskReward[2].amount = 10;
        }
        else if (this.m_TaskIndex <= 10)
        {
            this.taskReward[0].amount = 160;
            this.taskReward[1].amount = 20;
            this.taskReward[2].amount = 15;
        }
        else if (this.m_TaskIndex <= 15)
        {
            this.taskReward[0].amount = 320;
            this.taskReward[1].amount = 40;
            this.taskReward[2].amount = 20;
        }
        else
        {
            this.taskReward[0].amount = 600;
            this.taskReward[1].amount = 25;
        }
        return taskReward;
    }

    public override void NextTask()
    {
        this.IsRewarded = false;
        GameController.Data.TaskPlayerIndex++;
        this.m_TaskIndex = GameController.Data.TaskPlayerIndex;
        this.IsNew = true;
    }

    public override void TaskComplete()
    {
        this.IsRewarded = true;
    }

    public override bool IsAllTaskComplete()
    {
        // Before the last index the chain is never complete; at the last index it is complete only
        // once the player reaches level 99.
        if (this.m_TaskIndex < this.levels.Length - 1)
        {
            return false;
        }
        else
        {
            return PlayData.Level >= this.levels[this.levels.Length-1];
        }
    }

    public override string GetTitle()
    {
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_LEVEL_TO"),levels[GameController.Data.TaskPlayerIndex]); 
    }

    public override string GetContent()
    {
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_LEVEL_TO"),levels[GameController.Data.TaskPlayerIndex]);  
    }

    public override string GetIcon()
    {
        return "tongyong";
    }

    public override System.DateTime GetLastCompleteTime()
    {
        return System.DateTime.Now;
    }
}
