/*
 * Init stores the rewards, state and callback, writes the title, the content and one line per
 * reward, and then sets up getButton according to the state. OnTapGet pays out only from READY and
 * moves the popup to ALREADY_GET, so the rewards are granted at most once per Init. Bringing the
 * popup in plays an opening sound, and dismissing it just deactivates it.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup listing a set of rewards, one line each. A READY set can be claimed once with getButton;
/// NOT_SHOW only lists the rewards, without the button.
/// </summary>
public class RewardPopup : BaseUI
{
    public enum REWARD_STATE
    {
        NOT_SHOW,
        NOT_READY,
        READY,
        ALREADY_GET
    }

    public Text textTitle;
    public Text textContent;
    public Text textRewards;
    public Button getButton;

    private GameReward[] m_Rewards;
    /// <summary>
    /// This is the only guard in OnTapGet, so each call to Init resets whether the rewards can be
    /// claimed again.
    /// </summary>
    private REWARD_STATE m_State;
    private Action m_OnGetReward;

    public override void OnBringIn()
    {
        gameObject.SetActive(true);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    public override void OnDismiss()
    {
        gameObject.SetActive(false);
    }

    public void Init(string title, string content, GameReward[] rewards, REWARD_STATE state, Action onGetReward)
    {
        m_Rewards = rewards;
        m_State = state;
        m_OnGetReward = onGetReward;

        textTitle.text = title;
        textContent.text = content;
        // Each reward adds its translation, " +", its amount and a newline, so the text always
        // ends with a newline. A reward with amount 50 gives the translation followed by " +50".
        // An empty rewards array leaves the text empty.
        string lines = "";
        foreach (GameReward reward in rewards)
        {
            // Troop rewards are named by their army code, the others by their type.
            string term = reward.rewardCode != null ? reward.rewardCode : reward.rewardType.ToString();
            lines += LocalizationManager.GetTermTranslation(term) + " +" + reward.amount + "\n";
        }
        textRewards.text = lines;

        // The button is hidden only for NOT_SHOW. For NOT_READY and ALREADY_GET it stays visible
        // but cannot be pressed.
        getButton.gameObject.SetActive(state != REWARD_STATE.NOT_SHOW);
        getButton.interactable = state == REWARD_STATE.READY;
        // Passing true lets the search include inactive children as well as the button itself. For
        // NOT_SHOW no branch below runs, so the label keeps its old text, but the button is hidden
        // anyway.
        Text textGet = getButton.GetComponentInChildren<Text>(true);
        if (state == REWARD_STATE.READY)
        {
            textGet.text = LocalizationManager.GetTermTranslation("REWARD_READY");
        }
        else if (state == REWARD_STATE.NOT_READY)
        {
            textGet.text = LocalizationManager.GetTermTranslation("REWARD_NOT_READY");
        }
        else if (state == REWARD_STATE.ALREADY_GET)
        {
            textGet.text = LocalizationManager.GetTermTranslation("REWARD_ALREADY");
        }
    }

    public void OnTapGet()
    {
        if (m_State != REWARD_STATE.READY)
        {
            return;
        }
        // The state changes before anything is granted, so any later tap stops at the guard above.
        // The order after that is: rewards added to PlayData, reward effects, the caller's
        // callback, then dismissal.
        m_State = REWARD_STATE.ALREADY_GET;
        PlayData.AddReward(m_Rewards);
        OutGameUIManager.Instance.PopupRewardFX(m_Rewards);
        if (m_OnGetReward != null)
        {
            m_OnGetReward();
        }
        OnDismiss();
    }

    public void OnTapClose()
    {
        OnDismiss();
    }
}
