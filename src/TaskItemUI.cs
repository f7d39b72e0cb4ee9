/*
 * Shows one task row and lets the player claim its reward. UpdateUI sets the button's text, sprite
 * and clickability, the content line, the timer and a pulsing icon highlight. These follow the
 * task's type, done check and rewarded flag, and daily tasks also have a greyed already-rewarded
 * state. Claiming adds and shows the reward, then either pools the row once all tasks are complete
 * or advances the task and redraws the row and the task count.
 */
using FullSerializer;
using I2.Loc;
using LeanCloud;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TaskItemUI : MonoBehaviour
{
    public BaseTask task;

    public Text textName;
    public Text textContent;
    public TaskTimerUI timerUI;
    public Image imageIcon;
    public Image imageIconBG;
    public Image imageReward;
    public Button finishButton;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
    }

    public void Init(BaseTask baseTask)
    {
        task = baseTask;
        UpdateUI();
    }

    void UpdateUI()
    {
        textName.text = task.GetTitle();
        imageIcon.sprite = GameController.Asset.GetTaskByCode(task.GetIcon());
        imageIconBG.enabled = false;
        // DOKill(true) completes any earlier yoyo fade first, so repeated updates don't stack
        // endless loops on the highlight.
        imageIconBG.DOKill(true);
        if (task.taskType == BaseTask.TASK_TYPE.DAILY)
        {
            if (task.IsRewarded)
            {
                finishButton.GetComponentInChildren<Text>().text = LocalizationManager.GetTermTranslation("REWARD_ALREADY");
                finishButton.GetComponent<Image>().sprite = GameController.Asset.taskAlready;
                // Disabling the Button component blocks clicks while the button stays visible with
                // the already-rewarded sprite.
                finishButton.enabled = false;

                textContent.gameObject.SetActive(false);
                imageReward.color = Color.grey;
            }
            else
            {
                if (task.CheckCurrentTaskDone())
                {
                    finishButton.GetComponentInChildren<Text>().text = LocalizationManager.GetTermTranslation("REWARD_READY");
                    finishButton.GetComponent<Image>().sprite = GameController.Asset.taskReady;
                    finishButton.enabled = true;
                    imageIconBG.enabled = true;
                    timerUI.Init(true);
                    // A loop count of -1 repeats forever, fading between the current alpha and 0.5
                    // over 0.8 seconds each way, until the next UpdateUI kills it.
                    imageIconBG.DOFade(0.5f, 0.8f).SetLoops(-1, LoopType.Yoyo);
                }
                else
                {
                    finishButton.GetComponentInChildren<Text>().text = LocalizationManager.GetTermTranslation("REWARD_NOT_READY");
                    finishButton.GetComponent<Image>().sprite = GameController.Asset.taskDisable;
                    finishButton.enabled = false;
                    timerUI.Init(false);
                }
                imageReward.color = Color.white;
                textContent.gameObject.SetActive(true);
            }
        }
        else
        {
            // Non-daily tasks have no separate rewarded look: they show ready only when done and
            // not yet rewarded, and only then is the timer set.
            if (task.CheckCurrentTaskDone() && !task.IsRewarded)
            {
                finishButton.GetComponentInChildren<Text>().text = LocalizationManager.GetTermTranslation("REWARD_READY");
                finishButton.GetComponent<Image>().sprite = GameController.Asset.taskReady;
                finishButton.enabled = true;
                textContent.gameObject.SetActive(true);
                timerUI.Init(true);
            }
            else
            {
                finishButton.GetComponentInChildren<Text>().text = LocalizationManager.GetTermTranslation("REWARD_NOT_READY");
                finishButton.GetComponent<Image>().sprite = GameController.Asset.taskDisable;
                finishButton.enabled = false;
                textContent.gameObject.SetActive(false);
            }
            imageReward.color = Color.white;
        }
    }

    public void OnTapReward()
    {
        OutGameUIManager.Instance.PlayClickSound();
        // Only shows the task's reward in a preview popup; nothing is granted here.
        OutGameUIManager.Instance.PopupRewardUI
        (
           LocalizationManager.GetTermTranslation("TASK_REWARD"),
           LocalizationManager.GetTermTranslation("TASK_REWARD_INFO"),
           task.GetTaskReward(),
           RewardPopup.REWARD_STATE.NOT_SHOW
        );
    }

    public void OnTapFinish()
    {
        // To detect whether the task is done.
        OutGameUIManager.Instance.PlayClickSound();
        // The done check runs again at tap time, so the reward is granted only if the current task
        // is done now.
        if (!task.CheckCurrentTaskDone())
        {
            return;
        }
        PlayData.AddReward(task.GetTaskReward());
        OutGameUIManager.Instance.PopupRewardFX(task.GetTaskReward());
        if (task.IsAllTaskComplete())
        {
            ObjectPoolManager.destroyPooled(this.gameObject);
        }
        else
        {
            // The task is completed and advanced before UpdateUI, so the row redraws for the next
            // task.
            task.TaskComplete();
            task.NextTask();
            //  Update text ui
            UpdateUI();
            OutGameUIManager.Instance.taskUI.UpdateTaskCountUI();
        }
    }

}
