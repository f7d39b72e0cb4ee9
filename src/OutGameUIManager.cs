using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base screen's hub: one panel is current at a time, Goto dismisses it and brings in the next,
/// and popups open over it. The login reward, wheel, slots and building info are plain objects
/// shown over the current panel and hidden by their own tap.
/// </summary>
public class OutGameUIManager : MonoBehaviour
{
    public static OutGameUIManager Instance;

    public static event Action<BaseUI> OnPanelBringIn;
    public static event Action OnUIInited;

    public RectTransform CanvasRect;

    public MainUI mainUI;
    public BuildingUI buildingUI;
    public ArmyUI armyUI;
    public TechUI techUI;
    public UpgradeUI upgradeUI;
    public ChapterUI chapterUI;
    public LevelUI levelUI;
    public RankUI rankUI;
    public UserUI userUI;
    public TaskUI taskUI;
    public IAPUI iapUI;
    public MessageUI messageUI;
    public ChatUI chatUI;

    public NameUI nameUI;
    public AvatarPopup avatarPopup;
    public PopupIAPPack iapPackPopup;
    public RewardPopup rewardPopup;
    public RewardFxUI rewardFxUI;

    public OutGameTutorialUI tutorialUI;

    public GameObject loginRewardObj;
    public UILoginItem[] loginItems;
    public GameObject wheelObj;
    public WheelTimerUI wheelTimerUI;
    public GameObject slotsObj;
    public GameObject infoObj;
    public Text textInfo;

    public Text textNotification;
    public AudioClip clickClip;

    private BaseUI m_CurrentUI;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GotoMainUI();
        // The base tutorial runs until it saves TutorialIndex 70.
        tutorialUI.gameObject.SetActive(GameController.Data.TutorialIndex < (int)OutGameTutorialUI.TUTORIAL.TUT_PLAY_LEVEL4);
        if (OnUIInited != null)
        {
            OnUIInited();
        }
    }

    private void BringIn(BaseUI panel)
    {
        SetCurrentUI(panel);
        panel.OnBringIn();
    }

    private void SetCurrentUI(BaseUI panel)
    {
        if (m_CurrentUI != null && m_CurrentUI != panel)
        {
            m_CurrentUI.OnDismiss();
        }
        m_CurrentUI = panel;
        if (OnPanelBringIn != null)
        {
            OnPanelBringIn(panel);
        }
    }

    #region Goto
    public void GotoMainUI()
    {
        BringIn(mainUI);
    }

    public void GotoArmyUI(bool ifGoBuildMode = true)
    {
        BringIn(armyUI);
        armyUI.Init(ifGoBuildMode);
    }

    public void GotoTechUI()
    {
        BringIn(techUI);
        techUI.Init();
    }

    public void GotoUpgradeUI(string buildCode)
    {
        BringIn(upgradeUI);
        upgradeUI.Init(buildCode);
    }

    public void GotoInfoUI(string buildCode)
    {
        textInfo.text = LocalizationManager.GetTermTranslation(Utils.GetBuildingLangCode(buildCode) + "_INFO");
        infoObj.SetActive(true);
    }

    public void GotoVSUI()
    {
        SetCurrentUI(chapterUI);
        chapterUI.OnBringInVS();
    }

    public void GotoRankUI()
    {
        BringIn(rankUI);
    }

    public void GotoChapterUI()
    {
        BringIn(chapterUI);
    }

    public void GotoLevelUI(string chapterCode)
    {
        // LevelUI builds its map in OnBringIn, from the chapter set here.
        levelUI.Init(chapterCode);
        BringIn(levelUI);
    }

    public void GotoUserUI()
    {
        BringIn(userUI);
    }

    public void GotoTaskUI()
    {
        BringIn(taskUI);
        taskUI.Init();
    }

    public void GotoIAPUI()
    {
        BringIn(iapUI);
    }

    public void GotoWheelUI()
    {
        wheelObj.SetActive(true);
        wheelTimerUI.Init();
    }

    public void GotoMessageUI()
    {
        BringIn(messageUI);
    }

    public void GotoChatUI()
    {
        BringIn(chatUI);
    }

    /// <summary>
    /// PlayData.RefreshLoginDays has already counted today, so tile LoginDays - 1 is today's.
    /// </summary>
    public void GotoLoginRewardUI()
    {
        loginRewardObj.SetActive(true);
        for (int i = 0; i < loginItems.Length; i++)
        {
            loginItems[i].UpdateUI(i);
        }
    }
    #endregion

    #region Popup
    public void PopupNameUI()
    {
        nameUI.OnBringIn();
    }

    public void PopupAvatarUI()
    {
        avatarPopup.OnBringIn();
    }

    public void PopupIAPUI()
    {
        iapPackPopup.OnBringIn();
    }

    public void PopupSlotsUI()
    {
        slotsObj.SetActive(true);
    }

    public void PopupRewardUI(string title, string content, GameReward[] rewards, RewardPopup.REWARD_STATE state, Action onGetReward = null)
    {
        rewardPopup.Init(title, content, rewards, state, onGetReward);
        rewardPopup.OnBringIn();
    }

    public void PopupRewardFX(GameReward[] rewards)
    {
        rewardFxUI.OnBringIn();
        rewardFxUI.Init(rewards);
    }
    #endregion

    #region button
    public void OnTapLoginReward()
    {
        UILoginItem item = loginItems[PlayData.LoginDays - 1];
        GameReward[] rewards = new GameReward[] { new GameReward(item.rewardType, null, int.Parse(item.rewardAmount)) };
        PlayData.AddReward(rewards);
        PopupRewardFX(rewards);
        loginRewardObj.SetActive(false);
    }

    public void OnTapCloseWheel()
    {
        wheelObj.SetActive(false);
    }

    public void OnTapCloseSlots()
    {
        slotsObj.SetActive(false);
    }

    public void OnTapCloseInfo()
    {
        infoObj.SetActive(false);
    }
    #endregion

    /// <summary>
    /// The notice stays for 2 seconds; a newer one replaces it and restarts the time.
    /// </summary>
    public void PushNotification(string content)
    {
        textNotification.text = content;
        textNotification.gameObject.SetActive(true);
        CancelInvoke("HideNotification");
        Invoke("HideNotification", 2f);
    }

    void HideNotification()
    {
        textNotification.gameObject.SetActive(false);
    }

    public void PlayClickSound()
    {
        SoundManager.Instance.playSound(clickClip);
    }

    /// <summary>
    /// Blocking turns off every button in the panel, shown or hidden; the tutorial then turns back
    /// on the one it points at.
    /// </summary>
    public void BlockUI(BaseUI panel, bool ifShouldBlock)
    {
        foreach (Button button in panel.GetComponentsInChildren<Button>(true))
        {
            button.interactable = !ifShouldBlock;
        }
    }

    public void BlockCurrentUI(bool ifShouldBlock)
    {
        BlockUI(m_CurrentUI, ifShouldBlock);
    }

    /// <summary>
    /// A world position as an anchored position on the canvas, measured from its centre.
    /// </summary>
    public Vector3 WorldToAnchorPos(Vector3 worldPos)
    {
        Vector3 viewportPos = Camera.main.WorldToViewportPoint(worldPos);
        return new Vector3((viewportPos.x - 0.5f) * CanvasRect.sizeDelta.x, (viewportPos.y - 0.5f) * CanvasRect.sizeDelta.y, 0f);
    }
}
