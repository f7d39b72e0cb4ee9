/*
 * Lists every tech from the tech data templates as pooled item rows in a grid, with a tab bar
 * whose second tab is this list and whose first opens the tech building's upgrade screen.
 * OnBringIn only activates the object, so Init must be called to build or rebuild the rows, and
 * each rebuild returns the old rows to the pool first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;
using System.Collections.Generic;

public class TechUI : BaseUI
{
    public GameObject TechItemPref;
    public RectTransform gridRect;
    public TabUI tabUI;
    GameObject[] armyObjs;
    List<GameObject> m_techList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
    }

    #region override
    public override void OnBringIn()
    {
        gameObject.SetActive(true);
        SoundManager.Instance.playSound(Resources.Load("Sound/11_UI/Open") as AudioClip);
    }

    public override void OnDismiss()
    {
        gameObject.SetActive(false);
    }
    #endregion

    public void Init()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        BuildingSaveData saveData = GameController.Building.GetBuildSaveData(Constant.BUILDING_TECH);
        ClearUI();
        List<string> techCodeList = new List<string>();
        for (int i = 0; i < GameController.Data.techDataTemplate.Length; i++)
        {
            techCodeList.Add(GameController.Data.techDataTemplate[i].techCode);
        }
        // generate tech
        for (int i = 0; i < techCodeList.Count; i++)
        {
            // Items come from the pool, so scale and z are reset after re-parenting, and Init
            // refreshes each one for its tech code.
            GameObject itemObj = ObjectPoolManager.createPooled(TechItemPref);
            itemObj.transform.SetParent(gridRect);
            itemObj.GetComponent<RectTransform>().localScale = Vector3.one;
            Utils.SetPositionZ(itemObj.GetComponent<RectTransform>(), 0);
            itemObj.GetComponent<TechItemUI>().Init(techCodeList[i]);
            m_techList.Add(itemObj);
        }

        // Three tab slots with the third left empty; index 1 selects the tech tab.
        tabUI.Init (new string[]{ LocalizationManager.GetTermTranslation ("UPGRADE"),
            LocalizationManager.GetTermTranslation ("TECH"), null }, 
            new System.Action[]{ OnTapUpgradeBuildingTab, OnTapUpgradeTechTab, null }, 1);
    }

    private void ClearUI()
    {
        if (m_techList.Count > 0)
        {
            for (int i = 0; i < m_techList.Count; i++)
            {
                ObjectPoolManager.destroyPooled(m_techList[i]);
            }
        }
        m_techList.Clear();
    }

    #region button

    public void OnTapClose()
    {
        OutGameUIManager.Instance.GotoMainUI();
    }

    public void OnTapUpgradeBuildingTab()
    {
        OutGameUIManager.Instance.GotoUpgradeUI(Constant.BUILDING_TECH);
    }

    public void OnTapUpgradeTechTab()
    {
        // Selecting the tech tab again rebuilds the list and the tab bar.
        Init();
    }
    #endregion
}
