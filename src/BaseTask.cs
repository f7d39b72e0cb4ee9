/*
 * Abstract base for main, daily and achievement tasks. Subclasses supply progress checks, rewards,
 * text, icon and completion time; IsNew, IsRewarded and the protected m_TaskIndex are the shared
 * state they set as tasks are completed and advanced.
 */
using UnityEngine;
using System;
[Serializable]
public abstract class BaseTask
{
    public enum TASK_TYPE
    {
        MAIN,
        DAILY,
        ACHIEVEMENT
    }
    public TASK_TYPE taskType;

    public bool IsNew;
    public bool IsRewarded;


    protected int m_TaskIndex;

    public int TaskIndex
    {
        get
        {
            return m_TaskIndex;
        }
    }

    public abstract void InitTask();
    public abstract GameReward[] GetTaskReward();
    public abstract void NextTask();
    public abstract void TaskComplete();
    public abstract bool CheckCurrentTaskDone();

    public abstract string GetTitle();
    public abstract string GetContent();
    public abstract DateTime GetLastCompleteTime();
    public abstract string GetIcon();

    public abstract bool IsAllTaskComplete();
}
