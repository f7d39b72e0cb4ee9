/*
 * Shows upgrade information for one building, chosen by Init, and starts its upgrade either for
 * gems or for time. UpdateUI reads the building's save data and template and fills up to four
 * requirement rows: a busy-queue row, a required building, petrol and gold. It records each row's
 * pass or fail in CheckedArr and enables the two upgrade buttons only when CanUpgrade finds every
 * entry passed. The busy check also sets m_BusyType, which OnTapSpeedUpUpgrading uses either to
 * spend gems on the running building upgrade or to open the tech or army screen. While enabled,
 * the screen rebuilds itself whenever a ProgressTextUI reports completion.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UpgradeUI : BaseUI
{

    public Image imageBuilding;

    public Text textTitle;

    public Text textBuildingTitle;

    public Text textNextLevel;

    public ProgressTextUI progressText;

    public Text textSpeedupCost;//加速产生的费用

    public Text textUpgradeTime;//升级所用的时间

    public Text[] textCostArr;

    public Image[] imageIconArr;

    public Image[] imageIsOkArr;

    public GameObject[] upInfoObjArr;

    public Button buttonUpgradeGems;

    public Button buttonUpgradeTime;


    public TabUI tabUI;

    string m_BuildingCode;

    /// <summary>
    /// One pass flag per requirement row, indexed like textCostArr, imageIsOkArr and upInfoObjArr;
    /// CanUpgrade requires every entry, shown or not, to be true.
    /// </summary>
    public bool[] CheckedArr;

    enum BUSY_TYPE
    {
        BUILDING = 0,
        TECH,
        ARMY,
        NONE
    }

    /// <summary>
    /// Which queue blocked the upgrade at the last UpdateUI; NONE when nothing was running.
    /// </summary>
    BUSY_TYPE m_BusyType;


    void Start()
    {
     
    }

    void OnEnable()
    {
        // The event is static, so it is subscribed only while this screen is active and removed on
        // disable, which keeps a hidden screen from rebuilding.
        ProgressTextUI.OnProgressComplete += ProgressTextUI_OnProgressComplete;
    }

    void OnDisable()
    {
        ProgressTextUI.OnProgressComplete -= ProgressTextUI_OnProgressComplete;
    }

    public override void OnBringIn()
    {
        gameObject.SetActive(true);
    }

    public override void OnDismiss()
    {
        gameObject.SetActive(false);
    }


    /// <summary>
    /// Must run before the screen is used: every other method reads m_BuildingCode, and the tabs
    /// are built only here.
    /// </summary>
    public void Init(string buildCode)
    {
        m_BuildingCode = buildCode;
        UpdateUI();
        UpdateTabUI();

    }

    void UpdateUI()
    {   
        BuildingSaveData buildSaveData = GameController.Building.GetBuildSaveData(m_BuildingCode);
        imageBuilding.sprite = GameController.Asset.GetBuildingByCode(m_BuildingCode);
        // The image keeps a fixed width and a height scaled to the sprite's aspect ratio; for
        // example, a 200x100 sprite becomes 250x125.
        float width = 250;
        float height = width * imageBuilding.sprite.rect.height / imageBuilding.sprite.rect.width;
        imageBuilding.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

        textTitle.text = I2.Loc.LocalizationManager.GetTermTranslation(Utils.GetBuildingLangCode(m_BuildingCode)) + 
                            " <size=18><color='lime'>(Lv" + buildSaveData.buildingLevel + ")</color></size>";
        textBuildingTitle.text = I2.Loc.LocalizationManager.GetTermTranslation(Utils.GetBuildingLangCode(m_BuildingCode) + "_INFO");
        int currLevel = GameController.Building.GetBuildingLevel(m_BuildingCode);

        // At maximum level every row is hidden, both buttons are disabled and nothing below runs,
        // so m_BusyType and CheckedArr keep their previous values.
        if (currLevel >= Constant.MAX_BUILDING_LEVEL)
        {
            textNextLevel.text = I2.Loc.LocalizationManager.GetTermTranslation("LEVEL_FULL");
            textUpgradeTime.text = string.Empty;
            textSpeedupCost.text = string.Empty;
          
            for (int i = 0; i < upInfoObjArr.Length; i++)
            {
                upInfoObjArr[i].SetActive(false);
            }
            buttonUpgradeGems.interactable = false;
            buttonUpgradeTime.interactable = false;
            return;
        }

        textNextLevel.text = I2.Loc.LocalizationManager.GetTermTranslation("LEVEL") + " " + (buildSaveData.buildingLevel + 1);

        BuildingData buildData = GameController.Data.GetBuildingTemplate(m_BuildingCode);
        // Template arrays are indexed by current level minus one, so a level 2 building reads
        // entry 1; TimeSpan's ToString shows, for example, 3725 seconds as 01:02:05.
        textUpgradeTime.text = System.TimeSpan.FromSeconds(buildData.upgradeSecond[buildSaveData.buildingLevel - 1]).ToString();//升级所用的时间
        textSpeedupCost.text = buildData.GetUpgradeGems(buildSaveData.buildingLevel - 1).ToString();//加速产生的费用

        int count = 0;
        // Rows this building does not use must not keep a failed check from the last one shown.
        for (int i = 0; i < CheckedArr.Length; i++)
        {
            CheckedArr[i] = true;
        }
        // Row 0 is always the busy row: count ends at 1 on every branch, so the requirement rows
        // start at index 1. A running building upgrade blocks every building, while a running tech
        // or army job blocks only its own building.
        if (GameController.Building.GetUpgradeCount() > 0)
        {
            BuildingSaveData upgradingBuild = GameController.Building.GetUpgradingData();
            textCostArr[count].text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("IS_BUILDING"),
                I2.Loc.LocalizationManager.GetTermTranslation(Utils.GetBuildingLangCode(upgradingBuild.buildingCode)));
            progressText.Init(upgradingBuild);
            CheckedArr[count] = false;
            ++count;
            m_BusyType = BUSY_TYPE.BUILDING;
        }
        else
        {
            if (m_BuildingCode == Constant.BUILDING_TECH && GameController.Tech.GetUpgradingCount() > 0)
            {
                textCostArr[count].text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("IS_TECHING"),
                        I2.Loc.LocalizationManager.GetTermTranslation(Constant.BUILDING_TECH));
                progressText.Init(GameController.Tech.GetUpgradingData());
                CheckedArr[count] = false;
                m_BusyType = BUSY_TYPE.TECH;
            }
            else if (m_BuildingCode == Constant.BUILDING_ARMY && GameController.Factory.GetBuildingCount() > 0)
            {
                textCostArr[count].text = string.Format(I2.Loc.LocalizationManager.GetTermTranslation("IS_ARMYING"),
                        I2.Loc.LocalizationManager.GetTermTranslation(Constant.BUILDING_ARMY));
                progressText.Init(GameController.Factory.GetBuildingData());
                CheckedArr[count] = false;
                m_BusyType = BUSY_TYPE.ARMY;
            }
            else
            {
                // When nothing is running, row 0 passes, and the check after the row loop hides
                // it.
                CheckedArr[count] = true;
                m_BusyType = BUSY_TYPE.NONE;
            }
            ++count;
        }
        
        // Each requirement entry has the form "code,level", and the row passes when the player's
        // copy of that building has at least that level. For example, "X,3" with X at level 2
        // fails, turns red and disables both buttons.
        if (buildData.buildingRequired != null && buildData.buildingRequired.Length > buildSaveData.buildingLevel)
        {
            string[] require = buildData.buildingRequired[buildSaveData.buildingLevel - 1].Split(',');
            textCostArr[count].text = I2.Loc.LocalizationManager.GetTermTranslation(require[0]) + " " + I2.Loc.LocalizationManager.GetTermTranslation("LEVEL") + require[1];
            int ownedLevel = GameController.Building.GetBuildingLevel(require[0]);
            if (ownedLevel >= int.Parse(require[1]))
            {
                CheckedArr[count] = true;
            }
            else
            {
                CheckedArr[count] = false;
            }
            ++count;
            // Icon slot 1 belongs to this row because count was 1 when the row was filled. The
            // width is fixed at 50 and the height is scaled, so a 100x80 sprite gives 50x40.
            imageIconArr[1].sprite = GameController.Asset.GetBuildingByCode(require[0]);
            imageIconArr[1].GetComponent<RectTransform>().sizeDelta = new Vector2(50, ((50 / imageIconArr[1].sprite.rect.width) * imageIconArr[1].sprite.rect.height));
        }
        else
        {
            CheckedArr[count] = true;
        }

        // The petrol and gold rows appear only when this level has a positive cost, and they pass
        // when the balance covers it. Each row fills the next free index after the rows before it.
        if (buildData.petrolRequired != null && buildData.petrolRequired.Length > buildSaveData.buildingLevel &&
            buildData.petrolRequired[buildSaveData.buildingLevel - 1] > 0)
        {
            textCostArr[count].text = "" + buildData.petrolRequired[buildSaveData.buildingLevel - 1];
            if (PlayData.Petrol >= buildData.petrolRequired[buildSaveData.buildingLevel - 1])
            {
                CheckedArr[count] = true;
            }
            else
            {
                CheckedArr[count] = false;
            }
            ++count;
        }
        else
        {
            // This writes the slot that the next row would use, so the flag there stays true
            // unless a later row sets it.
            CheckedArr[count] = true;
        }

        if (buildData.goldRequired != null && buildData.goldRequired.Length > buildSaveData.buildingLevel &&
            buildData.goldRequired[buildSaveData.buildingLevel - 1] > 0)
        {
            textCostArr[count].text = "" + buildData.goldRequired[buildSaveData.buildingLevel - 1];
            if (PlayData.Gold >= buildData.goldRequired[buildSaveData.buildingLevel - 1])
            {
                CheckedArr[count] = true;
            }
            else
            {
                CheckedArr[count] = false;
            }
            ++count;
        }
        else
        {
            CheckedArr[count] = true;
        }

        // Rows below count are shown: white with the check sprite when passed, red with the
        // uncheck sprite when failed. Rows at or past count are hidden.
        for (int i = 0; i < upInfoObjArr.Length; i++)
        {
            if (i < count)
            {
                upInfoObjArr[i].SetActive(true);
                if (CheckedArr[i])
                {
                    textCostArr[i].color = Color.white;
                    imageIsOkArr[i].sprite = GameController.Asset.spriteCheck;
                }
                else
                {
                    textCostArr[i].color = Color.red;
                    imageIsOkArr[i].sprite = GameController.Asset.spriteUncheck;
                }
            }
            else
            {
                upInfoObjArr[i].SetActive(false);
            }
        }

        // This overrides the loop for row 0, which is always counted: the busy row shows only when
        // something is running.
        if (!CheckedArr[0])
        {
            upInfoObjArr[0].SetActive(true);
        }
        else
        {
            upInfoObjArr[0].SetActive(false);
        }

        // CanUpgrade reads CheckedArr as just filled, so it must run after all rows are checked.
        if (CanUpgrade())
        {
            buttonUpgradeGems.interactable = true;
            buttonUpgradeTime.interactable = true;
        }
        else
        {
            buttonUpgradeGems.interactable = false;
            buttonUpgradeTime.interactable = false;
        }
    }

    /// <summary>
    /// Every building gets an upgrade tab, selected at index 0, with no action. The army and tech
    /// buildings add a second tab that opens the army or tech screen. Null labels and actions fill
    /// the unused slots.
    /// </summary>
    void UpdateTabUI()
    {
        if (m_BuildingCode == Constant.BUILDING_ARMY)
        {
            tabUI.Init(new string[] { I2.Loc.LocalizationManager.GetTermTranslation("UPGRADE"), I2.Loc.LocalizationManager.GetTermTranslation("BUILD"), null }, new System.Action[] { null, 
                ()=> OutGameUIManager.Instance.GotoArmyUI(), null }, 0);
        }
        else if(m_BuildingCode == Constant.BUILDING_CANGKU)
        {
            tabUI.Init(new string[] { I2.Loc.LocalizationManager.GetTermTranslation("UPGRADE"), null, null}, new System.Action[] { null, null, null}, 0);
        }
        else if (m_BuildingCode == Constant.BUILDING_TECH)
        {
            tabUI.Init(new string[] { I2.Loc.LocalizationManager.GetTermTranslation("UPGRADE"), I2.Loc.LocalizationManager.GetTermTranslation("TECH"), null }, new System.Action[] { null, 
                ()=> OutGameUIManager.Instance.GotoTechUI(), null }, 0);
        }
        else if (m_BuildingCode == Constant.BUILDING_CENTER)
        {
            tabUI.Init(new string[] { I2.Loc.LocalizationManager.GetTermTranslation("UPGRADE"), null, null }, new System.Action[] {null, null, null}, 0);
        }
        else if (m_BuildingCode == Constant.BUILDING_PAOTAI)
        {
            tabUI.Init(new string[] { I2.Loc.LocalizationManager.GetTermTranslation("UPGRADE"), null, null}, new System.Action[] {null, null, null}, 0);
        }
        else
        {
            tabUI.Init(new string[] { I2.Loc.LocalizationManager.GetTermTranslation("UPGRADE"), null, null}, new System.Action[] {null, null, null}, 0);
        }
    }

    bool CanUpgrade()
    {
        // The level is read again, so this also refuses at maximum level when called without a
        // fresh UpdateUI.
        int currLevel = GameController.Building.GetBuildingLevel(m_BuildingCode);
        if (currLevel >= Constant.MAX_BUILDING_LEVEL)
            return false;
        for (int i = 0; i < CheckedArr.Length; i++)
        {
            if (!CheckedArr[i])
                return false;
        }
        return true;
    }

    /// <summary>
    /// Checks gold, then petrol, then gems, and returns with a notification at the first shortfall,
    /// before anything is spent. Gold and petrol are taken before the analytics event, so the event
    /// records balances after those costs but before the gem cost, which is removed right after.
    /// </summary>
    public void OnTapUpgradeGems()
    {
        BuildingData buildData = GameController.Data.GetBuildingTemplate(m_BuildingCode);

        BuildingSaveData build = GameController.Building.GetBuildSaveData(m_BuildingCode);

        //Köyü yükseltmek için gold kontrolü
        if (!PlayData.IsGoldEnough(buildData.goldRequired[build.buildingLevel - 1]))
        {
            OutGameUIManager.Instance.PushNotification(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("NOT_ENOUGH"),
                I2.Loc.LocalizationManager.GetTermTranslation("GOLD")));
            return;
        }
        //Köyü yükseltmek için petrol kontrolü
        if (PlayData.Petrol < buildData.petrolRequired[build.buildingLevel - 1])
        {
            OutGameUIManager.Instance.PushNotification(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("NOT_ENOUGH"),
                I2.Loc.LocalizationManager.GetTermTranslation("PETROL")));
            return;
        }

        if (!PlayData.IsGemsEnough(buildData.GetUpgradeGems(build.buildingLevel - 1)))
        {
            Debug.LogWarning("Gems not enough");
            OutGameUIManager.Instance.PushNotification(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("NOT_ENOUGH"),
                I2.Loc.LocalizationManager.GetTermTranslation("GEMS")));
            return;
        }

        //Köyü yükseltmek için gold harcamak
        PlayData.AddGold(-buildData.goldRequired[build.buildingLevel - 1]);
        //Köyü yükseltmek için petrol harcamak
        PlayData.AddPetrol(-buildData.petrolRequired[build.buildingLevel - 1]);

        int gems = buildData.GetUpgradeGems(build.buildingLevel - 1);
        //Analytics
        {
            string eventName = "GEMS_SPEEDUP_UIBUTTON_BUILDING";
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("buildcode", build.buildingCode);
            parameters.Add("buildlevel", build.buildingLevel);
            parameters.Add("cost", gems);
            parameters.Add("lv", PlayData.Level);
            parameters.Add("petrol", PlayData.Petrol);
            parameters.Add("gold", PlayData.Gold);
            parameters.Add("gems", PlayData.Gems);
            parameters.Add("gemsused", PlayData.GemsUsed);
          
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
        }

        PlayData.AddGems(-gems);
        // The upgrade starts only after all three costs are deducted, and then the screen switches
        // to the main UI.
        GameController.Building.StartUpgradeGems(m_BuildingCode);
        OutGameUIManager.Instance.GotoMainUI();
    }

    /// <summary>
    /// Runs the same gold and petrol checks as the gem path, with no gem cost. The analytics event
    /// is sent before anything is spent, so it records the balances as they were.
    /// </summary>
    public void OnTapUpgradeTime()
    {
        BuildingData buildData = GameController.Data.GetBuildingTemplate(m_BuildingCode);
       
        BuildingSaveData build = GameController.Building.GetBuildSaveData(m_BuildingCode);

        //Köyü yükseltmek için gold kontrolü
        if (!PlayData.IsGoldEnough(buildData.goldRequired[build.buildingLevel - 1]))
        {
            OutGameUIManager.Instance.PushNotification(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("NOT_ENOUGH"),
                I2.Loc.LocalizationManager.GetTermTranslation("GOLD")));
            return;
        }
        //Köyü yükseltmek için petrol kontrolü
        if (PlayData.Petrol < buildData.petrolRequired[build.buildingLevel - 1])
        {
            OutGameUIManager.Instance.PushNotification(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("NOT_ENOUGH"),
                I2.Loc.LocalizationManager.GetTermTranslation("PETROL")));
            return;
        }
        
        //Analytics
        {
            string eventName = "TIME_UPGRADE_UIBUTTON_BUILDING";
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("buildcode", build.buildingCode);
            parameters.Add("buildlevel", build.buildingLevel);
            parameters.Add("lv", PlayData.Level);
            parameters.Add("petrol", PlayData.Petrol);
            parameters.Add("gold", PlayData.Gold);
            parameters.Add("gems", PlayData.Gems);
            parameters.Add("gemsused", PlayData.GemsUsed);
            
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
        }

        //Köyü yükseltmek için gold harcamak
        PlayData.AddGold(-buildData.goldRequired[build.buildingLevel - 1]);
        //Köyü yükseltmek için petrol harcamak
        PlayData.AddPetrol(-buildData.petrolRequired[build.buildingLevel - 1]);
        GameController.Building.StartUpgrade(m_BuildingCode);

        // Plays the building sound, opens the main UI, then plays the game start sound.
        SoundManager.Instance.playSound(Resources.Load("Sound/1_Build/Building") as AudioClip);

        OutGameUIManager.Instance.GotoMainUI();

        SoundManager.Instance.playSound(Resources.Load("Sound/Game/GameStart") as AudioClip);
    }

    /// <summary>
    /// Acts on the queue that UpdateUI found busy; with NONE nothing happens.
    /// </summary>
    public void OnTapSpeedUpUpgrading()
    {
        if (m_BusyType == BUSY_TYPE.BUILDING)
        {
            BuildingSaveData upgradingBuild = GameController.Building.GetUpgradingData();
            if (upgradingBuild != null)
            {
                Debug.Log("OnTapSpeedUpUpgrading : " + upgradingBuild.buildingCode + " - " + upgradingBuild.GetSpeedUpGems());
                // The cost comes from the running upgrade itself, which can be a different
                // building from the one this screen shows.
                int gems = upgradingBuild.GetSpeedUpGems();
                if (PlayData.IsGemsEnough(gems))
                {
                    //Analytics
                    {
                        string eventName = "GEMS_SPEEDUP_UIBUSY_BUILDING";
                        Dictionary<string, object> parameters = new Dictionary<string, object>();
                        parameters.Add("buildcode", upgradingBuild.buildingCode);
                        parameters.Add("buildlevel", upgradingBuild.buildingLevel);
                        parameters.Add("cost", gems);
                        parameters.Add("lv", PlayData.Level);
                        parameters.Add("petrol", PlayData.Petrol);
                        parameters.Add("gold", PlayData.Gold);
                        parameters.Add("gems", PlayData.Gems);
                        parameters.Add("gemsused", PlayData.GemsUsed);

                        // The event is sent once the gems are known to be enough, even if the
                        // IsBuilding check below then skips the spend.
                        UnityEngine.Analytics.Analytics.CustomEvent(eventName, parameters);
                    }

                    if (upgradingBuild.IsBuilding())
                    {
                        PlayData.AddGems(-gems);
                        GameController.Building.StartUpgradeGems(upgradingBuild.buildingCode);
                        // Refreshed at once and again after 0.75 seconds through Invoke by name,
                        // so the string must match the method name.
                        UpdateUI();
                        Invoke("UpdateUI", 0.75f);
                    }
                }
                else
                {
                    OutGameUIManager.Instance.PushNotification(string.Format(I2.Loc.LocalizationManager.GetTermTranslation("NOT_ENOUGH"),
                I2.Loc.LocalizationManager.GetTermTranslation("GEMS")));
                    return;
                }
            }
        }
        else if (m_BusyType == BUSY_TYPE.TECH)
        {
            // Tech and army jobs are not sped up here; the player is sent to their own screens.
            OutGameUIManager.Instance.GotoTechUI();
            return;
        }
        else if (m_BusyType == BUSY_TYPE.ARMY)
        {
            OutGameUIManager.Instance.GotoArmyUI(false);
            return;
        }
    }

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    /// <summary>
    /// The completed code is ignored; any completion rebuilds the rows, which clears a busy row
    /// whose job has finished.
    /// </summary>
    void ProgressTextUI_OnProgressComplete(string code)
    {
        UpdateUI();
    }
}
