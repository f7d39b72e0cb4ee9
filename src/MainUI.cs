/*
 * Main hub screen: on bring-in it refreshes the top bar name, the building view and the bottom
 * bar, and may show a reward video ad; its tap handlers open the chapter and user screens.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MainUI : BaseUI
{

    public OutTopBarUI topUI;
    public OutBottomBarUI bottomUI;

    private void Start()
    {
    }

    public override void OnBringIn()
    {
        gameObject.SetActive(true);
        UpdateUI();
        // Only after 50 seconds since startup and past level 3; the shared counter then shows an
        // ad on the 3rd, 8th and 13th qualifying visit and so on, and logs whether it showed.
        if (Time.time > 50 && PlayData.Level > 3){
            ++AdManager.ADTime;
            if ((AdManager.ADTime % 5) == 3) {
                bool ifSuccess = GameController.AD.ShowRewardVideo();
                GoogleAnalyticsV4.instance.LogEvent("ads", "PopRewardVideo", "MainUI_" + ifSuccess, 1);
            }
        }
    }

    public override void OnDismiss()
    {
        gameObject.SetActive(false);
    }

    private void UpdateUI()
    {
        topUI.UpdateName();
        OutGameUIManager.Instance.buildingUI.UpdateUI();
        bottomUI.UpdateUI();
    }

    public  void OnTapCampaign()
    {
        OutGameUIManager.Instance.GotoChapterUI();
    }

    public void OnTapUser()
    {
        OutGameUIManager.Instance.GotoUserUI();
    }

    public void OnTapItem()
    {
    }

    public void OnTapTeam()
    {
    }
}
