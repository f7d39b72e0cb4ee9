using System;
using UnityEngine;

/// <summary>
/// Holds the main and daily tasks and the session counters the daily tasks read. The counters
/// are not saved: each daily task counts what was done since the game started.
/// </summary>
public class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Raised for each task that is done and not yet claimed, after anything that can finish one.
    /// </summary>
    public static event Action<BaseTask> OnTaskComplete;
    public static event Action OnTaskRefresh;

    public TaskBuilding TBuilding = new TaskBuilding();
    public TaskTech TTech = new TaskTech();
    public TaskPlayer TPlayer = new TaskPlayer();
    public TaskMission TMission = new TaskMission();
    public TaskMedal TMedal = new TaskMedal();
    public TaskDayCollect TDayCollect = new TaskDayCollect();
    public TaskDayMission TDayMission = new TaskDayMission();
    public TaskDayGems TDayGems = new TaskDayGems();
    public TaskDayVS TDayVS = new TaskDayVS();
    public TaskDaySlots TDaySlots = new TaskDaySlots();

    public int NowCollectTimes;
    public int NowGemsTimes;
    public int NowMissionTimes;
    public int NowSlotsTimes;
    public int NowVSTimes;

    private BaseTask[] m_MainTasks;
    private BaseTask[] m_DailyTasks;

    void Awake()
    {
        // In the task screen's order.
        m_MainTasks = new BaseTask[] { TBuilding, TTech, TPlayer, TMission, TMedal };
        m_DailyTasks = new BaseTask[] { TDayCollect, TDayMission, TDayGems, TDayVS, TDaySlots };
    }

    void Start()
    {
        RefreshNewTask();
    }

    void OnEnable()
    {
        ResourceUI.OnPetrolCollected += ResourceUI_OnPetrolCollected;
        PlayData.OnGemsAdd += PlayData_OnGemsAdd;
        PlayData.OnLevelUp += PlayData_OnLevelUp;
        PlayData.OnMedalUp += PlayData_OnMedalUp;
        GameManager.OnGameEnd += GameManager_OnGameEnd;
        BuildingManager.OnBuildingComplete += BuildingManager_OnBuildingComplete;
        TechManager.OnTechUpgradeComplete += TechManager_OnTechUpgradeComplete;
        OutGameUIManager.OnUIInited += OutGameUIManager_OnUIInited;
    }

    void OnDisable()
    {
        ResourceUI.OnPetrolCollected -= ResourceUI_OnPetrolCollected;
        PlayData.OnGemsAdd -= PlayData_OnGemsAdd;
        PlayData.OnLevelUp -= PlayData_OnLevelUp;
        PlayData.OnMedalUp -= PlayData_OnMedalUp;
        GameManager.OnGameEnd -= GameManager_OnGameEnd;
        BuildingManager.OnBuildingComplete -= BuildingManager_OnBuildingComplete;
        TechManager.OnTechUpgradeComplete -= TechManager_OnTechUpgradeComplete;
        OutGameUIManager.OnUIInited -= OutGameUIManager_OnUIInited;
    }

    void ResourceUI_OnPetrolCollected(Transform obj)
    {
        NowCollectTimes++;
        CheckTaskComplete();
    }

    /// <summary>
    /// Each spending of gems counts once, whatever the amount.
    /// </summary>
    void PlayData_OnGemsAdd(int gems, int gemsAdd)
    {
        if (gemsAdd < 0)
        {
            NowGemsTimes++;
            CheckTaskComplete();
        }
    }

    void PlayData_OnLevelUp(int level)
    {
        CheckTaskComplete();
    }

    void PlayData_OnMedalUp(MEDAL medal)
    {
        CheckTaskComplete();
    }

    void GameManager_OnGameEnd(bool ifWin)
    {
        // Every versus fight counts; campaign battles count when won.
        if (GameController.Game.isVS)
        {
            NowVSTimes++;
        }
        else if (ifWin)
        {
            NowMissionTimes++;
        }
        CheckTaskComplete();
    }

    void BuildingManager_OnBuildingComplete(string buildingCode)
    {
        CheckTaskComplete();
    }

    void TechManager_OnTechUpgradeComplete(TechSaveData saveData)
    {
        CheckTaskComplete();
    }

    /// <summary>
    /// The local save is loaded before Start, but the server's copy may replace it while loading,
    /// so the tasks are read again once the base screen is up.
    /// </summary>
    void OutGameUIManager_OnUIInited()
    {
        RefreshNewTask();
    }

    public void RefreshNewTask()
    {
        foreach (BaseTask task in m_MainTasks)
        {
            task.InitTask();
        }
        foreach (BaseTask task in m_DailyTasks)
        {
            task.InitTask();
        }
        if (OnTaskRefresh != null)
        {
            OnTaskRefresh();
        }
    }

    void CheckTaskComplete()
    {
        if (OnTaskComplete == null)
        {
            return;
        }
        foreach (BaseTask task in m_MainTasks)
        {
            if (IsMainTaskDone(task))
            {
                OnTaskComplete(task);
            }
        }
        foreach (BaseTask task in m_DailyTasks)
        {
            if (IsDailyTaskDone(task))
            {
                OnTaskComplete(task);
            }
        }
    }

    /// <summary>
    /// A finished chain is skipped before its check, which can fail past the last step.
    /// </summary>
    bool IsMainTaskDone(BaseTask task)
    {
        return !task.IsAllTaskComplete() && !task.IsRewarded && task.CheckCurrentTaskDone();
    }

    bool IsDailyTaskDone(BaseTask task)
    {
        return !task.IsRewarded && task.CheckCurrentTaskDone();
    }

    /// <summary>
    /// The title of the first main task still running; empty when all are finished.
    /// </summary>
    public string GetMainTitle()
    {
        foreach (BaseTask task in m_MainTasks)
        {
            if (!task.IsAllTaskComplete())
            {
                return task.GetTitle();
            }
        }
        return "";
    }

    public int GetMainDoneCount()
    {
        int count = 0;
        foreach (BaseTask task in m_MainTasks)
        {
            if (IsMainTaskDone(task))
            {
                count++;
            }
        }
        return count;
    }

    public int GetDailyDoneCount()
    {
        int count = 0;
        foreach (BaseTask task in m_DailyTasks)
        {
            if (IsDailyTaskDone(task))
            {
                count++;
            }
        }
        return count;
    }

    public int GetAllDoneCount()
    {
        return GetMainDoneCount() + GetDailyDoneCount();
    }
}
