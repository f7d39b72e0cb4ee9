/*
 * Main-line task that keeps asking the player to raise the eleven techs listed in TECH_CODE,
 * targeting the first tech with the lowest goal level below the cap. TaskTechIndex in the saved
 * data maps each code to its goal level. GetCurrentTaskIndex picks the code, the check compares
 * GameController.Tech's actual level against that goal, and NextTask raises the goal by one and
 * picks again. Rewards grow linearly with the tech's next level.
 */
using UnityEngine;

public class TaskTech : BaseTask {

    GameReward[] taskReward = {
			new GameReward(RewardType.PETROL, null, 10),
			new GameReward(RewardType.GOLD, null, 5),
			new GameReward(RewardType.EXP, null, 15),

		};

    public static string[] TECH_CODE = new string[]
		{
			"TE1",
			"TE2",
			"TE3",
			"TE4",
			"TE5",
			"TE6",
			"TE7",
			"TE8",
			"TE9",
			"TE10",
			"TE11",
		};

    public override void InitTask()
    {
        this.m_TaskIndex=GetCurrentTaskIndex();
        taskType = TASK_TYPE.MAIN;
    }

    public override bool CheckCurrentTaskDone()
    {
        // Both lookups index the saved map by code, so every TECH_CODE entry must be a key in
        // TaskTechIndex.
        int levelTechCurrent = GameController.Tech.GetTechLevel(TECH_CODE[this.m_TaskIndex]);
        int levelTarget = GameController.Data.TaskTechIndex[TECH_CODE[this.m_TaskIndex]];
        bool isDone = false;
        if (levelTechCurrent >= levelTarget)
        { isDone = true; }
        else
        { isDone = false; }
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        // Rewards scale with the next level: at current level 2, nextLevel = 3 gives 30 fuel, 15 gold and
        // 45 exp.
        int nextLevel = GameController.Tech.GetTechLevel(TECH_CODE[this.m_TaskIndex])+1;
        this.taskReward[0].amount = 10 * nextLevel;
        this.taskReward[1].amount = 5 * nextLevel;
        this.taskReward[2].amount = 15 * nextLevel;
        return taskReward;
    }

    public override void NextTask()
    {
        this.IsRewarded = false;
        // Raising the current tech's goal usually moves the pick to another tech; e.g. with goals
        // TE1=1 and TE2=1, TE1 is picked, and once TE1 becomes 2 the pick moves to TE2.
        GameController.Data.TaskTechIndex[TECH_CODE[this.m_TaskIndex]]++;
        this.m_TaskIndex = GetCurrentTaskIndex();
        this.IsNew = true;
    }

    public override bool IsAllTaskComplete()
    {
        bool isComplete = true;
        // Completion is judged over every key in the saved map, not only the codes in TECH_CODE.
        foreach (string code in GameController.Data.TaskTechIndex.Keys)
        {
            if (GameController.Data.TaskTechIndex[code] < Constant.MAX_TECH_LEVEL)
            { isComplete = false; break; }
        }
        return isComplete;
    }

    public override void TaskComplete()
    {
        this.IsRewarded = true;
    }

    public override string GetTitle()
    {
        // The title shows the goal level plus one, so a goal of 3 reads as level 4.
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_TECH_TO"),I2.Loc.LocalizationManager.GetTermTranslation(TECH_CODE[this.m_TaskIndex]),(GameController.Data.TaskTechIndex[TECH_CODE[this.m_TaskIndex]] + 1)); 
    }

    public override string GetContent()
    {
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_TECH_TO"), I2.Loc.LocalizationManager.GetTermTranslation(TECH_CODE[this.m_TaskIndex]), (GameController.Data.TaskTechIndex[TECH_CODE[this.m_TaskIndex]] + 1)); 
    }

    public override string GetIcon()
    {
        // The tech code doubles as the icon name.
        return TECH_CODE[this.m_TaskIndex];
    }

    public int GetCurrentTaskIndex()
    {
        int techIndex = 0;
        // Starting at the tech cap, a tech whose target already equals the cap is never
        // picked; if all are there, index 0 is returned.
        int minLevel=Constant.MAX_TECH_LEVEL;
        for (int i = 0; i < TECH_CODE.Length; i++)
        {
            if (GameController.Data.TaskTechIndex[TECH_CODE[i]] < minLevel)
            { 
                techIndex=i;
                minLevel=GameController.Data.TaskTechIndex[TECH_CODE[i]];
            }
        }
        return techIndex;
    }

    public override System.DateTime GetLastCompleteTime()
    {
        return System.DateTime.Now;
    }
}
