/*
 * Army screen that lists army entries in a grid using pooled item objects, in one of two modes
 * chosen by Init. One mode is a build list drawn from the army templates; the other lists armies
 * whose factory data has a positive total count. Init rebuilds the three-tab bar and fills the
 * grid. The Build and Building tabs simply call Init again, while the Upgrade tab leaves for
 * another screen. Every refill first returns the previous items to the pool through ClearUI, and
 * m_armyList keeps them in creation order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using I2.Loc;

public class ArmyUI : BaseUI 
{
	/// <summary>
	/// Passed to every ArmyItemUI.Init, so it must be set before the grid is filled; Init sets it
	/// first.
	/// </summary>
	public bool isBuildMode;
	public GameObject ArmyItemPref;
    public RectTransform gridRect;
	public BuildArmyUI buildArmyUI;
    public GameObject emptyObj;
    public RectTransform closeRect;
    public ScrollRect scrollRect;
    public TabUI tabUI;

    /// <summary>
    /// Pooled items currently in the grid. GetArmyItem indexes it by creation order, which in build
    /// mode can differ from on-screen order after the sibling reshuffle.
    /// </summary>
    List<GameObject> m_armyList = new List<GameObject>();

	void Start () 
	{
	}
	
	/// <summary>
	/// Only shows the screen and hides the build sub-panel; the grid is filled by Init, not here.
	/// </summary>
	public override void OnBringIn()
	{
        this.gameObject.SetActive(true);

		this.buildArmyUI.gameObject.SetActive(false);

        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
	}
	
	public override void OnDismiss()
	{
        this.gameObject.SetActive(false);
	}

    public void Init(bool ifGoBuildMode)
    {
		this.isBuildMode = ifGoBuildMode;

        // Tab index 1 (Build) is passed as the starting tab, and each refresh method then marks
        // its own tab with UpdateTabActive.
        this.tabUI.Init(new string[]{LocalizationManager.GetTermTranslation("UPGRADE"), LocalizationManager.GetTermTranslation("BUILD"), LocalizationManager.GetTermTranslation("BUILDING")}, 
            new Action[]{OnTapUpgradeTab, OnTapBuildTab, OnTapBuildingTab}, 1);

        if (ifGoBuildMode)
        {
            this.UpdateBuildUI();
        }
        else
        {
            this.UpdateBuildingUI();
        }
    }

    void UpdateBuildUI()
    {
        this.ClearUI();

        List<string> armyCodes = new List<string>();

        for (int i = 0; i < GameController.Data.armyDataTemplate.Length; i++)
        {
            // Codes C1 and D1 are left out of the build list.
            if (GameController.Data.armyDataTemplate[i].armyCode != "C1" && GameController.Data.armyDataTemplate[i].armyCode != "D1")
            {
                armyCodes.Add(GameController.Data.armyDataTemplate[i].armyCode);
            }
        }
        // Items are created in template order, so m_armyList[i] matches armyCodes[i]; the
        // reordering below depends on that.
        for (int i = 0; i < armyCodes.Count; i++)
        {
            GameObject itemObj = ObjectPoolManager.createPooled(ArmyItemPref);
            itemObj.transform.SetParent(this.gridRect);
            itemObj.GetComponent<RectTransform>().localScale = Vector3.one;
            Utils.SetPositionZ(itemObj.GetComponent<RectTransform>(), 0f);
            itemObj.GetComponent<ArmyItemUI>().Init(armyCodes[i], this.isBuildMode);
            m_armyList.Add(itemObj);
        }

        // Unlocked entries are moved to the front in template order, while locked ones keep their
        // relative order behind them. Example: codes A, B, C are created as siblings 0, 1, 2 and
        // only B is locked. A goes to 0 and C to 1, which pushes B to 2, giving A, C, B.
        int availableSiblingIndex = 0;

        int buildingLevel = GameController.Building.GetBuildingLevel(Constant.BUILDING_ARMY);

        for (int i = 0; i < armyCodes.Count; i++)
        {
            ArmyData data = GameController.Data.GetArmyTemplate(armyCodes[i]);
            if (data.unlockLevel <= buildingLevel)
            {
                m_armyList[i].transform.SetSiblingIndex(availableSiblingIndex);
                availableSiblingIndex++;
            }
        }

        this.tabUI.UpdateTabActive(1);
        this.emptyObj.SetActive(false);
    }

    void UpdateBuildingUI()
    {
        this.ClearUI();

        int shownCount = 0;
        foreach (FactoryData facData in GameController.Data.factoryDataDict.Values)
        {
            // Only armies with a positive total count get an item, and entries come in dictionary
            // value order.
            if (facData.totalCount > 0)
            {
                GameObject itemObj = ObjectPoolManager.createPooled(ArmyItemPref);
                itemObj.transform.SetParent(this.gridRect);
                itemObj.GetComponent<RectTransform>().localScale = Vector3.one;
                Utils.SetPositionZ(itemObj.GetComponent<RectTransform>(), 0f);
                itemObj.GetComponent<ArmyItemUI>().Init(facData.armyCode, this.isBuildMode);
                m_armyList.Add(itemObj);
                shownCount++;
            }
        }

        // With no item shown, the empty placeholder is displayed instead.
        if (shownCount <= 0)
        {
            this.emptyObj.SetActive(true);
        }
        else
        {
            this.emptyObj.SetActive(false);
        }

        this.tabUI.UpdateTabActive(2);
    }

    /// <summary>
    /// Must run before each refill; otherwise the new items would sit next to the old ones and
    /// m_armyList would mix both sets.
    /// </summary>
    void ClearUI()
    {
        if (m_armyList.Count > 0)
        {
            for (int i = 0; i < m_armyList.Count; i++)
            {
                ObjectPoolManager.destroyPooled(m_armyList[i]);
            }
        }

        m_armyList.Clear();
    }

    public void BuildArmy(string armyCode)
    {
        // Hands the chosen code to the build sub-panel, which OnBringIn had hidden.
        this.buildArmyUI.Init(armyCode);
    }

    public GameObject GetArmyItem(int index)
    {
        return m_armyList[index];
    }

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void OnTapBuildTab()
    {
        this.Init(true);
    }

    public void OnTapBuildingTab()
    {
        this.Init(false);
    }

    public void OnTapUpgradeTab()
    {
        OutGameUIManager.Instance.GotoUpgradeUI(Constant.BUILDING_ARMY);
    }
}
