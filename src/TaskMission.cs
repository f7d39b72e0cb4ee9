/*
 * Main-line task chain for finishing story chapters in order. TaskMissionIndex counts chapters
 * already rewarded. The check looks at chapter index+1 by its CHAPTER term name, and NextTask
 * bumps the index and copies it into m_TaskIndex. Once the index reaches Constant.MAX_CHAPTER, the
 * check returns false and IsAllTaskComplete returns true.
 */
using UnityEngine;

public class TaskMission : BaseTask{
    const int MAX_MISSION_COUNT=6;

    GameReward[] taskReward = {
			new GameReward(RewardType.PETROL, null, 500),
			new GameReward(RewardType.GOLD, null, 100),
			new GameReward(RewardType.EXP, null, 50),

		};

    public override void InitTask()
    {
        this.taskType = TASK_TYPE.MAIN;
    }

    public override bool CheckCurrentTaskDone()
    {
        // At MAX_CHAPTER the chain is finished, so it never reports done again, matching
        // IsAllTaskComplete.
        if (GameController.Data.TaskMissionIndex == Constant.MAX_CHAPTER)
            return false;
        bool isDone = false;
        // Index 0 checks CHAPTER1 and index 2 checks CHAPTER3; the same key names the chapter in
        // the title and content.
        if (GameController.Data.IsChapterComplete("CHAPTER" + (GameController.Data.TaskMissionIndex + 1)))
        {
            isDone = true;
        }
        else
        {
            isDone = false;
        }
        Debug.Log("Mission Task Done " + isDone);
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        return taskReward;
    }

    public override void NextTask()
    {
        this.IsRewarded = false;
        GameController.Data.TaskMissionIndex++;
        this.m_TaskIndex = GameController.Data.TaskMissionIndex;
        this.IsNew = true;
    }

    public override void TaskComplete()
    {
        this.IsRewarded = true;
    }
    
    public override bool IsAllTaskComplete()
    {
        return GameController.Data.TaskMissionIndex >= Constant.MAX_CHAPTER;
    }

    public override string GetTitle()
    {
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_MISSION_TO"),I2.Loc.LocalizationManager.GetTermTranslation("CHAPTER" + (GameController.Data.TaskMissionIndex+1))); 
    }

    public override string GetContent()
    {
        return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_MISSION_TO"),I2.Loc.LocalizationManager.GetTermTranslation("CHAPTER" + (GameController.Data.TaskMissionIndex+1))); 
    }

    public override string GetIcon()
    {
        return "guanka";
    }

    public override System.DateTime GetLastCompleteTime()
    {
        return System.DateTime.Now;
    }
}
