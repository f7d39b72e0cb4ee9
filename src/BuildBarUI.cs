/*
 * Shows a pop-up bar of action buttons under a selected building and runs the actions those
 * buttons trigger. ShowUI stores the selected transform and asks UpdateButtons to show only the
 * requested buttons that the building's current state allows. UpdateButtons lays those buttons out
 * in a row and animates them in. Tap handlers then act on the stored selection, either spending
 * gems or opening another panel, and each ends by raising OnTapBuildBar with the tapped button.
 * While enabled, the bar also hides itself whenever the main UI panel is brought in.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

public class BuildBarUI : MonoBehaviour
{
    /// <summary>
    /// Button kinds a caller can request in ShowUI; each maps to one button field, and their order
    /// in the request array sets left-to-right order.
    /// </summary>
    public enum TYPE
    {
        INFO,
        UPGRADE,
        ARMY,
        SPEED_COLLECT,
        SPEED_BUILD,
        TECH,
        VS,
        RANK
    }

    public GameObject infoButtonObj;
    public GameObject upgradeButtonObj;
    public GameObject speedCollectButtonObj;
    public GameObject speedBuildButtonObj;
    public GameObject armyButtonObj;
    public GameObject techButtonObj;
    public GameObject vsButtonObj;
    public GameObject rankButtonObj;

    /// <summary>
    /// Set by ShowUI and read by every handler; its GameObject name serves as the building code for
    /// save-data lookups, so ShowUI must run before any tap.
    /// </summary>
    private Transform m_Selected;

    /// <summary>
    /// Static, so listeners need no reference to the bar; it receives the button object that was
    /// tapped, raised whether or not the action succeeded.
    /// </summary>
    public static event Action<GameObject> OnTapBuildBar;

    private void Start()
    {
        Localize();
    }


    /// <summary>
    /// Runs once from Start; the true argument also finds labels on inactive buttons, which matters
    /// because most buttons start hidden.
    /// </summary>
    private void Localize()
    {
        infoButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("INFO");
        upgradeButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("UPGRADE");
        speedCollectButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("SPEED_PETROL");
        speedBuildButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("SPEED_GEMS");
        armyButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("ARMY");
        techButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("TECH");
        vsButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("VS");
        rankButtonObj.GetComponentInChildren<TMPro.TextMeshPro>(true).text = LocalizationManager.GetTermTranslation("RANK");

    }
    /// <summary>
    /// Paired with the unsubscribe in OnDisable so a hidden bar stops reacting to panel changes.
    /// </summary>
    private void OnEnable()
    {
        OutGameUIManager.OnPanelBringIn += OutGameUIManager_OnPanelBringIn;
    }

    

    private void OnDisable()
    {
        OutGameUIManager.OnPanelBringIn -= OutGameUIManager_OnPanelBringIn;
    }

    /// <summary>
    /// Buttons are rebuilt before activation so the scale-in tweens start on the right set; the bar
    /// sits one world unit below the selection and the bottom army bar is hidden while it shows.
    /// </summary>
    public void ShowUI(Transform selected, TYPE[] types)
    {
        m_Selected = selected;
        UpdateButtons(types);
        transform.position = m_Selected.position - Vector3.up;
        gameObject.SetActive(true);
        OutGameUIManager.Instance.mainUI.bottomUI.HideArmyBar(true, false);
    }

    public void HideUI()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs a ResourceUI on the selection. Gems are deducted before DoGemsCollect, so the
    /// analytics event reports the balance after payment. The bar hides and the event fires in both
    /// the paid and the not-enough branch.
    /// </summary>
    public void OnTapSpeedCollect()
    {
        ResourceUI resource = m_Selected.GetComponent<ResourceUI>();
        if (resource.IsGemsEnoughForCollect())
        {
            int cost = resource.GetGemsCost();
            PlayData.AddGems(-cost);
            resource.DoGemsCollect();
            string eventName = "GEMS_SPEEDUP_PETROL";
            Analytics.CustomEvent(eventName, new Dictionary<string, object>()
                {
                    { "cost", cost },
                    { "lv", PlayData.Level },
                    { "petrol", PlayData.Petrol },
                    { "gold", PlayData.Gold },
                    { "gems", PlayData.Gems },
                    { "gemsused", PlayData.GemsUsed },
                    { "launchtimes", PlayData.LaunchedTimes },
                });
        }
        else
        {
            OutGameUIManager.Instance.PushNotification(string.Format(LocalizationManager.GetTermTranslation("NOT_ENOUGH"), LocalizationManager.GetTermTranslation("GEMS")));
        }
        HideUI();
        OnTapBuildBar?.Invoke(speedCollectButtonObj);
    }

    /// <summary>
    /// The cost comes from the building's save data before the balance check. When gems suffice,
    /// the analytics event is sent first, with the pre-payment balance, and gems are spent only if
    /// the building is still under construction.
    /// </summary>
    public void OnTapSpeedBuild()
    {
        string buildingCode = m_Selected.gameObject.name;
        BuildingSaveData buildSaveData = GameController.Building.GetBuildSaveData(buildingCode);
        int cost = buildSaveData.GetSpeedUpGems();
        if (PlayData.IsGemsEnough(cost))
        {
            string eventName = "GEMS_SPEEDUP_PROGRESSBAR_BUILDING";
            Analytics.CustomEvent(eventName, new Dictionary<string, object>()
                {
                    { "buildcode", buildSaveData.buildingCode },
                    { "buildlevel", buildSaveData.buildingLevel },
                    { "speedtime", buildSaveData.GetUpgradeTimeLeft() },
                    { "cost", cost },
                    { "lv", PlayData.Level },
                    { "petrol", PlayData.Petrol },
                    { "gold", PlayData.Gold },
                    { "gems", PlayData.Gems },
                    { "gemsused", PlayData.GemsUsed },
                });
            // Re-checked here because the build may have finished while the bar was open; without
            // it gems would be taken for nothing to speed up.
            if (buildSaveData.IsBuilding())
            {
                PlayData.AddGems(-cost);
                GameController.Building.StartUpgradeGems(buildingCode);
            }
        }
        else
        {
            OutGameUIManager.Instance.PushNotification(string.Format(LocalizationManager.GetTermTranslation("NOT_ENOUGH"), LocalizationManager.GetTermTranslation("GEMS")));
        }
        HideUI();
        OnTapBuildBar?.Invoke(speedBuildButtonObj);
    }

    /// <summary>
    /// Unlike the other navigation handlers, this one and OnTapUpgrade leave the bar active.
    /// </summary>
    public void OnTapInfo()
    {
        OutGameUIManager.Instance.GotoInfoUI(m_Selected.gameObject.name);
        OnTapBuildBar?.Invoke(infoButtonObj);
    }

    public void OnTapUpgrade()
    {
        OutGameUIManager.Instance.GotoUpgradeUI(m_Selected.gameObject.name);
        OnTapBuildBar?.Invoke(upgradeButtonObj);
    }

    public void OnTapTech()
    {
        HideUI();
        OutGameUIManager.Instance.GotoTechUI();
        OnTapBuildBar?.Invoke(techButtonObj);
    }

    public void OnTapArmy()
    {
        HideUI();
        OutGameUIManager.Instance.GotoArmyUI(true);
        OnTapBuildBar?.Invoke(armyButtonObj);
    }

    public void OnTapVS()
    {
        HideUI();
        OutGameUIManager.Instance.GotoVSUI();
        OnTapBuildBar?.Invoke(vsButtonObj);
    }

    public void OnTapRank()
    {
        HideUI();
        OutGameUIManager.Instance.GotoRankUI();
        OnTapBuildBar?.Invoke(rankButtonObj);
    }

    /// <summary>
    /// All buttons are hidden first, so buttons from a previous selection never linger. UPGRADE and
    /// SPEED_COLLECT need an idle building. SPEED_BUILD needs one under construction that
    /// CanUpgrade also approves. INFO, ARMY, TECH, VS and RANK always show when requested. A
    /// repeated type adds the same button twice, and the later position wins.
    /// </summary>
    private void UpdateButtons(TYPE[] types)
    {
        List<GameObject> shownButtons = new List<GameObject>();
        infoButtonObj.SetActive(false);
        upgradeButtonObj.SetActive(false);
        speedCollectButtonObj.SetActive(false);
        armyButtonObj.SetActive(false);
        speedBuildButtonObj.SetActive(false);
        techButtonObj.SetActive(false);
        vsButtonObj.SetActive(false);
        rankButtonObj.SetActive(false);

        BuildingSaveData buildSaveData = GameController.Building.GetBuildSaveData(m_Selected.gameObject.name);
        bool isBuilding = buildSaveData.IsBuilding();
        for (int i = 0; i < types.Length; ++i)
        {
            if (types[i] == TYPE.INFO)
            {
                shownButtons.Add(infoButtonObj);
                infoButtonObj.SetActive(true);
            }
            else if ((types[i] == TYPE.UPGRADE) && !isBuilding)
            {
                shownButtons.Add(upgradeButtonObj);
                upgradeButtonObj.SetActive(true);
            }
            else if (types[i] == TYPE.ARMY)
            {
                shownButtons.Add(armyButtonObj);
                armyButtonObj.SetActive(true);
            }
            else if ((types[i] == TYPE.SPEED_COLLECT) && !isBuilding)
            {
                shownButtons.Add(speedCollectButtonObj);
                speedCollectButtonObj.SetActive(true);
            }
            else if ((types[i] == TYPE.SPEED_BUILD) && isBuilding && GameController.Building.CanUpgrade(m_Selected.gameObject.name))
            {
                shownButtons.Add(speedBuildButtonObj);
                speedBuildButtonObj.SetActive(true);
            }
            else if (types[i] == TYPE.TECH)
            {
                shownButtons.Add(techButtonObj);
                techButtonObj.SetActive(true);
            } else if (types[i] == TYPE.VS)
            {
                shownButtons.Add(vsButtonObj);
                vsButtonObj.SetActive(true);
            }
            else if (types[i] == TYPE.RANK)
            {
                shownButtons.Add(rankButtonObj);
                rankButtonObj.SetActive(true);
            }
        }
        // Buttons are one unit apart. Odd count: x = i - 0.45n, so for n=3 the xs are -1.35, -0.35
        // and 0.65. Even count adds 0.45, so for n=2 the xs are -0.45 and 0.55.
        for (int i = 0; i < shownButtons.Count; ++i)
        {
            if ((shownButtons.Count % 2) == 1)
            {
                shownButtons[i].transform.localPosition = Vector3.right * (i - 0.45f * shownButtons.Count);
            }
            else
            {
                shownButtons[i].transform.localPosition = Vector3.right * ((i - 0.45f * shownButtons.Count) + 0.45f);
            }
            // Each button starts at zero scale and grows to full size over 0.1 s, delayed by i*0.1
            // s, so they pop in one after another from left to right.
            shownButtons[i].transform.localScale = Vector3.zero;
            shownButtons[i].transform.DOScale(Vector3.one, 0.1f).SetDelay(i * 0.1f);
        }
    }

    /// <summary>
    /// Only the main UI panel closes the bar; other panels brought in leave it as it is.
    /// </summary>
    private void OutGameUIManager_OnPanelBringIn(BaseUI panel)
    {
        if (panel == OutGameUIManager.Instance.mainUI)
        {
            HideUI();
        }
    }

    /// <summary>
    /// Toggles interactable on all eight buttons, including hidden ones; each button object must
    /// carry a Button component.
    /// </summary>
    public void BlockAll(bool ifShouldBlock)
    {
        infoButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
        upgradeButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
        speedCollectButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
        speedBuildButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
        armyButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
        techButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
        vsButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
        rankButtonObj.GetComponent<Button>().interactable = !ifShouldBlock;
    }

    /// <summary>
    /// Same toggle for one button, for callers that block just that button.
    /// </summary>
    public void BlockButton(GameObject buttonObj, bool ifShouldBlock)
    {
        buttonObj.GetComponent<Button>().interactable = !ifShouldBlock;
    }

}
