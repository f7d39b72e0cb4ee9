/*
 * Builds the bottom bar that lists each army type with its level badge and a coloured count, plus
 * a total, and shows or hides that list. UpdateUI rebuilds the pooled items from
 * GameController.Data.teamDataDict and runs again whenever a factory finishes. While the component
 * is enabled, a tap anywhere, or a drag that starts outside the GUI, collapses the list back to
 * its open button.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/*
 * Class to init the Out-Battle Bottom Bar
 */
public class OutBottomBarUI : MonoBehaviour {

    public GameObject armyCountItemPref;
    public RectTransform gridRect;
    public RectTransform imageArmyBarRect;
    public RectTransform armyContentRect;
    public RectTransform campaignRect;
    public GameObject armyBarOpenObj;
    public Text textTotalCount;

    /// <summary>
    /// Maps an army code to its pooled item. ClearUI empties it at the start of every rebuild.
    /// </summary>
    private Dictionary<string, GameObject> armyCountItemDict = new Dictionary<string, GameObject>();

    // Use this for initialization
    private void Start () {
    }

    private void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so a disabled bar reacts to neither
        // touches nor factory events.
        HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
        HedgehogTeam.EasyTouch.EasyTouch.On_DragStart += EasyTouch_On_DragStart;
        FactoryManager.OnFactoryComplete += FactoryManager_OnFactoryComplete;
    }

    private void FactoryManager_OnFactoryComplete(string armyCode)
    {
        UpdateUI();
    }

    private void OnDisable()
    {
        HedgehogTeam.EasyTouch.EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
        HedgehogTeam.EasyTouch.EasyTouch.On_DragStart -= EasyTouch_On_DragStart;
        FactoryManager.OnFactoryComplete -= FactoryManager_OnFactoryComplete;
    }

    public void UpdateUI() {
        ClearUI();
        int totalCount = 0;
        foreach (TeamSaveData teamData in GameController.Data.teamDataDict.Values)
        {
            // The dict was just cleared, so this is false only when two entries share an army
            // code. Those entries then share one item whose label shows the later count, while the
            // total still adds both.
            if (!armyCountItemDict.ContainsKey(teamData.armyCode))
            { 
                GameObject itemObj = ObjectPoolManager.createPooled(armyCountItemPref);
                itemObj.transform.SetParent(gridRect);
                itemObj.transform.localScale = Vector3.one;
                itemObj.transform.localPosition = Vector3.zero;
                itemObj.SetActive(true);
                itemObj.GetComponent<Image>().sprite = GameController.Asset.GetArmyByCode(teamData.armyCode);

                Image levelImage = itemObj.transform.FindChild("Image").GetComponent<Image>();
                int level = teamData.GetLevel();
                // Level 1 shows no badge. Higher levels show a sprite, with odd levels tinted
                // Constant.levelColor and even ones white; for example, level 3 is tinted and
                // level 4 is white.
                if (level > 1)
                {
                    levelImage.enabled = true;
                    levelImage.sprite= GameController.Army.GetLevelSprite(level);
                    if(level % 2 == 1)
                    {
                        levelImage.color = Constant.levelColor;
                    }
                    else
                    {
                        levelImage.color = Color.white;
                    }
                }
                else
                {
                    levelImage.enabled = false;
                }

                armyCountItemDict.Add(teamData.armyCode, itemObj);
            }

            totalCount += teamData.teamCount;
            Text countText = armyCountItemDict[teamData.armyCode].GetComponentInChildren<Text>(true);
            countText.text = "x" + teamData.teamCount;

            // Counts up to ARMY_LESS_COUNT show red, counts up to ARMY_MEDIUM_COUNT show yellow,
            // and higher counts show green.
            if (teamData.teamCount <= Constant.ARMY_LESS_COUNT)
            {
                countText.color = Color.red;
            }
            else if(teamData.teamCount <= Constant.ARMY_MEDIUM_COUNT)
            {
                countText.color = Color.yellow;
            }
            else
            {
                countText.color = Color.green;
            }
        }
        // Every rebuild leaves the bar collapsed, with only the open button shown.
        HideArmyBar(true, false);

        textTotalCount.text = "x" + totalCount;

        // Width is 100 per army item, capped at 700. For example, 3 items give 300 with content
        // 250, and 9 items give 700 with content 650.
        int barWidth = Mathf.Clamp(armyCountItemDict.Count * 100, 0,700);
        imageArmyBarRect.sizeDelta = new Vector2(barWidth, 100);
        armyContentRect.sizeDelta = new Vector2(barWidth - 50, 100);
    }

    private void ClearUI()
    {
        foreach (string key in armyCountItemDict.Keys)
        {
            ObjectPoolManager.destroyPooled(armyCountItemDict[key]);
        }
        armyCountItemDict.Clear();
    }

    public void OnTapArmyButton()
    {
        if (IfArmyBarHidden())
        {
            HideArmyBar(false, true);
        }
        else
        {
            HideArmyBar(true, true);
        }
    }

    public void OnTapCloseArmyButton()
    {
        HideArmyBar(true, true);
    }

    public void OnTapGotoArmy()
    {
        OutGameUIManager.Instance.GotoArmyUI(true);
    }

    #region Hide methods
    public void HideArmyBar(bool ifShouldHide, bool useAnim)
    {
        // Hiding shows the open button and hides the bar. The open button's active state is what
        // IfArmyBarHidden reads, so the two always move together.
        armyBarOpenObj.SetActive(ifShouldHide);
        imageArmyBarRect.gameObject.SetActive(!ifShouldHide);
    }

    private bool IfArmyBarHidden()
    {
        return armyBarOpenObj.activeSelf;
    }

    private void EasyTouch_On_SimpleTap(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        HideArmyBar(true, true);
    }

    private void EasyTouch_On_DragStart(HedgehogTeam.EasyTouch.Gesture gesture)
    {
        // Drags that begin over GUI elements leave the bar as it is.
        if (!gesture.isOverGui)
        {
            HideArmyBar(true, true);
        }
    }

    #endregion
}
