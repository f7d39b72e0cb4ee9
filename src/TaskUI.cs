/*
 * Shows a two-tab task panel in which each task group becomes a pooled row under gridRect, and
 * keeps small badges showing how many tasks are done. Init selects the main tab and fills the
 * badges, and the tab buttons swap the tab sprites and rebuild the list. Which tab is open is read
 * back from tabMainTask's sprite, so the level-up handler refreshes only the main list. OnBringIn
 * subscribes to level-up events and OnDismiss unsubscribes, so the two calls must stay paired.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskUI : BaseUI {
    public GameObject TaskItemPref;
    public RectTransform gridRect;

    public Text textMainCount;
    public Text textDailyCount;
    public Text textAchievementCount;
    public GameObject mainCountObj;
    public GameObject dailyCountObj;
    public GameObject achievementCountObj;

    public Image tabMainTask;
    public Image tabDailyTask;
    public Image tabAchievement;

    GameObject[] armyObjs;
    /// <summary>
    /// Holds the rows now under gridRect. ClearUI returns them to the pool before each rebuild, so
    /// switching tabs never stacks rows.
    /// </summary>
    List<GameObject> m_taskList = new List<GameObject>();
    void Start () {
		
	}
    public override void OnBringIn()
    {
        gameObject.SetActive(true);
        // Each call adds one more subscription, and only OnDismiss removes it.
        PlayData.OnLevelUp += PlayData_OnLevelUp;
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    private void PlayData_OnLevelUp(int level)
    {
        // The sprite is the only record of the open tab. If the daily tab is showing, a level-up
        // changes nothing.
        if(tabMainTask.sprite == GameController.Asset.Tab_Active)
        {
            UpdateMainUI();
        }
    }

    public override void OnDismiss()
    {
        PlayData.OnLevelUp -= PlayData_OnLevelUp;
        GameController.Task.RefreshNewTask();
        gameObject.SetActive(false);
    }

    public void Init()
    {
        OnTapMainTask();
        UpdateTaskCountUI();
    }

    /// <summary>
    /// Only groups with unfinished tasks get a row, in the order of the checks below. For example,
    /// if the building and tech groups are complete, three rows remain.
    /// </summary>
    void UpdateMainUI()
    {
        ClearUI();
        List<BaseTask> tasks = new List<BaseTask>();

        if (!GameController.Task.TBuilding.IsAllTaskComplete())
        {
            tasks.Add(GameController.Task.TBuilding);
        }
        if (!GameController.Task.TTech.IsAllTaskComplete())
        {
            tasks.Add(GameController.Task.TTech);
        }
        if (!GameController.Task.TPlayer.IsAllTaskComplete())
        {
            tasks.Add(GameController.Task.TPlayer);
        }
        if (!GameController.Task.TMission.IsAllTaskComplete())
        {
            tasks.Add(GameController.Task.TMission);
        }
        if (!GameController.Task.TMedal.IsAllTaskComplete())
        {
            tasks.Add(GameController.Task.TMedal);
        }

        for (int i = 0; i < tasks.Count; i++)
        {
            GameObject go = ObjectPoolManager.createPooled(TaskItemPref);
            // SetParent keeps the world transform by default, so the next two lines reset the
            // local scale to one and the z position to zero.
            go.transform.SetParent(gridRect);
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            Utils.SetPositionZ(go.GetComponent<RectTransform>(), 0f);
            go.GetComponent<TaskItemUI>().Init(tasks[i]);
            m_taskList.Add(go);
        }
        tasks.Clear();
    }

    /// <summary>
    /// The daily list always has these five rows in this fixed order, whether or not they are done.
    /// </summary>
    void UpdateDailyUI()
    {
        ClearUI();
        List<BaseTask> tasks = new List<BaseTask>();
        tasks.Add(GameController.Task.TDayCollect);
        tasks.Add(GameController.Task.TDayMission);
        tasks.Add(GameController.Task.TDayGems);
        tasks.Add(GameController.Task.TDayVS);
        tasks.Add(GameController.Task.TDaySlots);

        for (int i = 0; i < tasks.Count; i++)
        {
            GameObject go = ObjectPoolManager.createPooled(TaskItemPref);
            go.transform.SetParent(gridRect);
            go.GetComponent<RectTransform>().localScale = Vector3.one;
            Utils.SetPositionZ(go.GetComponent<RectTransform>(), 0f);
            go.GetComponent<TaskItemUI>().Init(tasks[i]);
            m_taskList.Add(go);
        }
        tasks.Clear();
    }

    public void UpdateTaskCountUI()
    {
        int mainDoneCount = GameController.Task.GetMainDoneCount();
        int dailyDoneCount = GameController.Task.GetDailyDoneCount();

        // A badge shows only for a count above zero. At zero the badge object is hidden, and its
        // text is left as it was.
        if (mainDoneCount > 0)
        {
            mainCountObj.SetActive(true);
            textMainCount.text = mainDoneCount.ToString();
        }
        else
        {
            mainCountObj.SetActive(false);
        }

        if (dailyDoneCount > 0)
        {
            dailyCountObj.SetActive(true);
            textDailyCount.text = dailyDoneCount.ToString();
        }
        else
        {
            dailyCountObj.SetActive(false);
        }

        achievementCountObj.SetActive(false);
    }

    void ClearUI()
    {
        if (m_taskList.Count > 0)
        {
            for (int i = 0; i < m_taskList.Count; i++)
            {
                ObjectPoolManager.destroyPooled(m_taskList[i]);
            }
        }
        m_taskList.Clear();
    }

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void OnTapDailyTask()
    {
        // The sprites are set before the rebuild because PlayData_OnLevelUp reads tabMainTask's
        // sprite to decide whether to refresh.
        tabMainTask.sprite = GameController.Asset.Tab_InActive;
        tabDailyTask.sprite = GameController.Asset.Tab_Active;
        UpdateDailyUI();
    }

    public void OnTapMainTask()
    {
        tabMainTask.sprite = GameController.Asset.Tab_Active;
        tabDailyTask.sprite = GameController.Asset.Tab_InActive;
        UpdateMainUI();
    }

    public void OnTapAchievement()
    {
        OutGameUIManager.Instance.PushNotification("Next Version...");
    }
}
