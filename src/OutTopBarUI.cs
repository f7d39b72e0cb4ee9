/*
 * Keeps the top bar in step with the player's data: name, level, medal, experience, gold, petrol,
 * gems, the current task title, and badges for finished tasks and unread messages. Start fills the
 * name and badges and subscribes to PlayData and TaskManager events. OnDestroy removes those
 * handlers, so they stay active while the bar is disabled. OnEnable refreshes the resource numbers
 * and the free-gems button each time the bar is shown. Resource changes animate the new number in,
 * and the tap handlers either grant resources or open other screens through OutGameUIManager.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

/*
 * Class to update Out-Battle top bar
 */

public class OutTopBarUI : MonoBehaviour {

    public Image imagePetrol;
    public Image imageGold;
    public Image imageGems;
    public Image imageUserIcon;
    public Image imageMedal;
    public Text textUserName;
    public Text textLevel;
    public GameObject taskBudge;
    public Text taskCount;
    public GameObject freeObj;
    public GameObject messageBudge;
    public Text messageCount;
    public Scrollbar expBar;
        
    public Text textMedal;
    public Text textGold;
    public Text textPetrol;
    public Text textGems;
    public Text textTask;

	// Use this for initialization
	private void Start ()
    {
        UpdateName();
        UpdateTaskCount();
        UpdateMessageCount();

        PlayData.OnPetrolAdd += PlayData_OnPetrolAdd;
        PlayData.OnGoldAdd += PlayData_OnGoldAdd;
        PlayData.OnGemsAdd += PlayData_OnGemsAdd;
        TaskManager.OnTaskComplete += TaskManager_OnTaskComplete;
        TaskManager.OnTaskRefresh += TaskManager_OnTaskRefresh;
    }

    private void OnEnable()
    {
        UpdateResources();

        // The free-gems button shows only when a reward video is already cached, and this is
        // checked only when the bar is enabled.
        if(GameController.AD.HasCachedRewardVideo())
        {
            freeObj.SetActive(true);
        }
        else
        {
            freeObj.SetActive(false);
        }
    }

    private void OnDisable()
    {
    }

    private void OnDestroy()
    {
        TaskManager.OnTaskRefresh -= TaskManager_OnTaskRefresh;
        TaskManager.OnTaskComplete -= TaskManager_OnTaskComplete;
        PlayData.OnPetrolAdd -= PlayData_OnPetrolAdd;
        PlayData.OnGoldAdd -= PlayData_OnGoldAdd;
        PlayData.OnGemsAdd -= PlayData_OnGemsAdd;
    }

    public void UpdateName()
    {
        textUserName.text = PlayData.NickName;
        textLevel.text = "Lv " + PlayData.Level;
        imageUserIcon.sprite = GameController.Asset.GetAvatarSmall(PlayData.Avatar);

        // The term key is MEDAL followed by the medal's integer value; for example, a medal value
        // of 2 looks up MEDAL2.
        textMedal.text = I2.Loc.LocalizationManager.GetTermTranslation("MEDAL" + (int)PlayData.Medal);
        imageMedal.sprite = GameController.Asset.GetMedal(PlayData.Medal);

        expBar.size = Utils.GetExpProgress(PlayData.Level, PlayData.Exp);
    }

    private void UpdateResources()
    {
        // Negative balances are clamped to 0 in PlayData itself, not only in the displayed text.
        if (PlayData.Gold < 0)
        {
            PlayData.Gold = 0;
        }
        if (PlayData.Petrol < 0)
        {
            PlayData.Petrol = 0;
        }
        if (PlayData.Gems < 0)
        {
            PlayData.Gems = 0;
        }

        textGold.text = PlayData.Gold.ToString();
        textGems.text = PlayData.Gems.ToString();
        textPetrol.text = PlayData.Petrol.ToString();

        // Task
        string taskContent = GameController.Task.GetMainTitle();

        // Each '<' allows one pass, which bounds the loop, and the passes strip tags from the end.
        // For example, 'Win <color=red>3</color> now' has two '<': the first pass removes
        // '</color>', the second removes '<color=red>', leaving 'Win 3 now'.
        int tagOpenCount = 0;
        for (int ind = 0; ind < taskContent.Length; ind++)
        {
            if (taskContent[ind] == '<')
            {
                tagOpenCount++;
            }
        }
        for (int ind = 0; ind < tagOpenCount; ind++)
        {
            // The tag is the last '>' and the nearest '<' before it; a '<' with no '>' after it is
            // plain text and stays.
            int tagEnd = taskContent.LastIndexOf('>');
            int tagStart = tagEnd < 0 ? -1 : taskContent.LastIndexOf('<', tagEnd);

            // No '>' left, or no '<' before it: no tag is left, so the loop stops.
            if (tagStart < 0)
            {
                break;
            }

            // The '>' is removed first so tagStart stays valid; then the span from '<' up to the
            // old '>' is removed.
            taskContent = taskContent.Remove(tagEnd, 1);
            taskContent = taskContent.Remove(tagStart, tagEnd - tagStart);
        }
        textTask.text = taskContent;

    }

    private void UpdateTaskCount()
    {
        int count = GameController.Task.GetAllDoneCount();
        // The badge hides when no finished task is waiting. It is refreshed on both the
        // task-complete and task-refresh events.
        if (count <= 0)
        {
            taskBudge.SetActive(false);
        }
        else
        {
            taskBudge.SetActive(true);
            taskCount.text = count.ToString();
        }
    }

    public void UpdateMessageCount()
    {
        // The badge shows the unread count from NetdataManager. MessageUI sets that count to 0
        // when it closes, then calls this to hide the badge.
        if (NetdataManager.NewFeedsCount > 0)
        {
            messageBudge.SetActive(true);
            messageCount.text = NetdataManager.NewFeedsCount.ToString();
        }
        else
        {
            messageBudge.SetActive(false);
        }
    }

    #region On Data Change
    private void PlayData_OnPetrolAdd(int petrol, int added)
    {
        // DOText animates the label to the new total over 1 second, scrambling through digits,
        // with rich text off.
        textPetrol.DOText(petrol.ToString(), 1, false, ScrambleMode.Numerals);
    }

    private void PlayData_OnGemsAdd(int gems, int added)
    {
        textGems.DOText(gems.ToString(), 1, false, ScrambleMode.Numerals);
    }

    private void PlayData_OnGoldAdd(int gold, int added)
    {
        textGold.DOText(gold.ToString(), 1, false, ScrambleMode.Numerals);
    }

    #endregion

    #region Click Functions
    public void OnTapAddGold()
    {
        // Grants 1000 gold at once, with no cost taken here.
        PlayData.AddGold(1000);
    }

    public void OnTapAddPetrol()
    { 
        PlayData.AddPetrol(1000);
    }

    public void OnTapAddGems()
    {
        OutGameUIManager.Instance.GotoIAPUI();
    }



    public void OnTapTask()
    {
        OutGameUIManager.Instance.GotoTaskUI();
    }

    public void OnTapWheel()
    {
        OutGameUIManager.Instance.GotoWheelUI();
    }

    public void OnTapSlots()
    {
        OutGameUIManager.Instance.PopupSlotsUI();
    }

    public void OnTapMessage()
    {
        OutGameUIManager.Instance.GotoMessageUI();
    }

    public void OnTapFreeGems()
    {
        // The result goes into the analytics label as MainUI_True or MainUI_False, through bool's
        // ToString.
        bool success = GameController.AD.ShowRewardVideo();

        GoogleAnalyticsV4.instance.LogEvent("ads", "OnTapFreeGems", "MainUI_" + success, 1);
    }

    public void OnTapIAPPack()
    {
        OutGameUIManager.Instance.PopupIAPUI();
    }

    public void OnTapChat()
    {
        OutGameUIManager.Instance.GotoChatUI();
    }


    #endregion


    #region On Task Complete

    private void TaskManager_OnTaskComplete(BaseTask taskObj)
    {
        UpdateTaskCount();
    }

    private void TaskManager_OnTaskRefresh()
    {
        UpdateTaskCount();
    }

    #endregion
}
