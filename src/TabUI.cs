/*
 * Tabs are set up in two steps. Init stores one action per tab, shows only the tabs that have a
 * title, and marks the active tab by its sprite. The three tap handlers map to tab indices 0, 1
 * and 2. Init must run before any tap, because the actions array is null until then.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Three tab buttons: a null title hides its tab, a null action makes its tap do nothing.
/// </summary>
public class TabUI : MonoBehaviour
{
    public Image[] imageTabs;
    public Text[] textTabs;

    private Action[] m_Actions;

    public void Init(string[] titles, Action[] actions, int activeIndex)
    {
        m_Actions = actions;
        for (int i = 0; i < imageTabs.Length; i++)
        {
            // titles and textTabs must each have at least as many entries as imageTabs, or
            // indexing throws.
            imageTabs[i].gameObject.SetActive(titles[i] != null);
            textTabs[i].text = titles[i];
        }
        UpdateTabActive(activeIndex);
    }

    public void UpdateTabActive(int activeIndex)
    {
        for (int i = 0; i < imageTabs.Length; i++)
        {
            // An activeIndex outside the tab range matches no tab, which leaves every tab showing
            // the inactive sprite.
            imageTabs[i].sprite = (i == activeIndex) ? GameController.Asset.Tab_Active : GameController.Asset.Tab_InActive;
        }
    }

    public void OnTapTab1()
    {
        OnTapTab(0);
    }

    public void OnTapTab2()
    {
        OnTapTab(1);
    }

    public void OnTapTab3()
    {
        OnTapTab(2);
    }

    private void OnTapTab(int index)
    {
        // Tapping tab 3 needs actions to have at least three entries; a null entry makes the tap
        // do nothing.
        if (m_Actions[index] != null)
        {
            m_Actions[index]();
        }
    }
}
