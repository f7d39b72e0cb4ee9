/*
 * Checks the campaign screens through GameRun: the chapter list with its progress, badges and
 * tabs, a chapter's level map, the level detail popup that starts a battle, and the star reward
 * boxes. Win records level results directly on the data manager, so a test can set up progress
 * without playing battles and then open the screens to see it. The last tests call the data
 * manager alone to pin the lock, star and box rules the screens rely on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>Chapters, level map, level detail, star boxes, and the level rules under them.</summary>
public class CampaignTests
{
    /// <summary>Wins the first levels of a chapter with every objective, as battles would.</summary>
    static void Win(string chapter, int levels)
    {
        for (int i = 1; i <= levels; i++)
        {
            // The three trues meet every objective of the level, worth three stars.
            GameController.Data.UpdateLevelSaveData(chapter, i, true, true, true);
            // UnlockNextLevel opens the level after i, as a won battle would.
            GameController.Data.UnlockNextLevel(chapter, i);
        }
    }

    static GameRun OpenChapter1(int levelsWon)
    {
        GameRun run = new GameRun().StartAtBase();
        // Results are recorded before the screens open, so the map is built from them.
        Win("CHAPTER1", levelsWon);
        run.Do("press campaignRect", "wait 1", "press CHAPTER1", "wait 1");
        return run;
    }

    [Fact]
    public void ChaptersShowTilesBadgesAndTabs()
    {
        GameRun run = new GameRun().StartAtBase();
        Win("CHAPTER1", 2);
        run.Do("press campaignRect", "wait 1");
        string shown = run.Screen("chapterUI");
        // Two levels with three stars each give 6 of 45 stars: 15 levels of 3.
        Assert.Contains("CHAPTER1/textChapterProgress: \"6/45\"", shown);
        Assert.Contains("CHAPTER2/textLevelRequired: \"Requires player level 5\"", shown);
        Assert.Contains("chap1CountObj/text: \"1\"", shown);

        run.Do("press CHAPTER2", "wait 1");
        // A chapter below its player level does not open its level map.
        Assert.DoesNotContain("levelUI", run.Screen());
        run.Do("press imageTab2");
        Assert.Contains("CHAPTER4/textLevelRequired", run.Screen("chapterUI"));
        // The second tab shows other chapters; CHAPTER1 belongs to the first.
        Assert.DoesNotContain("CHAPTER1", run.Screen("chapterUI"));
        run.Do("press imageTab3");
        Assert.Contains("vsMode/textCost: \"Requires player level 3\"", run.Screen("chapterUI"));
    }

    [Fact]
    public void BadgesCountTheChaptersOfTheTabNotShown()
    {
        GameRun run = new GameRun().StartAtBase();
        // Adding exp up to one more than GetMaxEXP(14) brings the player past level 14 and unlocks
        // more chapters.
        Engine.Do(() => PlayData.AddExp(Utils.GetMaxEXP(14) + 1 - PlayData.Exp));
        // The panel is closed and opened again so the badges are computed afresh for the new
        // level.
        run.Do("press campaignRect", "wait 1", "call ChapterUI.OnTapClose", "wait 0.5", "press campaignRect", "wait 1");
        Assert.Contains("chap2CountObj/text: \"1\"", run.Screen("chapterUI"));
        // After visiting the second tab, the first tab's badge counts 3 unopened chapters.
        run.Do("press imageTab2", "call ChapterUI.OnTapClose", "wait 0.5", "press campaignRect", "wait 1");
        Assert.Contains("chap1CountObj/text: \"3\"", run.Screen("chapterUI"));
    }

    [Fact]
    public void LevelMapShowsNodesMarkerAndDrags()
    {
        GameRun run = OpenChapter1(2);
        string shown = run.Screen("levelUI");
        // Level 2 shows a star it earned, level 3 is the first one open, and level 4 is not yet a
        // button.
        Assert.Contains("node2/NORMAL(Clone)/imageStars2: [spriteStar]", shown);
        Assert.Contains("node3/NORMAL(Clone): (button)", shown);
        Assert.Contains("node3/NORMAL(Clone)/imageStars0: [spriteNoStar]", shown);
        Assert.DoesNotContain("node4/NORMAL(Clone): (button)", shown);
        Assert.Contains("node15/BOSS(Clone)", shown);
        LevelUI map = OutGameUIManager.Instance.levelUI;
        // The marker sits on the first open level, node3.
        Assert.Equal("node3", map.targetTrans.parent.name);

        run.Do("wait 3");
        // After 3 seconds the map has scrolled towards node3, but only as far as the map edge
        // allows, so x lands between 190 and 200.
        Assert.InRange(map.bgRect.anchoredPosition.x, 190f, 200f);   // node3, on the map's left, brought towards the centre as far as the map goes
        run.Do("drag " + map.bgRect.name + " -150 0", "wait 3");
        // A 150-pixel drag to the left moves the map by about that much, as the range 50 to 60
        // shows.
        Assert.InRange(map.bgRect.anchoredPosition.x, 50f, 60f);
    }

    [Fact]
    public void LevelDetailStartsOnlyUnlockedLevels()
    {
        GameRun run = OpenChapter1(0);
        run.Do("press node2/NORMAL(Clone)", "wait 1");
        // A locked level does not open the detail popup.
        Assert.DoesNotContain("levelPopup", run.Screen());

        run.Do("press node1/NORMAL(Clone)", "wait 1");
        string shown = run.Screen("levelPopup");
        Assert.Contains("textEnemy: \"Captain Gray\"", shown);
        Assert.Contains("textWin: \"Destroy 5 enemy units\"", shown);
        // The detail shows the enemy, the win objective and the time objective of level 1.
        Assert.Contains("textTime: \"Win within 182 seconds\"", shown);

        run.Do("press startRect", "wait 1");
        Assert.Equal("Game", Engine.ActiveScene.name);
        Assert.Equal("CHAPTER1", GameController.Game.chapterSelected);
        Assert.Equal(1, GameController.Game.levelSelected);
        // Starting loads the Game scene with the chapter, level and mode chosen.
        Assert.Equal(GameManager.DIRECTION.LEVEL, GameController.Game.levelDirection);
    }

    [Fact]
    public void StarBoxesAreClaimedInOrderAndStayClaimed()
    {
        GameRun run = OpenChapter1(15);
        // With 15 levels won all 45 stars are there, yet box3 and box2 say "Not ready": boxes are
        // claimed only in order.
        run.Do("press box3", "wait 1");
        Assert.Contains("getButton/Text: \"Not ready\"", run.Screen("RewardPopup"));
        run.Do("press box2", "wait 1");
        Assert.Contains("getButton/Text: \"Not ready\"", run.Screen("RewardPopup"));
        int gold = PlayData.Gold;
        run.Do("press box1", "wait 1", "press getButton", "wait 1");
        // The first box gives 500 gold.
        Assert.Equal(gold + 500, PlayData.Gold);
        run.Do("press box2", "wait 1", "press getButton", "wait 1", "press box3", "wait 1", "press getButton", "wait 1");
        // GetChapterReward counts the boxes claimed.
        Assert.Equal(3, GameController.Data.GetChapterReward("CHAPTER1"));

        run.Do("quit");
        // After a quit and a fresh start the claim is read from the save, so box1 shows "Claimed".
        run.StartAtBase().Do("press campaignRect", "wait 1", "press CHAPTER1", "wait 1", "press box1", "wait 1");
        Assert.Contains("getButton/Text: \"Claimed\"", run.Screen("RewardPopup"));
    }

    [Fact]
    public void LevelLocksAndStarsFollowTheSavedResults()
    {
        new GameRun().StartAtBase();
        DataManager data = GameController.Data;
        Assert.True(data.IsLevelLocked("CHAPTER1", 1));
        data.UnlockNextLevel("CHAPTER1", 1);
        Assert.False(data.IsLevelLocked("CHAPTER1", 2));
        Assert.Equal(0, data.GetLevelStarCount("CHAPTER1", 2));
        // Level 16 is past the 15 levels of a chapter, and CHAPTER9 is not a chapter here; both
        // read as locked.
        Assert.True(data.IsLevelLocked("CHAPTER1", 16));
        Assert.True(data.IsLevelLocked("CHAPTER9", 1));

        // A lost level stays as it was; objectives once met are never taken back.
        data.UpdateLevelSaveData("CHAPTER1", 2, false, true, true);
        // A lost level stores nothing, even for objectives met, and stays unlocked.
        Assert.Equal(0, data.GetLevelStarCount("CHAPTER1", 2));
        Assert.False(data.IsLevelLocked("CHAPTER1", 2));
        data.UpdateLevelSaveData("CHAPTER1", 2, true, false, true);
        // Each result is merged into the saved one, so false never clears a true: after (true,
        // false, true) then (true, true, false) all three are met.
        Assert.Equal(new[] { true, false, true }, data.GetLevelSaveDataArr("CHAPTER1", 2));
        data.UpdateLevelSaveData("CHAPTER1", 2, true, true, false);
        Assert.Equal(3, data.GetLevelStarCount("CHAPTER1", 2));
    }

    [Fact]
    public void EachStarBoxNeedsFifteenMoreStars()
    {
        GameRun run = OpenChapter1(4);
        // Four won levels give 12 stars; level 5 with two objectives makes 14, one short of the 15
        // box1 needs.
        GameController.Data.UpdateLevelSaveData("CHAPTER1", 5, true, true, false);
        run.Do("press box1", "wait 1");
        Assert.Contains("getButton/Text: \"Not ready\"", run.Screen("RewardPopup"));
        // The third objective of level 5 makes 15, so box1 can be claimed.
        GameController.Data.UpdateLevelSaveData("CHAPTER1", 5, true, true, true);
        run.Do("press box1", "wait 1");
        Assert.Contains("getButton/Text: \"Claim\"", run.Screen("RewardPopup"));
        run.Do("press getButton", "wait 1");
        // Ten won levels give 30 stars: enough for box2 but not the 45 box3 needs.
        Win("CHAPTER1", 10);
        run.Do("press box2", "wait 1");
        Assert.Contains("getButton/Text: \"Claim\"", run.Screen("RewardPopup"));
        run.Do("press box3", "wait 1");
        Assert.Contains("getButton/Text: \"Not ready\"", run.Screen("RewardPopup"));
    }
}
