/*
 * Drives the base screen through scripted input and checks what it shows and what it changes in
 * the saved player data. Each test starts a fresh run at the base, sends commands such as press,
 * swipe, wait and call through GameRun, then reads the printed screen text or the live UI and data
 * objects. Relaunch quits and restarts on the same save, so tests can check start-up behaviour
 * that depends on the last save time. Panels are closed by calling their OnTapClose by type name.
 * Well collection is also tested directly on a BuildingSaveData with no running game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The base screen (panels, navigation, buildings bar, petrol collection, login reward, news).</summary>
public class BaseTests
{
    /// <summary>Quits and starts the game again on the same device; daysAway moves the last save back before the base starts.</summary>
    static void Relaunch(GameRun run, int daysAway = 0)
    {
        run.Do("quit");
        run.StartUntil("Base");
        // The shift is applied after StartUntil("Base") has reloaded the save. The half second
        // then lets the base run its start-up checks against the shifted time, such as deciding
        // whether a login reward is due.
        GameController.Data.lastSaveTime = GameController.Data.lastSaveTime.AddDays(-daysAway);
        Engine.Run(0.5f);
    }

    [Fact]
    public void BaseShowsTopBarArmyBarAndBuildingsAndPansOnSwipe()
    {
        // Only the level, the task text and the army counts are fixed values here; gold, petrol
        // and gems are compared with whatever PlayData holds.
        GameRun run = new GameRun().StartAtBase();
        string screen = run.Screen();
        Assert.Contains("topUI/textLevel: \"Lv 1\"", screen);
        Assert.Contains("topUI/textGold: \"" + PlayData.Gold + "\"", screen);
        Assert.Contains("topUI/textPetrol: \"" + PlayData.Petrol + "\"", screen);
        Assert.Contains("topUI/textGems: \"" + PlayData.Gems + "\"", screen);
        Assert.Contains("topUI/textTask: \"Upgrade Barracks to level 2\"", screen);
        Assert.Contains("BuildingUI/B2/Text: \"Barracks Lv1\"", screen);
        Assert.Contains("BuildingUI/B3-2/Text: \"Oil Well Lv1\"", screen);
        Assert.Contains("armyBarOpenObj/textTotalCount: \"x41\"", screen);

        // Opening the army bar lists one entry per unit type. The first entry is expected to be E1
        // with a count of 20.
        string bar = run.Do("press armyBarOpenObj", "print bottomUI");
        Assert.Contains("gridRect/ArmyCount(Clone): [E1]", bar);
        Assert.Contains("gridRect/ArmyCount(Clone)/Text: \"x20\"", bar);

        // The camera moves the opposite way to the drag, so a swipe toward positive x and y must
        // leave it at negative x and y.
        run.Do("swipe 200 100", "wait 0.5");
        Vector3 camera = Camera.main.transform.position;
        Assert.True(camera.x < -1f && camera.y < -0.9f, "camera at " + camera);
    }

    [Fact]
    public void MainPanelAndTopBarOpenTheirPanelsAndCloseBackToMain()
    {
        GameRun run = new GameRun().StartAtBase();
        OutGameUIManager ui = OutGameUIManager.Instance;
        // Each pair is the button pressed and the panel it must open in place of the main panel.
        var goes = new (string, BaseUI)[] { ("campaignRect", ui.chapterUI), ("User", ui.userUI), ("AddGems", ui.iapUI), ("Task", ui.taskUI), ("Message", ui.messageUI), ("Chat", ui.chatUI) };
        foreach (var (button, panel) in goes)
        {
            run.Do("press " + button, "wait 0.5");
            Assert.True(panel.gameObject.activeSelf && !ui.mainUI.gameObject.activeSelf, button);
            // The panel is closed through its OnTapClose method rather than a button, so this
            // works whatever the close button is called.
            run.Do("call " + panel.GetType().Name + ".OnTapClose", "wait 0.5");
            Assert.True(ui.mainUI.gameObject.activeSelf, button);
        }
        // The army panel is reached from the army bar's GotoArmy button and closed with its
        // closeRect.
        run.Do("press armyBarOpenObj", "press GotoArmy", "wait 0.5", "press closeRect", "wait 0.5");
        Assert.True(ui.mainUI.gameObject.activeSelf);

        Assert.Contains("wheelTimerUI: \"New rewards in", run.Do("press Wheel", "wait 0.5", "print wheelObj"));
        // The wheel and slots popups close with their own Close buttons; the IAP pack popup is
        // closed by calling its method.
        run.Do("press wheelObj/Close", "press Slots", "press slotsObj/Close", "press IAPPack", "wait 0.5", "call PopupIAPPack.OnTapClose");
        Assert.False(ui.wheelObj.activeSelf || ui.slotsObj.activeSelf);
        Assert.True(ui.mainUI.gameObject.activeSelf);
    }

    [Fact]
    public void TappedBuildingShowsItsButtonsAndEachOpensItsScreen()
    {
        GameRun run = new GameRun().StartAtBase();
        string bar = run.Do("press B2", "wait 0.5", "print buildBarUI");
        Assert.Contains("upgradeButtonObj/Text: \"Upgrade\"", bar);
        Assert.Contains("armyButtonObj/Text: \"Army\"", bar);
        // The barracks bar offers upgrade and army but no tech button; the tech button is tried on
        // B4 below.
        Assert.DoesNotContain("techButtonObj", bar);
        OutGameUIManager ui = OutGameUIManager.Instance;
        // Each triple is the building tapped, the bar button pressed and the panel it must open.
        // The Rank building carries two buttons, and vsButtonObj leads to the campaign panel.
        var opens = new (string, string, BaseUI)[] { ("B2", "armyButtonObj", ui.armyUI), ("B4", "techButtonObj", ui.techUI), ("B5", "upgradeButtonObj", ui.upgradeUI), ("Rank", "vsButtonObj", ui.chapterUI), ("Rank", "rankButtonObj", ui.rankUI) };
        foreach (var (building, button, panel) in opens)
        {
            run.Do("press " + building, "wait 0.5", "press " + button, "wait 0.5");
            Assert.True(panel.gameObject.activeSelf, button);
            run.Do("call " + panel.GetType().Name + ".OnTapClose", "wait 0.5");
            // Closing the opened panel must also leave the building bar hidden.
            Assert.False(ui.buildingUI.buildBarUI.gameObject.activeSelf);
        }
        // A tap at screen point 5,5 is expected to hit no building, and that dismisses the open
        // bar.
        run.Do("press B1", "wait 0.5", "tap 5 5");
        Assert.False(ui.buildingUI.buildBarUI.gameObject.activeSelf);
    }

    [Fact]
    public void ReadyWellCollectsPetrolAndEarlyCollectPaysGems()
    {
        GameRun run = new GameRun().StartAtBase();
        BuildingSaveData well = GameController.Building.GetBuildSaveData("B3-1");
        // At level 1 the well fills at one petrol per second, so 100 seconds back makes it ready
        // with 100 petrol to collect.
        well.lastCollectTime = DateTime.Now.AddSeconds(-100);
        int petrol = PlayData.Petrol, collects = GameController.Task.NowCollectTimes;
        // A ready well is collected by the tap itself, with no bar shown.
        run.Do("press B3-1", "wait 2");
        Assert.Equal(petrol + 100, PlayData.Petrol);
        Assert.Equal(collects + 1, GameController.Task.NowCollectTimes);
        Assert.Contains("textPetrol: \"" + PlayData.Petrol + "\"", run.Screen("topUI"));
        Assert.False(OutGameUIManager.Instance.buildingUI.buildBarUI.gameObject.activeSelf);

        int gems = PlayData.Gems, tasks = GameController.Task.NowGemsTimes;
        // Straight after collecting, the well is not ready, so a second tap opens the bar with the
        // paid early-collect button.
        Assert.Contains("speedCollectButtonObj", run.Do("press B3-1", "wait 0.5", "print buildBarUI"));
        run.Do("press speedCollectButtonObj", "wait 2");
        Assert.Equal(gems - 18, PlayData.Gems);
        // An early collect pays 18 gems and adds the full level-1 capacity on top of the 100
        // collected before.
        Assert.Equal(petrol + 100 + BaseData.GetPetrolCapacity(1), PlayData.Petrol);
        Assert.Equal(tasks + 1, GameController.Task.NowGemsTimes);
    }

    [Fact]
    public void CollectionGrowsWithTimeUpToTheWellsCapacityAndGemsFollowWhatIsLeft()
    {
        // Built on its own, with no game running, so only the save-data arithmetic is tested.
        BuildingSaveData well = new BuildingSaveData("B3-1");
        well.lastCollectTime = DateTime.Now.AddSeconds(-40);
        // 40 seconds at level 1 gives 40 petrol, which is not yet enough to collect for free.
        Assert.Equal(40, well.GetCollectVal());
        Assert.False(well.CanCollect());
        Assert.Equal(18, well.GetCollectGems());
        well.buildingLevel = 3;
        well.lastCollectTime = DateTime.Now.AddSeconds(-100);
        // At level 3 the rate is 1.65 per second, so 100 seconds gives 165. Capacity is 120 + 3 ×
        // 45 = 255, leaving 90 to fill, which costs 12 gems.
        Assert.Equal(Mathf.RoundToInt(100 * 1.65f), well.GetCollectVal());
        Assert.Equal(120 + 3 * 45 - 165, well.GetCollectLeft());
        Assert.Equal(12, well.GetCollectGems());
        well.FillCollect();
        // FillCollect tops the well up to its full 255.
        Assert.Equal(255, well.GetCollectVal());
        // An upgrade in progress blocks collecting even from a full well.
        well.upgradeTimeLeft = 60;
        Assert.False(well.CanCollect());
    }

    [Fact]
    public void TopBarFreeGoldAndPetrolAddButFreeGemsGetNothingWithoutAVideo()
    {
        GameRun run = new GameRun().StartAtBase();
        int gold = PlayData.Gold, petrol = PlayData.Petrol, gems = PlayData.Gems;
        // Each free button adds 1000. Afterwards the free offer object is hidden.
        run.Do("press AddGold", "press AddPetrol", "wait 1.5");
        Assert.Equal(gold + 1000, PlayData.Gold);
        Assert.Equal(petrol + 1000, PlayData.Petrol);
        Assert.Contains("textGold: \"" + (gold + 1000) + "\"", run.Screen("topUI"));
        Assert.False(OutGameUIManager.Instance.mainUI.topUI.freeObj.activeSelf);
        // The free gems path is expected to leave the gem count unchanged in this run.
        run.Do("call OutTopBarUI.OnTapFreeGems", "wait 1");
        Assert.Equal(gems, PlayData.Gems);
    }

    [Fact]
    public void LoginRewardComesOnANewDayAndTheSameDayGivesTheWelcomePopup()
    {
        GameRun run = new GameRun().StartAtBase();
        // The first start shows no login reward; the first relaunch on the same device shows Day
        // 1.
        Assert.False(OutGameUIManager.Instance.loginRewardObj.activeSelf);
        Relaunch(run);
        Assert.Contains("Day1/textCount: \"+200\"", run.Screen("loginRewardObj"));
        int gold = PlayData.Gold;
        run.Do("press Claim");
        Assert.Equal(gold + 200, PlayData.Gold);
        // A second relaunch on the same calendar day keeps LoginDays at 1 and shows the welcome
        // popup instead of the login reward.
        Relaunch(run);
        Assert.Equal(1, PlayData.LoginDays);
        Assert.False(OutGameUIManager.Instance.loginRewardObj.activeSelf);
        Assert.Contains("textRewards: \"petrol +10\\ngold +5\\n\"", run.Screen("RewardPopup"));
        int petrol = PlayData.Petrol;
        run.Do("press getButton", "wait 2");
        Assert.Equal(petrol + 10, PlayData.Petrol);

        // Moving the save one day back counts as a second login day. That reward is 10 gems.
        Relaunch(run, daysAway: 1);
        Assert.Equal(2, PlayData.LoginDays);
        Assert.True(OutGameUIManager.Instance.loginRewardObj.activeSelf);
        int gems = PlayData.Gems;
        run.Do("press Claim");
        Assert.Equal(gems + 10, PlayData.Gems);

        // Saved late yesterday and back early today: under a day, but a new calendar day.
        run.Do("quit");
        run.StartUntil("Base");
        // The save time is set to an absolute moment, one minute before today's midnight, so the
        // Relaunch helper's relative shift cannot be used.
        GameController.Data.lastSaveTime = DateTime.Today.AddMinutes(-1);
        Engine.Run(0.5f);
        Assert.Equal(3, PlayData.LoginDays);
    }

    [Fact]
    public void NewsTickerShowsTheBackendNewsOneAfterAnother()
    {
        GameRun run = new GameRun().StartAtBase();
        // The news is added before the relaunch so the base loads both items when it starts.
        Engine.Do(() =>
        {
            // SLOTS_GOLD news is expected to read "hit the jackpot" and IAP news to read "bought".
            // The test checks both phrases across the two screens.
            GameController.NetData.AddNewsToServer("x", "Ann", NewsType.SLOTS_GOLD, "1");
            GameController.NetData.AddNewsToServer("x", "Bob", NewsType.IAP, Constant.IAP_ITEM[0]);
        });
        Relaunch(run);
        run.Do("wait 1");
        string first = run.Screen("NewsWidgetUI");
        Assert.Contains("NewsWidgetUI/textMessage: \"", first);
        // 25 seconds is expected to move the ticker on to the other item, so the two readings
        // differ.
        run.Do("wait 25");
        string second = run.Screen("NewsWidgetUI");
        Assert.NotEqual(first, second);
        Assert.Contains("hit the jackpot", first + second);
        Assert.Contains("bought", first + second);
    }

    [Fact]
    public void NewsTickerStopsWhileTheMainPanelIsHiddenAndRunsOnceWhenBack()
    {
        GameRun run = new GameRun().StartAtBase();
        Engine.Do(() =>
        {
            GameController.NetData.AddNewsToServer("x", "Ann", NewsType.SLOTS_GOLD, "1");
            GameController.NetData.AddNewsToServer("x", "Bob", NewsType.SLOTS_GOLD, "2");
        });
        Relaunch(run);
        Text ticker = OutGameUIManager.Instance.mainUI.GetComponentInChildren<NewsWidgetUI>().textMessage;
        // The campaign panel hides the main panel. During the 30 seconds the ticker must stay
        // empty instead of cycling in the background.
        run.Do("wait 1", "press campaignRect", "wait 30");
        Assert.Equal("", ticker.text);
        run.Do("call ChapterUI.OnTapClose", "wait 1");
        Assert.Contains("hit the jackpot", ticker.text);
        // The ticker scrolls toward smaller x. A larger x after five more seconds means it stopped
        // or restarted.
        float x = ticker.rectTransform.anchoredPosition.x;
        run.Do("wait 5");
        Assert.True(ticker.rectTransform.anchoredPosition.x < x, "the ticker stands or jumps back");
    }
}
