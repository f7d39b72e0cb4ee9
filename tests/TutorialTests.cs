/*
 * Walks the two first-run tutorials through the same commands a player's taps would send, checking
 * after each group that the tutorial message has moved on. Step pairs a list of commands with the
 * expected start of the resulting message. StartAt sets TutorialIndex before the base loads, so a
 * test can begin past the tutorials already played. The tests rely on these index values: 0 during
 * the battle tutorial, 40 once it is done, and 70 once the base tutorial has started the first
 * level.
 */
using LeanCloud;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The first-run tutorials, walked by a player's taps from their first step to their last.</summary>
public class TutorialTests
{
    /// <summary>Runs the commands, after which the tutorial's message must begin with says.</summary>
    static void Step(GameRun run, string says, params string[] commands)
    {
        run.Do(commands);
        string screen = run.Screen();
        // The opening quote is included but not a closing one, so only the start of the message
        // must match; the whole screen dump is the failure message, so a wrong step shows what the
        // tutorial said instead.
        Assert.True(screen.Contains("textContent: \"" + says), screen);
    }

    /// <summary>A player starts with the given TutorialIndex (40: the battle tutorial played) and comes to the base.</summary>
    static GameRun StartAt(int tutorialIndex, GameRun run = null)
    {
        // A given run is started again, so a test can restart the same player and see what it
        // saved; one frame runs before the index is overwritten, and the wait for the base scene
        // comes only afterwards, so the index is set before the base appears.
        run = (run ?? new GameRun()).Start();
        Engine.Frame();
        GameController.Data.TutorialIndex = tutorialIndex;
        // If the base scene has not appeared within the limit of 30 passed to RunUntil, the
        // assertion fails.
        Assert.True(Engine.RunUntil(() => Engine.ActiveScene.name == "Base", 30));
        return run;
    }

    [Fact]
    public void TheBattleTutorialWalksToTheFightWhichEndsAtTheBase()
    {
        // A fresh player starts in the tutorial direction at chapter 1, level 0.
        GameRun run = new GameRun().StartUntil("Game");
        Assert.Equal(GameManager.DIRECTION.TUTORIAL, GameController.Game.levelDirection);
        Assert.Equal("CHAPTER1", GameController.Game.chapterSelected);
        Assert.Equal(0, GameController.Game.levelSelected);
        // Each Step sends its taps and then expects the next message, so a step's commands answer
        // the message that the previous step checked.
        Step(run, "Welcome to the front", "wait 2", "swipe -300 0");
        Step(run, "Swipe left to look ahead", "press arrowMask");
        // A rightward swipe (positive x) while the prompt asks for a leftward one leaves the
        // message unchanged; the negative-x swipe in the next step is what advances it.
        Step(run, "Swipe left to look ahead", "press arrowMask", "swipe 300 0");
        Step(run, "Swipe right to scroll back", "swipe -300 0");
        Step(run, "Gold earned in battle", "swipe 300 0", "wait 1.5");
        Step(run, "This is how many troops", "press arrowMask");
        Step(run, "The radar shows", "press arrowMask");
        Step(run, "Tap this button to send", "press arrowMask", "wait 1.5", "press armyListTrans/E2");
        Step(run, "Now send in this unit", "press armyListTrans/E1", "wait 1", "press armyListTrans/E1", "press arrowMask");
        Step(run, "And one more!", "press armyListTrans/E2", "wait 1");
        Step(run, "Destroy the enemy headquarters", "press armyListTrans/T1", "wait 1");
        // The index stays 0 until the last battle message is dismissed, then becomes 40, the value
        // StartAt uses for a played battle tutorial.
        Assert.Equal(0, GameController.Data.TutorialIndex);
        run.Do("press arrowMask", "wait 1");
        Assert.Equal(40, GameController.Data.TutorialIndex);
        Assert.DoesNotContain("InGameTutorialUI", run.Screen());

        // The fight is driven only by waits, a unit press and a tap; the tutorial win must record
        // no stars for level 1 of chapter 1.
        run.Do("press MissionUI/Close", "wait 55", "press GameUI/M1", "tap 250 4", "wait 8");
        Assert.Contains("textTitle: \"Victory!\"", run.Screen("ResultUI"));
        Assert.Equal(0, GameController.Data.GetLevelStarCount("CHAPTER1", 1));
        run.Do("press ResultUI/Back", "wait 1");
        Assert.Equal("Base", Engine.ActiveScene.name);
        Assert.Contains("Welcome to your base.", run.Screen("OutGameTutorialUI"));
    }

    [Fact]
    public void TheBaseTutorialWalksFromTheNameToTheFirstLevelAndSaves()
    {
        GameRun run = StartAt(40);
        Step(run, "Well fought, Commander!", "wait 0.5", "press campaignRect", "press B2");
        Step(run, "First, tell us who you are.", "press ArrowMask2");
        // A one-letter name is refused, which leaves the name window on screen; the three-letter
        // name with avatar4 is then accepted.
        run.Do("press ArrowMask2", "type inputObj X", "press OK", "wait 0.5");
        Assert.Contains("NameUI/inputObj", run.Screen());   // a one-letter name is refused
        run.Do("type inputObj Rex", "press NameUI/avatar4", "press OK", "wait 0.5");
        Step(run, "Nice to meet you, Rex!");
        string top = run.Screen("topUI");
        // The top bar must show the new name, and the avatar4 choice must appear as the icon
        // avatarSmall3.
        Assert.True(top.Contains("textUserName: \"Rex\"") && top.Contains("imageUserIcon: [avatarSmall3]"), top);
        Step(run, "Your oil wells pump petrol.", "press ArrowMask2", "wait 1", "press B2", "press B3-1", "press ArrowMask2");
        Step(run, "Tap the oil well again", "press B3-2", "wait 2");
        Step(run, "Tap Fill", "press B3-2", "wait 1", "press upgradeButtonObj");
        Step(run, "Let's make the barracks stronger", "press speedCollectButtonObj", "wait 1.5");
        Step(run, "Tap Upgrade.", "press B2", "wait 1");
        Step(run, "Start the upgrade.", "press upgradeButtonObj", "wait 1", "press UpgradeUI/Close");
        Step(run, "Tap the barracks again.", "press buttonUpgradeTime", "wait 1");
        Step(run, "Use gems to finish the upgrade", "press B2", "wait 1");
        Step(run, "Now let's train troops", "press speedBuildButtonObj", "wait 1 real", "wait 1");
        // Gems finished the barracks upgrade, so B2 is at level 2 before training starts.
        Assert.Equal(2, GameController.Building.GetBuildingLevel("B2"));
        Step(run, "Tap Army.", "press B2", "wait 1.5");
        Step(run, "Choose a unit to train.", "press armyButtonObj", "wait 1.5", "press buildButtonObj", "press closeRect");
        Step(run, "Tap Build to start training.", "press ArmyItem(Clone)/buildObj/buildButtonObj#3", "wait 0.5");
        Step(run, "Use gems to finish training", "press buildButtonRect", "wait 1.5");
        Step(run, "Your troops are ready.", "press speedUpRect", "wait 1 real", "wait 2");
        Step(run, "Time for battle!", "press closeRect");
        Step(run, "Open the first chapter.", "press campaignRect", "wait 0.5");
        Step(run, "Choose the first level.", "press CHAPTER1", "wait 0.5");
        // Opening the level keeps the index at 40; only pressing start raises it to 70, both
        // locally and on the backend user, and that value is what lets a later start skip both
        // tutorials.
        run.Do("press node1/NORMAL(Clone)", "wait 1.5");
        Assert.Equal(40, GameController.Data.TutorialIndex);
        run.Do("press startRect", "wait 1");
        Assert.Equal(70, GameController.Data.TutorialIndex);
        Assert.Equal(70, AVUser.CurrentUser.Get<int>("tutorialindex"));
        Assert.Equal("Game", Engine.ActiveScene.name);
        Assert.Equal(GameManager.DIRECTION.LEVEL, GameController.Game.levelDirection);
    }

    [Fact]
    public void ASavedTutorialIndexSkipsThePlayedTutorials()
    {
        GameRun run = StartAt(40);
        run.Do("quit");
        // After a quit at index 40, the restart shows the base tutorial again from its opening
        // message.
        run.StartUntil("Base").Do("wait 0.5");
        Assert.Contains("Welcome to your base.", run.Screen("OutGameTutorialUI"));
        // Raising the index to 70 on the same run before quitting means the next start shows no
        // base tutorial at all.
        StartAt(70, run).Do("quit");
        run.StartUntil("Base");
        run.Do("wait 1");
        Assert.DoesNotContain("OutGameTutorialUI", run.Screen());
    }
}
