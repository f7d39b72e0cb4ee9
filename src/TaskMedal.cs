/*
 * Main-line task chain asking the player to reach the next medal rank. TaskMedalIndex in the saved
 * data is the rank already claimed. The check compares PlayData.Medal against it, and NextTask
 * advances it by one and mirrors it into m_TaskIndex. The chain ends once the index reaches the
 * last entry of the medal sprite list.
 */
using UnityEngine;

public class TaskMedal : BaseTask{

    GameReward[] taskReward = {
			new GameReward(RewardType.PETROL, null, 200),
			new GameReward(RewardType.GOLD, null, 100),
			new GameReward(RewardType.EXP, null, 50),

		};

    public override void InitTask()
    {
        this.taskType = TASK_TYPE.MAIN;
    }

    public override bool CheckCurrentTaskDone()
    {
        bool isDone = false;
        // The target is the rank the title names, one above the stored index.
        if ((int)PlayData.Medal > GameController.Data.TaskMedalIndex)
        {
            isDone = true;
        }
        else
        {
            isDone = false;
        }
        Debug.Log("Player Medal Done " + isDone);
        return isDone;
    }

    public override GameReward[] GetTaskReward()
    {
        return taskReward;
    }

    public override void NextTask()
    {
        this.IsRewarded = false;
        // Advancing before the title is read makes the title name the following rank, e.g. index 2
        // becomes 3 and the title shows MEDAL4.
        GameController.Data.TaskMedalIndex++;
        this.m_TaskIndex = GameController.Data.TaskMedalIndex;
        this.IsNew = true;
    }

    public override void TaskComplete()
    {
        this.IsRewarded = true;
    }

   public override bool IsAllTaskComplete()
    {
        // With 5 medal sprites the chain ends at index 4.
        return GameController.Data.TaskMedalIndex >= GameController.Asset.spriteMedal.Length-1;
    }

   public override string GetTitle()
   {
       return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_MEDAL_TO"),I2.Loc.LocalizationManager.GetTermTranslation("MEDAL" + (GameController.Data.TaskMedalIndex+1)));
   }

   public override string GetContent()
   {
       return string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TASK_MEDAL_TO"),I2.Loc.LocalizationManager.GetTermTranslation("MEDAL" + (GameController.Data.TaskMedalIndex+1))); 
   }

   public override string GetIcon()
   {
       return "shengwang";
   }

   public override System.DateTime GetLastCompleteTime()
   {
       return System.DateTime.Now;
   }
}
