/*
 * Checks tasks and their rewards, the player profile, the gem shop with its packs, and the battle
 * log fed by the backend. Screen tests drive GameRun and read printed panels; the battle log test
 * runs two players against one shared backend, quitting one before starting the next. The last
 * tests start offline and call TaskManager, DataManager and PlayData directly to pin the rules for
 * main tasks, daily tasks and rewards. AtBaseWithBarracksRaised prepares a base where two tasks
 * are done.
 */
using System;
using System.Threading;
using LeanCloud;
using UnityEngine;
using UnityEngine.Purchasing;
using Host;
using Xunit;

/// <summary>Tasks and rewards, profile, shop, battle log.</summary>
public class PlayerTests
{
    /// <summary>Raises the barracks to level 2 with gems: finishes the building task and the daily gems task.</summary>
    static GameRun AtBaseWithBarracksRaised()
    {
        GameRun run = new GameRun().StartAtBase();
        // A gem upgrade of the barracks both completes the "Upgrade Barracks to level 2" task and
        // counts as a gem spend for the daily task.
        run.Do("press B2", "press upgradeButtonObj", "press buttonUpgradeGems");
        Thread.Sleep(150);   // a gems upgrade ends 0.1 s later on the wall clock
        run.Do("wait 1");
        Assert.Contains("Barracks Lv2", run.Screen("B2"));
        return run;
    }

    [Fact]
    public void TasksListTheMainAndDailyTasksAndTheTopBarCountsTheFinishedOnes()
    {
        GameRun run = AtBaseWithBarracksRaised();
        // The top bar counts the two finished tasks and shows its badge.
        Assert.Contains("taskCount: \"2\"", run.Screen("topUI"));
        Assert.True(OutGameUIManager.Instance.mainUI.topUI.taskBudge.activeSelf);
        run.Do("press topUI/Task", "wait 1");
        string main = run.Screen("TaskUI");
        Assert.Contains("mainCount/text: \"1\"", main);
        // Carriage returns are removed so the expected text can join the claim button and the next
        // row's name with a plain newline.
        Assert.Contains("finishButton/Text: \"Claim\"\nCanvas/TaskUI/gridRect/TaskItem(Clone)/textName: \"Upgrade Barracks to level 2\"", main.Replace("\r", ""));
        Assert.Contains("\"Reach player level 2\"", main);
        Assert.Contains("\"Reach the rank of Corporal\"", main);
        run.Do("press tabDailyTask", "wait 1");
        string daily = run.Screen("TaskUI/gridRect").Replace("\r", "");
        Assert.Contains("Claim\"\nCanvas/TaskUI/gridRect/TaskItem(Clone)/textName: \"Spend gems 1 times today\"", daily);
        // The petrol task still needs 4 collections, so its button reads "Not ready".
        Assert.Contains("Not ready\"\nCanvas/TaskUI/gridRect/TaskItem(Clone)/textName: \"Collect petrol 4 times today\"", daily);
        Assert.Contains("Ends in", daily);
    }

    [Fact]
    public void ClaimingATaskGivesItsRewardShowsItAndMovesToTheNextStep()
    {
        GameRun run = AtBaseWithBarracksRaised();
        int petrol = PlayData.Petrol, gold = PlayData.Gold, exp = PlayData.Exp;
        run.Do("press topUI/Task", "wait 1", "press finishButton", "wait 0.5");
        // The barracks task pays 40 petrol, 10 gold and 50 exp, and the first reward shows as
        // "+40".
        Assert.Equal(new[] { petrol + 40, gold + 10, exp + 50 }, new[] { PlayData.Petrol, PlayData.Gold, PlayData.Exp });
        Assert.Contains("RewardFx(Clone)/Text: \"+40\"", run.Screen("RewardFxUI"));
        string rows = run.Screen("TaskUI/gridRect");
        Assert.Contains("\"Upgrade Headquarters to level 2\"", rows);
        Assert.DoesNotContain("Barracks", rows);
        // The barracks task index moves to 2, so the list shows the headquarters task and no
        // barracks row.
        Assert.Equal(2, GameController.Data.TaskBuildingIndex["B2"]);
    }

    [Fact]
    public void ProfileShowsThePlayersStatsAndTheNewAvatar()
    {
        GameRun run = new GameRun().StartAtBase();
        run.Do("press MainUI/User", "wait 0.5");
        string profile = run.Screen("UserUI");
        Assert.Contains("textLevel: \"1\"", profile);
        Assert.Contains("textMedal: \"Private\"", profile);
        Assert.Contains("textPopulation: \"12\"", profile);
        Assert.Contains("imageAvatar: [avatarLarge0]", profile);
        run.Do("press UserUI/imageAvatar", "press avatar3");
        // Picking avatar3 lights it white and greys the others until Done.
        Assert.Equal(Color.white, Commands.Find("avatarGridTrans/avatar3").GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.gray, Commands.Find("avatarGridTrans/avatar1").GetComponent<UnityEngine.UI.Image>().color);
        run.Do("press AvatarPopup/buttonDone");
        // avatar3 saves avatar index 2 and shows the large picture of the same index.
        Assert.Contains("imageAvatar: [avatarLarge2]", run.Screen("UserUI"));
        Assert.DoesNotContain("AvatarPopup", run.Screen());
        Assert.Equal(2, PlayData.Avatar);
    }

    [Fact]
    public void ShopShowsThePacksAndAnUnpaidPurchaseChangesNothing()
    {
        GameRun run = new GameRun().StartAtBase();
        int gems = PlayData.Gems;
        run.Do("press topUI/AddGems", "wait 0.5");
        Assert.Contains("IAPUI/Feature/5: [IAP_5_SML]", run.Screen("IAPUI"));
        run.Do("press IAPUI/Feature/5/buttonBuy", "press IAPUI/buttonClose", "press topUI/IAPPack", "wait 1");
        Assert.Contains("Feature/5: [IAP_5_BIG]", run.Screen("PopupIAPPack"));
        run.Do("press \"PopupIAPPack/Image - BG/Feature/5/buttonBuy\"", "wait 1");
        // Without a payment the store logs the purchase as not paid and the popup stays.
        Assert.Contains("Store: com.synofen.war.gempack1 not paid", run.Log);
        Assert.Contains("PopupIAPPack", run.Screen());
        // Calling the success handler or AddGems from the host answers with a line starting "! ",
        // and neither changes the purchase list or the gems.
        Assert.StartsWith("! ", HostGame.Run("call PlayData.SendMessage IAPManager_OnPurchaseSuccess " + Constant.IAP_ITEM[0] + " DontRequireReceiver"));
        Assert.StartsWith("! ", HostGame.Run("call PlayData.AddGems 5000"));
        Assert.Empty(PlayData.IAPList);
        Assert.Equal(gems, PlayData.Gems);
    }

    [Fact]
    public void APaidPackIsRecordedClosesThePopupAndTheShopOffersTheNextPack()
    {
        GameRun run = new GameRun().StartAtBase();
        run.Do("press topUI/IAPPack", "wait 1");
        // The flag makes the store pay the next purchase only.
        Store.TestPaysNextPurchase = true;
        run.Do("press \"PopupIAPPack/Image - BG/Feature/5/buttonBuy\"", "wait 1");
        // The paid pack is recorded as the sixth item, index 5, and the popup closes.
        Assert.Equal(new[] { Constant.IAP_ITEM[5] }, PlayData.IAPList);
        Assert.DoesNotContain("PopupIAPPack", run.Screen());
        run.Do("press topUI/AddGems", "wait 0.5");
        // The shop then offers pack 6.
        Assert.Contains("IAPUI/Feature/6: [IAP_6_SML]", run.Screen("IAPUI"));
    }

    [Fact]
    public void BattleLogListsWhoAttackedFromTheBackendAndClosingItResetsTheUnreadCount()
    {
        GameRun victim = new GameRun().StartAtBase();
        string victimId = AVUser.CurrentUser.ObjectId;
        // With the read time at MinValue every feed entry counts as unread.
        GameController.NetData.lastReadNewsFeedDataTime = DateTime.MinValue;   // the log was never read
        victim.Do("quit");

        // The raider shares the victim's backend, so its feed entry reaches the victim's account.
        GameRun raider = new GameRun(victim.Backend).StartAtBase();
        PlayData.NickName = "Raider";
        Engine.Do(() => GameController.NetData.AddNewsFeed(victimId, "", 0, NetdataManager.NewsFeedType.VS, "120,30"));
        raider.Do("quit");

        victim.StartAtBase();
        // On the next start the victim sees one unread entry.
        Assert.Contains("messageCount: \"1\"", victim.Screen("topUI"));
        victim.Do("press topUI/Message", "wait 0.5");
        string log = victim.Screen("MessageUI");
        Assert.Contains("PKItem(Clone)/textName: \"Raider\"", log);
        Assert.Contains("PKItem(Clone)/vsObj", log);
        Assert.DoesNotContain("emptyObj", log);
        victim.Do("press PKItem(Clone)/buttonLost", "wait 0.5");
        // The entry's data string "120,30" is shown in its popup; the check looks for the 120.
        Assert.Contains("120", victim.Screen("RewardPopup"));
        victim.Do("press RewardPopup/Close", "press MessageUI/buttonClose", "wait 0.5");
        // Closing the log resets the unread count and hides the counter.
        Assert.Equal(0, NetdataManager.NewFeedsCount);
        Assert.DoesNotContain("messageCount", victim.Screen("topUI"));
    }

    [Fact]
    public void MainTasksAreDoneAtTheirTargetAndStepToTheNext()
    {
        // Offline start: the task managers are called directly, with no panels involved.
        new GameRun().StartAtBase(offline: true);
        TaskManager tasks = GameController.Task;
        DataManager data = GameController.Data;

        Assert.Equal("Upgrade Barracks to level 2", tasks.TBuilding.GetTitle());
        Assert.False(tasks.TBuilding.CheckCurrentTaskDone());
        data.buildingDataDict["B2"].buildingLevel = 2;
        Assert.True(tasks.TBuilding.CheckCurrentTaskDone());
        // Setting the headquarters index to the maximum marks its task as done, so NextTask skips
        // it and shows the B4 task.
        data.TaskBuildingIndex["B1"] = Constant.MAX_BUILDING_LEVEL;
        tasks.TBuilding.NextTask();
        Assert.Equal(2, data.TaskBuildingIndex["B2"]);
        Assert.Equal("B4", tasks.TBuilding.GetIcon());   // the headquarters' task is at the top: skipped

        Assert.False(tasks.TTech.CheckCurrentTaskDone());
        GameController.Tech.GetTechSaveData("TE1").techLevel = 1;
        Assert.True(tasks.TTech.CheckCurrentTaskDone());
        // TE2 at the maximum is skipped as well, so the tech task moves on to TE3.
        data.TaskTechIndex["TE2"] = Constant.MAX_TECH_LEVEL;
        tasks.TTech.NextTask();
        Assert.Equal("TE3", tasks.TTech.GetIcon());

        Assert.False(tasks.TPlayer.CheckCurrentTaskDone());
        // Exp one past GetMaxEXP(1) reaches level 2 and completes the player task.
        PlayData.AddExp(Utils.GetMaxEXP(1) + 1);
        Assert.True(tasks.TPlayer.CheckCurrentTaskDone());
        tasks.TPlayer.NextTask();
        Assert.Equal("Reach player level 3", tasks.TPlayer.GetTitle());

        Assert.False(tasks.TMission.CheckCurrentTaskDone());
        // Every level of chapter 1 saved as 1 completes the mission task; the next task needs the
        // next chapter.
        Array.Fill(data.GetChapterSaveData("CHAPTER1"), 1);
        Assert.True(tasks.TMission.CheckCurrentTaskDone());
        tasks.TMission.NextTask();
        Assert.False(tasks.TMission.CheckCurrentTaskDone());
        // An index at MAX_CHAPTER means every mission task is done.
        data.TaskMissionIndex = Constant.MAX_CHAPTER;
        Assert.True(tasks.TMission.IsAllTaskComplete());

        Assert.Equal("Reach the rank of Corporal", tasks.TMedal.GetTitle());
        Assert.False(tasks.TMedal.CheckCurrentTaskDone());
        // One point of leadership gives the next rank and completes the medal task.
        PlayData.AddLeaderShip(1);
        Assert.True(tasks.TMedal.CheckCurrentTaskDone());
        tasks.TMedal.NextTask();
        Assert.False(tasks.TMedal.CheckCurrentTaskDone());
    }

    [Fact]
    public void DailyTasksCountThisSessionAndPayOncePerCalendarDay()
    {
        new GameRun().StartAtBase(offline: true);
        TaskManager tasks = GameController.Task;
        // Gaining gems does not count as spending them; only the negative change does.
        PlayData.AddGems(5);
        Assert.False(tasks.TDayGems.CheckCurrentTaskDone());
        PlayData.AddGems(-5);
        Assert.Equal(1, tasks.NowGemsTimes);
        Assert.True(tasks.TDayGems.CheckCurrentTaskDone());
        Assert.Equal(1, tasks.GetDailyDoneCount());
        // The daily slots task is done when NowSlotsTimes reaches the 4 its title asks.
        tasks.NowSlotsTimes = 4;   // as many spins as the title asks; no slots game counts them here
        Assert.True(tasks.TDaySlots.CheckCurrentTaskDone());

        tasks.TDayVS.TaskComplete();
        // InitTask reads the saved completion time, so right after completing the task it stays
        // rewarded.
        tasks.TDayVS.InitTask();
        Assert.True(tasks.TDayVS.IsRewarded);
        // The same day of the month in another month is a different calendar day, so the flag
        // resets.
        GameController.Data.TDayVSCompleteTime = DateTime.Now.AddMonths(-1);   // the same day of last month
        tasks.TDayVS.InitTask();
        Assert.False(tasks.TDayVS.IsRewarded);
    }

    [Fact]
    public void RewardsRaiseTheLevelAndTheMedalStepByStep()
    {
        new GameRun().StartAtBase(offline: true);
        int levelUps = 0, medalUps = 0, troops = GameController.Data.GetTotalTeamCount(), gems = PlayData.Gems;
        // Counters record how many level and medal events fire.
        Action<int> onLevel = level => levelUps++;
        Action<MEDAL> onMedal = medal => medalUps++;
        PlayData.OnLevelUp += onLevel;
        PlayData.OnMedalUp += onMedal;
        // The handlers are removed in finally so they do not stay on PlayData's events for later
        // tests.
        try
        {
            // The rewards are given in one call: exp to one past GetMaxEXP(2), leadership of
            // GetMaxLeadership(1), 3 gems and 2 E1 units.
            PlayData.AddReward(new[]
            {
                new GameReward(RewardType.EXP, null, Utils.GetMaxEXP(2) + 1),
                new GameReward(RewardType.LEADERSHIP, null, Utils.GetMaxLeadership(1)),
                new GameReward(RewardType.GEMS, null, 3),
                new GameReward(RewardType.ARMY_E, "E1", 2),
            });
        }
        finally
        {
            PlayData.OnLevelUp -= onLevel;
            PlayData.OnMedalUp -= onMedal;
        }
        Assert.Equal(3, PlayData.Level);
        // The exp lifts the level from 1 to 3, yet OnLevelUp fires once.
        Assert.Equal(1, levelUps);
        Assert.Equal(MEDAL.SERGEANT, PlayData.Medal);
        // The leadership raises the medal two steps to SERGEANT, and OnMedalUp fires for each
        // step.
        Assert.Equal(2, medalUps);
        Assert.Equal(gems + 3, PlayData.Gems);
        Assert.Equal(troops + 2, GameController.Data.GetTotalTeamCount());
    }
}
