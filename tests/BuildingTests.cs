/*
 * Drives the base through GameRun, pressing named UI objects and reading printed screens, and
 * checks that building upgrades, troop training and tech research take their costs, count down and
 * deliver. Each test starts its own run, and small helpers open a building's bar or let a gem
 * finish settle. Timed work is finished by moving a stored start time, or the last save time, into
 * the past. A short game wait then lets the managers see the elapsed time on their next frames.
 * Assertions read both the printed screen text and the static PlayData and GameController state.
 */
using System;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Buildings, troop factory and tech research. Their timers run on the wall clock, so a
/// test moves a start time back where time has to pass.</summary>
public class BuildingTests
{
    /// <summary>A player at the base who taps a building and one of its bar's buttons.</summary>
    static GameRun Open(string building, string button)
    {
        // StartAtBase returns the run, so it is created and brought to the base scene in one step.
        GameRun run = new GameRun().StartAtBase();
        // Each press is followed by a wait so the bar and then the panel have frames to open
        // before the caller prints them.
        run.Do("press " + building, "wait 0.5", "press " + button, "wait 0.5");
        return run;
    }

    /// <summary>A gem finish leaves 0.1 s on the wall clock for the map's progress bar to close.</summary>
    static void AfterGems(GameRun run)
    {
        // Sleeping 150 ms outlasts the 0.1 s on the wall clock, and the game wait then gives
        // frames in which the timer is seen as done.
        Thread.Sleep(150);
        run.Do("wait 1");
    }

    [Fact]
    public void TimedUpgradeShowsItsCostsPaysShowsProgressAndRaisesTheLevel()
    {
        GameRun run = Open("B2", "upgradeButtonObj");
        string up = run.Screen("UpgradeUI");
        // A level 1 barracks upgrade lasts one minute, needs headquarters level 1, costs 300
        // petrol and 60 gold, and can be skipped for 12 gems.
        Assert.Contains("textUpgradeTime: \"00:01:00\"", up);
        Assert.Contains("textSpeedupCost: \"12\"", up);
        Assert.Contains("upInfo1/textCost: \"Headquarters Level1\"", up);
        Assert.Contains("upInfo2/textCost: \"300\"", up);
        Assert.Contains("upInfo3/textCost: \"60\"", up);
        Assert.DoesNotContain("upInfo0", up);
        int petrol = PlayData.Petrol, gold = PlayData.Gold;
        run.Do("press buttonUpgradeTime", "wait 0.5");
        Assert.Equal(petrol - 300, PlayData.Petrol);
        Assert.Equal(gold - 60, PlayData.Gold);
        // The prefix "00:00:5" holds for any time left from 50 to 59 seconds, so the half-second
        // waits cannot make this check flaky.
        Assert.Contains("B2/ProgressBar(Clone)/text: \"00:00:5", run.Screen("BuildingUI"));

        // Only one building upgrade runs at a time: a second building's panel names the running
        // upgrade and turns the timed button off.
        up = run.Do("press B5", "wait 0.5", "press upgradeButtonObj", "wait 0.5", "print UpgradeUI");
        Assert.Contains("upInfo0/textCost: \"Upgrade in progress: Barracks\"", up);
        Assert.Contains("buttonUpgradeTime: (button, off)", up);
        run.Do("press UpgradeUI/Close");

        BuildingSaveData barracks = GameController.Building.GetBuildSaveData("B2");
        // Moving the start back by the full 60 seconds makes the upgrade due, so the next frames
        // raise the level, clear the building flag and post the notice.
        barracks.upgradeStartTime = barracks.upgradeStartTime.AddSeconds(-60);
        run.Do("wait 1");
        Assert.Equal(2, barracks.buildingLevel);
        Assert.False(barracks.IsBuilding());
        Assert.Contains("B2/Text: \"Barracks Lv2\"", run.Screen("BuildingUI"));
        Assert.Contains("Barracks</color>  is complete!", run.Screen("textNotification"));
    }

    [Fact]
    public void UpgradeWithoutEnoughPetrolOrGoldIsRefusedWithANotice()
    {
        // Starting from 100 petrol keeps the barracks upgrade, which needs 300, out of reach.
        GameRun run = new GameRun().StartAtBase();
        PlayData.Petrol = 100;
        run.Do("press B2", "wait 0.5", "press upgradeButtonObj", "wait 0.5");
        Assert.Contains("buttonUpgradeTime: (button, off)", run.Screen("UpgradeUI"));
        // The handler is called directly because the button is off; a refused tap must leave a
        // notice and no upgrade.
        run.Do("call UpgradeUI.OnTapUpgradeTime");
        Assert.Contains("\"Not enough petrol!\"", run.Screen("textNotification"));
        PlayData.Petrol = 5000;
        PlayData.Gold = 10;
        run.Do("call UpgradeUI.OnTapUpgradeGems");
        Assert.Contains("\"Not enough gold!\"", run.Screen("textNotification"));
        // Neither refused attempt takes petrol, and no upgrade is started.
        Assert.Equal(5000, PlayData.Petrol);
        Assert.False(GameController.Building.IsUpgrading("B2"));
    }

    [Fact]
    public void ACheckFailedOnAnotherBuildingDoesNotBlockTheNext()
    {
        GameRun run = new GameRun().StartAtBase();
        // A level 2 building with 100 gold fails the check on B4; B1 is opened next to see that
        // the failure is not carried over to it.
        GameController.Building.GetBuildSaveData("B4").buildingLevel = 2;
        PlayData.Gold = 100;
        run.Do("press B4", "wait 0.5", "press upgradeButtonObj", "wait 0.5", "press UpgradeUI/Close", "press B1", "wait 0.5", "press upgradeButtonObj", "wait 0.5");
        Assert.Contains("buttonUpgradeTime: (button)", run.Screen("UpgradeUI"));
    }

    [Fact]
    public void GemsUpgradeAndSpeedUpsFinishAtOnce()
    {
        GameRun run = Open("B3-1", "upgradeButtonObj");
        // NowGemsTimes counts gem spends for the daily task, so the test can also check that three
        // gem finishes count three times.
        int gems = PlayData.Gems, spent = GameController.Task.NowGemsTimes;
        run.Do("press buttonUpgradeGems");
        AfterGems(run);
        Assert.Equal(2, GameController.Building.GetBuildingLevel("B3-1"));
        // With gems as the only currency used here, each finish in this test costs 8 gems: 8, then
        // 16, then 24 in all.
        Assert.Equal(gems - 8, PlayData.Gems);

        run.Do("press B2", "wait 0.5", "press upgradeButtonObj", "wait 0.5", "press buttonUpgradeTime", "wait 0.5");
        // The speed-up button shows in the barracks bar only while its upgrade runs.
        Assert.Contains("speedBuildButtonObj", run.Do("press B2", "wait 0.5", "print buildBarUI"));
        run.Do("press speedBuildButtonObj");
        AfterGems(run);
        Assert.Equal(2, GameController.Building.GetBuildingLevel("B2"));
        Assert.Equal(gems - 16, PlayData.Gems);

        run.Do("press B5", "wait 0.5", "press upgradeButtonObj", "wait 0.5", "press buttonUpgradeTime", "wait 0.5");
        // A running upgrade on another building can also be sped up from the upInfo0 row of a
        // different building's upgrade panel.
        run.Do("press B1", "wait 0.5", "press upgradeButtonObj", "wait 0.5", "press upInfo0/SpeedUp");
        AfterGems(run);
        Assert.Equal(2, GameController.Building.GetBuildingLevel("B5"));
        Assert.Equal(gems - 24, PlayData.Gems);
        Assert.Equal(spent + 3, GameController.Task.NowGemsTimes);
    }

    [Fact]
    public void PricesFollowTheLevelAndASpeedUpCostsWhatIsLeft()
    {
        new GameRun().Start();
        BuildingData barracks = GameController.Data.GetBuildingTemplate("B2");
        // The gem price grows with the level: 12 at level 0 and 18 at level 1.
        Assert.Equal(12, barracks.GetUpgradeGems(0));
        Assert.Equal(18, barracks.GetUpgradeGems(1));
        // At level 20 the price is what GetSpeedUpGems asks for 86400 / 60, that is 1440.
        Assert.Equal(Utils.GetSpeedUpGems(86400 / 60f), barracks.GetUpgradeGems(20));
        BuildingSaveData upgrading = new BuildingSaveData("B2") { upgradeTimeLeft = 1830, upgradeStartTime = DateTime.Now };
        // A speed-up is priced on the time left: 1830 seconds left costs 42 gems.
        Assert.Equal(42, upgrading.GetSpeedUpGems());
        upgrading.upgradeStartTime = DateTime.Now.AddMinutes(-26);
        // After 26 minutes, 1830 - 1560 = 270 seconds are left, and the price falls to 18 gems.
        Assert.Equal(18, upgrading.GetSpeedUpGems());
        Assert.False(upgrading.IsFinishBuilding());
        upgrading.upgradeStartTime = DateTime.Now.AddMinutes(-31);
        // After 31 minutes, 1860 seconds have passed, which is over the 1830, so the upgrade
        // counts as finished.
        Assert.True(upgrading.IsFinishBuilding());
    }

    [Fact]
    public void TrainingPaysQueuesCountsDownAndTheUnitsJoinTheTeam()
    {
        GameRun run = Open("B2", "armyButtonObj");
        string army = run.Screen("ArmyUI");
        // The team starts with 20 riflemen, and the second unit row needs barracks level 3.
        Assert.Contains("ArmyItem(Clone)/textInfo2: \"20\"", army);
        Assert.Contains("textLevelRequired: \"Requires Barracks Lv3\"", army);
        string build = run.Do("press buildButtonObj", "wait 0.2", "print buildArmyUI");
        Assert.Contains("textCount: \"10\"", build);
        Assert.Contains("textPetrolTotal: \"100\"", build);
        // One order is 10 units for 100 petrol and 100 seconds.
        Assert.Contains("textTime: \"00:01:40\"", build);
        int petrol = PlayData.Petrol;
        run.Do("press buildButtonRect", "wait 0.5");
        Assert.Equal(petrol - 100, PlayData.Petrol);
        // The order's timer starts on purchase and is already under 1:40 after the half-second
        // wait.
        Assert.Contains("buildingObj/textTime: \"00:01:3", run.Screen("ArmyUI"));

        FactoryData order = GameController.Factory.GetFactoryData("E1");
        // Moving the start back by the full 100 seconds makes the order due; 20 + 10 gives 30 in
        // the team and the factory drops the order.
        order.startTime = order.startTime.AddSeconds(-100);
        run.Do("wait 1.5");
        Assert.Equal(30, GameController.Data.GetTeamData("E1").teamCount);
        Assert.Null(GameController.Factory.GetFactoryData("E1"));
        // The bottom bar's army count follows the team count once the panels are closed.
        Assert.Contains("ArmyCount(Clone)/Text: \"x30\"", run.Do("press closeRect", "wait 0.5", "press armyBarOpenObj", "print bottomUI"));
    }

    /// <summary>An order ends while the Training list is open and the barracks' map bar runs: either one sees it first.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TrainingEndingUnderTheListAndTheMapBarDeliversOnceAndTheListMovesOn(bool listFirst)
    {
        GameRun run = Open("B2", "armyButtonObj");
        // Two orders are queued: E1 first, then E2 from the second tab, so E2 is what the list
        // should show after E1 ends.
        run.Do("press buildButtonObj", "wait 0.2", "press buildButtonRect", "wait 0.5");
        run.Do("press tab2", "press ArmyItem(Clone)/buildObj/buildButtonObj#2", "wait 0.2", "press buildButtonRect", "wait 0.5");
        // The wait on the last tab decides which watcher runs first: 0.8 s lets the list's refresh
        // be set up before the order ends, and 0.5 s leaves it to the map bar.
        run.Do("press closeRect", "wait 0.5", "press B2", "wait 0.5", "press armyButtonObj", "wait 0.75", "press tab3", "wait " + (listFirst ? 0.8 : 0.5));
        Assert.Contains("B2/ProgressBar(Clone)", run.Screen("BuildingUI"));
        FactoryData order = GameController.Factory.GetFactoryData("E1");
        order.startTime = order.startTime.AddSeconds(-100);
        run.Do("wait 1.1");
        // DoCompleteArmy is logged only on the list's path, so this checks which watcher delivered
        // it, while the counts below check that it was delivered once.
        Assert.Equal(listFirst, run.Log.Contains("DoCompleteArmy() E1"));
        Assert.Equal(30, GameController.Data.GetTeamData("E1").teamCount);
        string list = run.Screen("ArmyUI");
        Assert.Contains("imageIcon: [E2]", list);
        Assert.DoesNotContain("[E1]", list);
        Assert.Contains("Rifleman</color> training is complete!", run.Screen("textNotification"));
        Assert.DoesNotContain("Exception", run.Log);
    }

    [Fact]
    public void SpeedUpFinishesTrainingAndStopRemovesTheOrder()
    {
        GameRun run = Open("B2", "armyButtonObj");
        int gems = PlayData.Gems;
        // A speed-up ends the running order at once: 12 gems, and the 10 units join (20 to 30).
        run.Do("press buildButtonObj", "press buildButtonRect", "wait 0.5", "press speedUpRect", "wait 0.5");
        Assert.Equal(gems - 12, PlayData.Gems);
        Assert.Equal(30, GameController.Data.GetTeamData("E1").teamCount);

        // Stopping an order removes it without adding units; the team stays at 30.
        run.Do("press tab2", "press buildButtonObj", "press buildButtonRect", "wait 0.5", "press Stop", "wait 0.5");
        Assert.Null(GameController.Factory.GetFactoryData("E1"));
        Assert.Equal(30, GameController.Data.GetTeamData("E1").teamCount);
    }

    /// <summary>Quits, and starts again as if the given seconds had passed since the save.</summary>
    static void ComeBackAfter(GameRun run, int seconds)
    {
        run.Do("quit");
        run.Start();
        // Moving the last save time back makes the next start treat the given seconds as time
        // away, which the factory counts against its queued orders.
        GameController.Data.lastSaveTime = GameController.Data.lastSaveTime.AddSeconds(-seconds);
        // The start is done only when the Base scene is active; 30 bounds how long RunUntil may
        // wait.
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene.name == "Base", 30));
    }

    [Fact]
    public void TimeAwayDeliversFinishedUnitsOnceAtTheNextStart()
    {
        GameRun run = new GameRun().StartAtBase();
        // Orders are queued straight on the factory: 2 E2 units, then 10 E1 units.
        GameController.Factory.AddBuild("E2", 2);
        GameController.Factory.AddBuild("E1", 10);
        ComeBackAfter(run, 65);
        run.Do("wait 1");
        // After 65 seconds away, 3 of the 10 E1 units have joined (20 to 23) and 7 are still
        // queued.
        Assert.Equal(23, GameController.Data.GetTeamData("E1").teamCount);
        FactoryData e1 = GameController.Factory.GetFactoryData("E1");
        Assert.Equal(7, e1.totalCount);
        Assert.InRange(e1.GetTimeLeftSeconds(), 95, 100);

        e1.startTime = e1.startTime.AddSeconds(-100);
        run.Do("wait 1");
        Assert.Equal(30, GameController.Data.GetTeamData("E1").teamCount);
        // The remaining 7 E1 units join (30 in all), and E2 reaches 18 once both orders are done.
        Assert.Equal(18, GameController.Data.GetTeamData("E2").teamCount);
        Assert.DoesNotContain("Exception", run.Log);

        // Time away that covers an order exactly ends it, and what is left over goes to the next.
        GameController.Factory.AddBuild("E2", 2);
        GameController.Factory.AddBuild("E1", 1);
        ComeBackAfter(run, 40);
        // 40 seconds away ends the 2-unit E2 order (18 to 20), and the rest of the time also
        // finishes the single E1 unit (30 to 31).
        Assert.Null(GameController.Factory.GetFactoryData("E2"));
        Assert.Equal(20, GameController.Data.GetTeamData("E2").teamCount);
        Assert.Equal(31, GameController.Data.GetTeamData("E1").teamCount);
    }

    [Fact]
    public void ResearchPaysRunsOneAtATimeAndRaisesTheTechLevel()
    {
        GameRun run = Open("B4", "techButtonObj");
        string tech = run.Screen("TechUI");
        // The tech list has 11 items, counted by the textName fields in the printed panel.
        Assert.Equal(11, tech.Split("/textName: ").Length - 1);
        Assert.Contains("textName: \"Infantry Armor\"", tech);
        Assert.Contains("petrol/textPetrol: \"160\"", tech);
        int petrol = PlayData.Petrol, gold = PlayData.Gold;
        run.Do("press buildButtonObj", "wait 0.5");
        Assert.Equal(petrol - 160, PlayData.Petrol);
        // Starting Infantry Armor costs 160 petrol and 40 gold.
        Assert.Equal(gold - 40, PlayData.Gold);
        tech = run.Screen("TechUI");
        Assert.Contains("buildingObj/textTime: \"00:00:2", tech);
        // Starting a research must not reorder the list.
        Assert.True(tech.IndexOf("Infantry Armor") < tech.IndexOf("Air Strike Readiness"), "the list keeps its order");
        run.Do("press buildButtonObj", "wait 0.5");
        // Only one research runs at a time: a second start shows a notice and takes no petrol.
        Assert.Contains("\"Research in progress: <color=yellow>Infantry Armor</color>\"", run.Screen("textNotification"));
        Assert.Equal(petrol - 160, PlayData.Petrol);

        TechSaveData armor = GameController.Tech.GetTechSaveData("TE1");
        // Moving the start back 30 seconds covers a research that showed under 30 seconds, so the
        // next frames finish it.
        armor.startTime = armor.startTime.AddSeconds(-30);
        run.Do("wait 1.5");
        Assert.Equal(1, armor.techLevel);
        Assert.False(armor.IsBuilding());
        // The panel shows the next level to research, so level 1 done reads "Level 2".
        Assert.Contains("textInfo: \"Level 2\"", run.Screen("TechUI"));
    }

    [Fact]
    public void SpeedUpFinishesResearchStopCancelsAndBonusesFollowTheLevels()
    {
        GameRun run = Open("B4", "techButtonObj");
        // Before any research the E1 unit gets no attack bonus.
        Assert.Equal(0, GameController.Tech.GetATKAdd("E1"));
        int gems = PlayData.Gems;
        run.Do("press TechItem(Clone)/buildObj/buildButtonObj", "wait 0.5", "press SpeedUp", "wait 0.5");
        // Speeding up the new research costs 8 gems and finishes TE1 at once.
        Assert.Equal(gems - 8, PlayData.Gems);
        Assert.Equal(1, GameController.Tech.GetTechLevel("TE1"));
        // TE1 gives E1 a health bonus of 2 at level 1 and gives T1 none.
        Assert.Equal(2, GameController.Tech.GetHealthAdd("E1"));
        Assert.Equal(0, GameController.Tech.GetHealthAdd("T1"));

        run.Do("press buildButtonObj", "wait 0.5", "press Stop", "wait 0.5");
        // Stop cancels the TE2 research without raising its level.
        Assert.False(GameController.Tech.GetTechSaveData("TE2").IsBuilding());
        Assert.Equal(0, GameController.Tech.GetTechLevel("TE2"));

        // Setting levels directly shows that bonuses read the saved levels: TE9 and TE3 give F1
        // attack and health, and E1 still gets no attack bonus.
        GameController.Tech.GetTechSaveData("TE9").techLevel = 5;
        GameController.Tech.GetTechSaveData("TE3").techLevel = 5;
        Assert.True(GameController.Tech.GetATKAdd("F1") > 0 && GameController.Tech.GetHealthAdd("F1") > 0);   // the aircraft's research
        Assert.Equal(0, GameController.Tech.GetATKAdd("E1"));
    }

    [Fact]
    public void ResearchTakesLongerEachLevelAndEndsWhenItsTimeIsUp()
    {
        new GameRun().StartAtBase();
        TechSaveData armor = GameController.Tech.GetTechSaveData("TE1");
        armor.techLevel = 1;
        // StartUpgrade at level 1 sets the duration: 2 minutes, 120 seconds.
        armor.StartUpgrade();
        Assert.Equal(2 * 60, armor.secondsTotal);
        armor.startTime = DateTime.Now.AddSeconds(-70);
        // RefreshTech compares the time passed with secondsTotal: 70 of 120 seconds leaves the
        // level at 1.
        armor.RefreshTech();
        Assert.Equal(1, armor.techLevel);
        armor.startTime = DateTime.Now.AddSeconds(-121);
        // 121 seconds is past the 120, so the research ends and the level becomes 2.
        armor.RefreshTech();
        Assert.Equal(2, armor.techLevel);
    }

}
