/*
 * Tests versus play with several players sharing one backend folder. Player creates each player,
 * who passes the tutorials, gets a name, level and past results, and uploads them; that player
 * then quits so the next one can start on the same folder. The tests cover a paid opponent search
 * and its failure cases, a won fight that robs the opponent and uses up the daily limit, the
 * attacked player's revenge from the message list, and the three ranking tabs. Broken JSON files
 * written into the user folder check that a failing backend read leaves the game running with no
 * exception in the log.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Versus search and fight, rankings, battle log and revenge; several players on one backend folder.</summary>
public class VersusTests
{
    /// <summary>A player who has passed the tutorials (named there), at a level, with past versus results, uploaded as the timed save does.</summary>
    static GameRun Player(string backend, string name, int level, int goldRobbed = 0, int wins = 0)
    {
        // Passing another run's Backend puts the new player in the same folder as that run's
        // players.
        GameRun run = new GameRun(backend).StartAtBase();
        Engine.Do(() =>
        {
            PlayData.NickName = name;
            // Adds just the experience needed to reach the given level: the target is the maximum
            // of the level below plus one. For level 3, Exp ends at GetMaxEXP(2) + 1 whatever it
            // was before.
            PlayData.AddExp(Utils.GetMaxEXP(level - 1) + 1 - PlayData.Exp);
            PlayData.AddRobGold(goldRobbed);
            PlayData.VSWinTimes = wins;
            // SaveData uploads at once instead of waiting for the timed save, and the half-second
            // wait gives the upload time to run.
            GameController.NetData.SaveData();
        });
        run.Do("wait 0.5");
        return run;
    }

    /// <summary>Alice waits in the backend; Bob, level 3, opens the versus tab.</summary>
    static GameRun BobAtVersus()
    {
        GameRun alice = Player(null, "Alice", 2);
        alice.Do("quit");
        // The first player quits so the second can start on the same folder; the second is one
        // level higher and opens the versus tab.
        GameRun bob = Player(alice.Backend, "Bob", 3);
        bob.Do("press campaignRect", "wait 1", "press imageTab3");
        return bob;
    }

    [Fact]
    public void SearchPaysAndShowsAnOpponentThenNone()
    {
        GameRun bob = BobAtVersus();
        int gold = PlayData.Gold;
        bob.Do("press searchObj", "wait 1");
        // While searching, the search view is shown; three seconds later the other player appears
        // with her level, medal and gold to gain, and the fee has been taken.
        Assert.Contains("searchTrans", bob.Screen("vsMode"));
        bob.Do("wait 3");
        string shown = bob.Screen("vsMode");
        Assert.Equal(gold - Constant.SEARCH_ENERMY_COST, PlayData.Gold);
        Assert.Contains("textEnermyName: \"Lv2 Alice\"", shown);
        Assert.Contains("imageEnermyMedal: [medal_PRIVATE]", shown);
        Assert.Contains("textEnermyGold: \"40+\"", shown);
        Assert.Contains("vsMode/startObj: (button)", shown);

        // A repeated search must find no opponent and remove the start button.
        bob.Do("press restartObj", "wait 4");
        Assert.Contains("\"No opponent found. Try again later.\"", bob.Screen());
        Assert.DoesNotContain("vsMode/startObj", bob.Screen("vsMode"));

        // With gold cut to 10, the search is refused, and the gold stays at 10.
        Engine.Do(() => PlayData.AddGold(-PlayData.Gold + 10));
        bob.Do("press restartObj", "wait 0.5");
        Assert.Equal(10, PlayData.Gold);
        Assert.Contains("\"Not enough gold!\"", bob.Screen());
    }

    [Fact]
    public void SearchKeepsTryingWhileTheBackendFails()
    {
        GameRun bob = BobAtVersus();
        // A file that is not valid JSON in the user folder makes the opponent read fail, so the
        // search keeps trying: within 10 seconds the log holds two failed GetVSUser attempts, the
        // fee is taken only once, and no exception is logged.
        File.WriteAllText(Path.Combine(bob.Backend, "_User", "broken.json"), "{ not json");
        int gold = PlayData.Gold;
        bob.Do("press searchObj", "wait 10");
        Assert.Equal(gold - Constant.SEARCH_ENERMY_COST, PlayData.Gold);
        Assert.Contains("searchTrans", bob.Screen("vsMode"));
        Assert.DoesNotContain("vsMode/startObj", bob.Screen("vsMode"));
        Assert.Equal(2, Regex.Matches(bob.Log, "GetVSUser\\(\\) -----ERROR---").Count);
        Assert.DoesNotContain("Exception", bob.Log);
    }

    [Fact]
    public void WinningAFightRobsTheOpponentAndTheDailyLimitHolds()
    {
        GameRun bob = BobAtVersus();
        // A second day's start, so the first day's login reward (which resets the day's count) is past.
        bob.Do("quit");
        bob.StartAtBase().Do("press campaignRect", "wait 1", "press imageTab3");
        // One battle short of the daily cap, so this fight reaches MAX_VS_TODAY and the next
        // search must be refused without charge.
        PlayData.TodayVSTimes = Constant.MAX_VS_TODAY - 1;
        bob.Do("press searchObj", "wait 4", "press startObj", "wait 3");
        Assert.True(GameController.Game.isVS);
        // The robot opponent's cmdLevel is 2, the opponent player's level.
        Assert.Equal(2, TeamB.Instance.GetComponent<RobotAI>().cmdLevel);
        int gold = PlayData.Gold, petrol = PlayData.Petrol;
        // The troops' fire, condensed: the opponent's base takes a fatal hit.
        BaseBody enemyBase = Object.FindObjectsOfType<BaseBody>().Single(b => !b.__ifA && b.__armyCode == "D1");
        // A single hit of 1000000 on the opponent's D1 base ends the fight.
        Engine.Do(() => { BeHitInfo info = new BeHitInfo(); enemyBase.BeHit(1000000, ref info); });
        bob.Do("wait 3");
        Assert.Contains("ResultUI/textGold: \"+40\"", bob.Screen());
        // The win pays 40 gold and 200 petrol, matching the 40+ shown when searching, and adds
        // both to the robbed totals; the news entry stores them as petrol,gold, giving 200,40.
        Assert.Equal(new[] { gold + 40, petrol + 200, 40, 200 }, new[] { PlayData.Gold, PlayData.Petrol, PlayData.GoldRobed, PlayData.PetrolRobed });
        Assert.Equal(new[] { 1, 1, Constant.MAX_VS_TODAY, 1 }, new[] { PlayData.VSWinTimes, PlayData.TotalVSTimes, PlayData.TodayVSTimes, GameController.Task.NowVSTimes });
        Assert.Contains("\"content\": \"200,40\"", File.ReadAllText(Directory.GetFiles(Path.Combine(bob.Backend, "NewsFeed")).Single()));

        // Back at the versus tab, the count shows 0 battles left, and a further search leaves gold
        // unchanged and offers no start.
        bob.Do("press Back", "wait 2", "press campaignRect", "wait 1", "press imageTab3");
        Assert.Contains("textVSToday: \"Battles left today: <color=red>0</color>\"", bob.Screen("vsMode"));
        gold = PlayData.Gold;
        bob.Do("press searchObj", "wait 4");
        Assert.Equal(gold, PlayData.Gold);
        Assert.DoesNotContain("vsMode/startObj", bob.Screen("vsMode"));
    }

    [Fact]
    public void TheAttackedPlayerSeesTheFightAndTakesRevenge()
    {
        GameRun alice = Player(null, "Alice", 3);
        // The id is read while the first player is signed in; once the second player is created,
        // that player's session is current.
        string aliceId = LeanCloud.AVUser.CurrentUser.ObjectId;
        alice.Do("quit");
        Player(alice.Backend, "Bob", 4);
        // What Bob's won fight records (see the fight test).
        Engine.Do(() => GameController.NetData.AddNewsFeed(aliceId, "Alice", 0, NetdataManager.NewsFeedType.VS, "200,40"));
        alice.StartAtBase().Do("press Message", "wait 1");
        string shown = alice.Screen("MessageUI");
        Assert.Contains("PKItem(Clone)/textName: \"Bob\"", shown);
        Assert.Contains("PKItem(Clone)/textLevel: \"4\"", shown);

        // With a broken user file the revenge cannot load the opponent, so the scene stays at the
        // base and no exception is logged; once the file is deleted, the second try starts a
        // versus fight against the attacker and marks the news entry with turnback true.
        string broken = Path.Combine(alice.Backend, "_User", "broken.json");
        File.WriteAllText(broken, "{ not json");
        alice.Do("press vsObj", "wait 2");
        Assert.Equal("Base", Engine.ActiveScene.name);
        Assert.DoesNotContain("Exception", alice.Log);
        File.Delete(broken);
        alice.Do("press vsObj", "wait 2");
        Assert.Equal("Game", Engine.ActiveScene.name);
        Assert.True(GameController.Game.isVS);
        Assert.Equal("Bob", NetdataManager.VSUser.nickName);
        Assert.Contains("\"turnback\": true", File.ReadAllText(Directory.GetFiles(Path.Combine(alice.Backend, "NewsFeed")).Single()));
    }

    static List<string> RowNames(GameRun run)
    {
        // Takes the quoted text from each /textName: line of the list dump, in screen order.
        return run.Screen("vertLayout").Split('\n').Where(l => l.Contains("/textName:")).Select(l => l.Split('"')[1]).ToList();
    }

    [Fact]
    public void RankingsListPlayersInOrderWithOwnRow()
    {
        // Levels, robbed gold and wins are chosen so each tab orders the three players
        // differently: by level 5, 3, 1, by robbed gold 300, 100, 0, and by wins 2, 1, 0.
        GameRun alice = Player(null, "Alice", 1, 0, 2);
        alice.Do("quit");
        Player(alice.Backend, "Bob", 5, 300, 0).Do("quit");
        GameRun carol = Player(alice.Backend, "Carol", 3, 100, 1);
        carol.Do("press Rank", "wait 1", "press rankButtonObj", "wait 1");
        Assert.Equal(new[] { "Bob", "Carol", "Alice" }, RowNames(carol));
        Assert.Contains("rankUI/textName: \"Carol\"", carol.Screen("rankUI"));
        // The own row shows the player's own value for each tab rather than a place: level 3 here,
        // then 100 robbed and 1 win on the later tabs.
        Assert.Contains("rankUI/textRankVal: \"3\"", carol.Screen("rankUI"));

        carol.Do("press robTab", "wait 1");
        Assert.Equal(new[] { "Bob", "Carol", "Alice" }, RowNames(carol));
        Assert.Contains("rankUI/textRankVal: \"100\"", carol.Screen("rankUI"));
        carol.Do("press winTab", "wait 1");
        Assert.Equal(new[] { "Alice", "Carol", "Bob" }, RowNames(carol));
        Assert.Contains("rankUI/textRankVal: \"1\"", carol.Screen("rankUI"));
        Assert.Contains("textMedal: \"Private\"", carol.Screen("vertLayout"));
    }
}
