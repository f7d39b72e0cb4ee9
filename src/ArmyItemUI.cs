/*
 * Drives one entry in the army list, in one of two modes chosen by Init. Build mode shows how many
 * units are owned, their level and experience, and greys the entry out until the army building
 * reaches the template's unlock level. Queued mode shows a factory order's unit count, its
 * remaining time and its gem speed-up cost, and a one-second repeating RefreshBuildingUI keeps the
 * countdown current. Completion goes through DoCompleteArmy whether the timer ran out or gems were
 * spent. It credits the units to the team, removes the factory order, rebuilds the building tab,
 * raises OnArmyItemComplete and sends an analytics event.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;
using I2.Loc;

public class ArmyItemUI : MonoBehaviour {

    public string itemCode;
    public Text textLevel;
    public Image imageLevel;
    public Scrollbar expBar;
    public Text textInfo1;
    public Text textInfo2;
    public Image imageIcon;

    public Text textSpeedup;
    public GameObject buildObj;
    public GameObject buildingObj;
    public GameObject buildButtonObj;
    public RectTransform speedUpRect;
    public Text textTime;
    public Text textLevelRequired;

    void Start()
    {

    }
    void OnEnable()
    {
    
    }

    void OnDisable()
    {
        // Stops the one-second refresh started by UpdateBuildingUI so it does not keep polling the
        // factory while this item is disabled.
        CancelInvoke("RefreshBuildingUI");
    }

    /// <summary>
    /// Raised with the army code once an order's units have been credited, whether the timer ran
    /// out or gems were spent.
    /// </summary>
    public static event Action<string> OnArmyItemComplete;

    /// <summary>
    /// When isBuildMode is false, armyCode must have an order in the factory, because
    /// UpdateBuildingUI reads its FactoryData without a null check.
    /// </summary>
    public void Init(string armyCode, bool isBuildMode)
    {
        itemCode = armyCode;
        imageIcon.sprite = GameController.Asset.GetArmyByCode(itemCode);
        if(isBuildMode)
        {
            UpdateBuildUI();
        }
        else
        {
            UpdateBuildingUI();
        }
    }

    void UpdateBuildUI()
    {
        buildObj.SetActive(true);
        buildingObj.SetActive(false);

        TeamSaveData teamSaveData = GameController.Data.GetTeamData(itemCode);
        ArmyData armyData = GameController.Data.GetArmyTemplate(itemCode);

        int buildingLevel = GameController.Building.GetBuildSaveData(Constant.BUILDING_ARMY).buildingLevel;

        // Compares the army building's level with the template's unlock level. For example,
        // building level 3 against unlockLevel 4 hides the build button and shows the grey
        // UNLOCK_BUILD text, filled with the building name and 4.
        if(buildingLevel >= armyData.unlockLevel)
        {
            textLevelRequired.enabled = false;
            buildButtonObj.SetActive(true);
            textLevel.transform.parent.gameObject.SetActive(true);
            textInfo1.enabled = true;
            textInfo2.enabled = true;
            imageIcon.color = Color.white;
            GetComponent<Image>().color = Color.white;
            // Adding zero units registers team data for an unlocked army. The re-fetch below then
            // gets a non-null record. A locked army may still have none and falls to the "0"
            // branch.
            GameController.Data.AddTeamData(itemCode, 0);
            teamSaveData = GameController.Data.GetTeamData(itemCode);
        }
        else
        {
            textLevelRequired.enabled = true;
            textLevelRequired.text = string.Format(LocalizationManager.GetTermTranslation("UNLOCK_BUILD"), LocalizationManager.GetTermTranslation(Constant.BUILDING_ARMY), armyData.unlockLevel);
            buildButtonObj.SetActive(false);
            textLevel.transform.parent.gameObject.SetActive(false);
            textInfo1.enabled = false;
            textInfo2.enabled = false;
            imageIcon.color = Color.gray;
            GetComponent<Image>().color = Color.gray;
        }
        

        if (teamSaveData != null)
        {
            textInfo1.text = LocalizationManager.GetTermTranslation("HAVE");
            textInfo2.text = teamSaveData.teamCount.ToString();

            int level = teamSaveData.GetLevel();
            textLevel.text = "Lv " + level;

            if (level > 1)
            {
                imageLevel.enabled = true;
                imageLevel.sprite = GameController.Army.GetLevelSprite(level);
                // Only levels above 1 get a badge sprite, tinted by parity: level 3 uses
                // Constant.levelColor and level 4 uses white.
                if (level % 2 == 1)
                {
                    imageLevel.color = Constant.levelColor;
                }
                else
                {
                    imageLevel.color = Color.white;
                }
            }
            else
            {
                imageLevel.enabled = false;
            }

            expBar.size = Utils.GetArmyExpProgress(level, teamSaveData.exp);
            // Keeps at least a 2% sliver visible, so a level with almost no experience still shows
            // a bar.
            if (expBar.size < 0.02f) expBar.size = 0.02f;
        }
        else
        {
            textInfo1.text = LocalizationManager.GetTermTranslation("HAVE");
            textInfo2.text = "0";
        }
    }

    void UpdateBuildingUI()
    {
        buildObj.SetActive(false);
        buildingObj.SetActive(true);

        FactoryData factoryData = GameController.Factory.GetFactoryData(itemCode);
        // Only the order the factory is building right now shows a time; any other order shows the
        // waiting text. The total seconds shown here are replaced by the time left on the first
        // refresh.
        if (GameController.Factory.GetBuildingData() == factoryData)
        {
            textTime.text = (TimeSpan.FromSeconds(factoryData.secondsTotal)).ToString();
        }
        else
        {
            textTime.text = LocalizationManager.GetTermTranslation("WAITING_QUEUE");
        }
            
        textInfo1.text = LocalizationManager.GetTermTranslation("BUILDING");
        textInfo2.text = factoryData.totalCount.ToString();
        imageIcon.color = Color.white;
        GetComponent<Image>().color = Color.white;
        textSpeedup.text = factoryData.GetSpeedUpCost().ToString();
        // A delay of 0 runs the first refresh at once. Calling this again while the item stays
        // enabled would start a second repeating timer.
        InvokeRepeating("RefreshBuildingUI", 0, 1);

    }

    public void OnTapBuild()
    {
        OutGameUIManager.Instance.PlayClickSound();
        // Building is refused while the army building is upgrading, or while the factory cannot
        // take another order. In that case the message names the army the factory is building.
        if (GameController.Building.IsUpgrading(Constant.BUILDING_ARMY))
        {
            OutGameUIManager.Instance.PushNotification(string.Format(LocalizationManager.GetTermTranslation("IS_BUILDING"), Utils.GetColorString(LocalizationManager.GetTermTranslation(Constant.BUILDING_ARMY), "yellow")));
            return;
        }

        if( !GameController.Factory.CanBuild () )
        {
            OutGameUIManager.Instance.PushNotification(string.Format(LocalizationManager.GetTermTranslation("IS_ARMYING"), Utils.GetColorString(LocalizationManager.GetTermTranslation(GameController.Factory.GetBuildingData().armyCode), "yellow")));
            return;
        }

        OutGameUIManager.Instance.armyUI.BuildArmy(itemCode);
    }

    public void OnTapSpeedUp()
    {
        FactoryData factoryData = GameController.Factory.GetFactoryData(itemCode);
        int speedupCost = factoryData.GetSpeedUpCost();
        if (! PlayData.IsGemsEnough(speedupCost) )
        {
            OutGameUIManager.Instance.PushNotification(string.Format(LocalizationManager.GetTermTranslation("NOT_ENOUGH"), LocalizationManager.GetTermTranslation("GEMS")));
            return;
        }

        // The cost is read before the gems are taken, then passed on so the analytics event
        // records what was spent.
        PlayData.AddGems(- speedupCost);

        DoCompleteArmy(speedupCost);
    }

    void DoCompleteArmy(int gemsCost)
    {
        Debug.Log("DoCompleteArmy() " + itemCode);

        // The order is fetched before RemoveFactoryData so its count and time left can still be
        // used afterward for crediting and analytics.
        FactoryData factoryData = GameController.Factory.GetFactoryData(itemCode);
        GameController.Data.AddTeamData(itemCode, factoryData.totalCount);
        GameController.Factory.RemoveFactoryData(itemCode);
        // Rebuilds the building tab, since this order no longer exists in the factory.
        OutGameUIManager.Instance.armyUI.OnTapBuildingTab();
        OutGameUIManager.Instance.PushNotification(Utils.GetColorString( LocalizationManager.GetTermTranslation(itemCode), "yellow" ) + LocalizationManager.GetTermTranslation("BUILDING_COMPLETE"));

        SoundManager.Instance.playSound( Resources.Load("Sound/1_Build/Complete") as AudioClip);

        if (OnArmyItemComplete != null) OnArmyItemComplete(itemCode);

        string eventSendString = "GEMS_SPEEDUP_ARMY_ITEM";
        // The "speedtime" value is the order's time left in seconds. On a timer completion it
        // comes with a cost of 0.
        var customData = new Dictionary<string, object>() {
            { "armycode", factoryData.armyCode},
            { "speedtime", factoryData.GetTimeLeftSeconds()},
            { "cost", gemsCost},
            { "lv", PlayData.Level},
            { "petrol", PlayData.Petrol},
            { "gold", PlayData.Gold},
            { "gems", PlayData.Gems},
            { "gemsused", PlayData.GemsUsed},
        };
        UnityEngine.Analytics.Analytics.CustomEvent(eventSendString, customData);
    }

    public void OnTapStop()
    {
        // Drops the order without adding any units to the team.
        GameController.Factory.RemoveFactoryData(itemCode);
        OutGameUIManager.Instance.armyUI.OnTapBuildingTab();
    }

    void RefreshBuildingUI()
    {
        FactoryData factoryData = GameController.Factory.GetFactoryData(itemCode);
        // The map's progress bar may have finished and delivered this order first.
        if (factoryData == null)
        {
            OutGameUIManager.Instance.armyUI.OnTapBuildingTab();
            return;
        }
        // An order waiting behind another keeps showing the waiting text, but its speed-up cost is
        // still refreshed below.
        if ( GameController.Factory.GetBuildingData() != factoryData ) 
        {
            textTime.text = LocalizationManager.GetTermTranslation("WAITING_QUEUE");
        }
        else
        {
            int seconds = factoryData.GetTimeLeftSeconds();
            if(seconds > 0)
            {
                textTime.text = (TimeSpan.FromSeconds(seconds)).ToString();
            }
            else
            {
                // When the countdown reaches zero the order completes with a gem cost of 0.
                DoCompleteArmy(0);
            }
        }
        textSpeedup.text = factoryData.GetSpeedUpCost().ToString();
    }
}
