/*
 * Runs the versus-mode screen. It shows the player's stats, charges gold to search for an opponent
 * and shows a search view while the opponent is fetched. It then reveals the opponent and reward,
 * or shows a notice that none was found. Search state lives in m_isSearching and searchStartTime,
 * and Update polls NetdataManager.HasLoadedVSUserData each frame rather than waiting on the data
 * event. Searching is offered only from level 3 and while today's versus count is below the daily
 * maximum.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class VSModeUI : BaseUI
{

    //MY

    public Image imageMy;

    public Text textMyName;

    public Text textRobPetrol;

    public Text textRobGold;

    public Text textVSWinTimes;

    public Text textTeamCount;

    public Text textCost;

    public Text textVSToday;

    public Image imageMyMedal;

    //Enermy World VS INFO

    public Image imageEnermy;

    public Text textEnermyName;

    public Text textEnermyPetrol;

    public Text textEnermyGold;

    public Image imageEnermyMedal;

    public Sprite spriteHeiying;

    //REWARD INFO

    public GameObject rewardObj;

    public Transform searchTrans;

    public GameObject startObj;

    public GameObject restartObj;

    public GameObject searchObj;

    const float MIN_SEARCH_TIME = 2f;

    const float MAX_SEARCH_TIME = 8f;

    /// <summary>
    /// Seconds the search view stays up once data has loaded; it is drawn between 2 and 3 on each
    /// paid search and kept for retries.
    /// </summary>
    float randomSearchTime = 0;

    bool m_isSearching;

    float searchStartTime;

    void Start()
    {

    }

    void OnEnable()
    {
        NetdataManager.OnVSDataUpdated += OnVSDataComplete;
    }

    void OnDisable()
    {
        NetdataManager.OnVSDataUpdated -= OnVSDataComplete;
    }

    void Update()
    {
        // Nothing finishes before 2 seconds. Loaded data ends the search after randomSearchTime.
        // With no data after 8 seconds, DoSearch runs again, which resets the timer and requests
        // again without charging gold.
        if (m_isSearching && Time.time - searchStartTime > MIN_SEARCH_TIME)
        {
            if (NetdataManager.HasLoadedVSUserData && Time.time - searchStartTime > randomSearchTime)
            {
                OnSearchAnimComplete();
            }
            else if (!NetdataManager.HasLoadedVSUserData && Time.time - searchStartTime > MAX_SEARCH_TIME)
            {
                DoSearch();
            }
        }
    }

    public override void OnBringIn()
    {
        UpdateUI();
        // A search still running when the screen was left goes on, as a retry with its view.
        if (m_isSearching)
        {
            DoSearch();
        }
        gameObject.SetActive(true);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }


    public override void OnDismiss()
    {

        gameObject.SetActive(false);
    }

    void UpdateUI()
    {
        //My Info
        textMyName.text = string.Format("Lv{0} {1}", PlayData.Level, PlayData.NickName);
        imageMy.sprite = GameController.Asset.GetAvatarLarge(PlayData.Avatar);
        imageMyMedal.sprite = GameController.Asset.GetMedal(PlayData.Medal);
        imageMyMedal.SetNativeSize();
        textRobPetrol.text = "" + PlayData.PetrolRobed;
        textRobGold.text = "" + PlayData.GoldRobed;
        textTeamCount.text = "" + GameController.Data.GetTotalTeamCount();
        textVSWinTimes.text = "" + PlayData.TotalVSTimes;
        if (PlayData.Level >= 3)
        {
            textCost.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("COST_ONLINE"), Constant.SEARCH_ENERMY_COST);
            textCost.color = Color.white;

            textVSToday.enabled = true;
            // Remaining battles, clamped at 0; for example, a maximum of 5 with 5 played today
            // gives 0, shown in red with the search button disabled.
            int vsRemain = Constant.MAX_VS_TODAY - PlayData.TodayVSTimes;
            if (vsRemain <= 0)
            {
                vsRemain = 0;
                searchObj.GetComponent<Image>().sprite = GameController.Asset.taskDisable;
                // Clears both enabled and interactable, so the button neither responds nor looks
                // active.
                searchObj.GetComponent<Button>().enabled = false;
                searchObj.GetComponent<Button>().interactable = false;
                textVSToday.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TODAY_VS_TIME"), vsRemain, "red");
            }
            else
            {
                searchObj.GetComponent<Image>().sprite = GameController.Asset.taskReady;
                searchObj.GetComponent<Button>().enabled = true;
                searchObj.GetComponent<Button>().interactable = true;
                textVSToday.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("TODAY_VS_TIME"), vsRemain, "lime");
            }
        }
        else
        {
            textCost.text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("REQUIRED_LEVEL"), 3);
            textCost.color = Color.red;

            searchObj.GetComponent<Image>().sprite = GameController.Asset.taskDisable;
            searchObj.GetComponent<Button>().enabled = false;
            searchObj.GetComponent<Button>().interactable = false;
            textVSToday.enabled = false;
        }

        //Enermy
        imageEnermy.sprite = spriteHeiying;
        // Resets to the idle view: placeholder enemy avatar, enemy name, medal and reward hidden,
        // and only the search button and cost visible.
        textEnermyName.enabled = false;
        imageEnermyMedal.enabled = false;

        //Reward
        rewardObj.SetActive(false);

        startObj.SetActive(false);
        restartObj.SetActive(false);
        searchObj.SetActive(true);

        textCost.gameObject.SetActive(true);
        searchTrans.gameObject.SetActive(false);

        // Also asks the chapter UI to refresh its tabs.
        OutGameUIManager.Instance.chapterUI.UpdateTabsUI();
    }

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void OnTapStart()
    {
        GameController.Instance.PlayVSGame();
    }

    public void OnTapRestart()
    {
        OnTapSearch();
    }

    public void OnTapSearch()
    {

        // Gold is taken before the search is sent, so a search that finds no opponent is still
        // paid.
        if (!PlayData.IsGoldEnough(Constant.SEARCH_ENERMY_COST))
        {
            OutGameUIManager.Instance.PushNotification(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("NOT_ENOUGH"),
                I2.Loc.LocalizationManager.GetTermTranslation("GOLD")));
            return;
        }

        PlayData.AddGold(-Constant.SEARCH_ENERMY_COST);

        // Random.Range with float bounds can return either end, so the wait is from 2 to 3
        // seconds.
        randomSearchTime = Random.Range(MIN_SEARCH_TIME, MIN_SEARCH_TIME + 1f);

        DoSearch();
    }

    void DoSearch()
    {
        textCost.gameObject.SetActive(false);
        searchObj.SetActive(false);
        startObj.SetActive(false);
        restartObj.SetActive(false);
        searchTrans.gameObject.SetActive(true);

        textEnermyName.enabled = false;
        imageEnermyMedal.enabled = false;
        rewardObj.SetActive(false);
        imageEnermy.sprite = spriteHeiying;

        searchStartTime = Time.time;
        m_isSearching = true;

        // The request is sent after the timer starts; completion is detected by Update, not by a
        // callback.
        GameController.NetData.GetVSUser();
    }

    void OnVSDataComplete()
    {
    }


    void OnSearchAnimComplete()
    {
        //该页面搜索中动画完成
        searchTrans.gameObject.SetActive(false);
        startObj.SetActive(true);
        restartObj.SetActive(true);

        //检索完成 打破加锁来限制检索完成事件的连续多次执行的限制
        m_isSearching = false;
        // Clearing m_isSearching first stops Update from calling this again. With no opponent,
        // Start is hidden but Restart stays visible, so the player can pay for another search.
        if (NetdataManager.VSUser == null)
        {
            startObj.SetActive(false);
            OutGameUIManager.Instance.PushNotification(LocalizationManager.GetTermTranslation("NO_OPPONENT"));
            return;
        }

        //玩家信息
        imageEnermy.sprite = GameController.Asset.GetAvatarLarge(NetdataManager.VSUser.avatar);
        textEnermyName.text = string.Format("Lv{0} {1}", NetdataManager.VSUser.level, NetdataManager.VSUser.nickName);
        imageEnermyMedal.sprite = GameController.Asset.GetMedal(NetdataManager.VSUser.medal);
        imageEnermyMedal.SetNativeSize();

        // The robbable amounts come from the game controller for this opponent and are shown with
        // a trailing plus.
        textEnermyPetrol.text = GameController.Game.GetPetrolRobed(NetdataManager.VSUser) + "+";
        textEnermyGold.text = GameController.Game.GetGoldRobed(NetdataManager.VSUser) + "+";

        textEnermyName.enabled = true;
        imageEnermyMedal.enabled = true;
        rewardObj.SetActive(true);
    }
}
