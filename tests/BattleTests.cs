/*
 * Plays campaign level 1 of CHAPTER1 through scripted input and checks deployment, movement,
 * combat, camps, the opponent's waves and air strikes, the super weapon, camera and minimap
 * control, and the win and loss results. Each test enters the "Game" scene through StartLevel,
 * then looks up live units by side and army code with Troops. Enemies are placed with DropEnemy,
 * and scripted damage is applied with Hit or the bodies' Simulate methods. Calls that touch game
 * objects are wrapped in Engine.Do. Engine.RunUntil advances time until a condition holds or its
 * time limit runs out.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The battle scene "Game" from deploy to win or loss, and the combat rules under it.</summary>
public class BattleTests
{
    /// <summary>A player at the base starts CHAPTER1 level 1 from the campaign map.</summary>
    static GameRun StartLevel()
    {
        GameRun run = new GameRun().StartAtBase();
        // Route from the base: campaign panel, chapter, first normal node, start. The waits let
        // each screen appear before the next press.
        run.Do("press campaignRect", "wait 1", "press CHAPTER1", "wait 1", "press node1/NORMAL(Clone)", "wait 1", "press startRect", "wait 2");
        Assert.Equal("Game", Engine.ActiveScene.name);
        return run;
    }

    static BaseBody[] Troops(bool ofA, string code = null)
    {
        // Side A is the player's side. FindObjectsOfType only returns active objects, so units
        // hidden inside a pillbox are not counted.
        return UnityEngine.Object.FindObjectsOfType<BaseBody>().Where(b => b.__ifA == ofA && (code == null || b.__armyCode == code)).ToArray();
    }

    static BaseD1 Base(bool ofA)
    {
        // Single throws unless exactly one D1 base exists on that side.
        return (BaseD1)Troops(ofA, "D1").Single();
    }

    static void Hit(BaseBody body, int power)
    {
        Engine.Do(() =>
        {
            // A fresh BeHitInfo is passed by ref for each hit, so no hit details carry over
            // between calls.
            BeHitInfo info = new BeHitInfo();
            body.BeHit(power, ref info);
        });
    }

    /// <summary>An enemy unit of the given code dropped onto the field at x.</summary>
    static BaseBody DropEnemy(string code, float x)
    {
        BaseBody body = null;
        Engine.Do(() =>
        {
            // AddMember returns the new child's name, which is used to find its body under TeamB.
            body = TeamB.Instance.transform.Find(TeamB.Instance.AddMember(code, null, 1)).GetComponent<BaseBody>();
            // The unit is placed at height 10, so it falls onto the field; the last test relies on
            // that fall.
            body.transform.position = new Vector3(x, 10, 0);
        });
        return body;
    }

    [Fact]
    public void StartingALevelLoadsTheMapCampsAndBases()
    {
        GameRun run = StartLevel();
        string shown = run.Screen();
        Assert.Contains("Main Camera/BG_Far: [GRASS]", shown);
        Assert.Contains("GRASS1(Clone)/BaseCampManager/1/Turret/C1(Clone): [C1]", shown);
        Assert.Contains("GRASS1(Clone)/BaseCampManager/3/Turret/C1(Clone): [C1]", shown);
        Assert.DoesNotContain("BaseCampManager/2/Turret/C1", shown);
        Assert.Contains("topBarUI/textGold: \"0\"", shown);
        Assert.Contains("topBarUI/textPopulation: \"0/12\"", shown);
        Assert.DoesNotContain("captured a camp", shown);   // camps owned from the start were not taken
        // The two bases stand 500 units either side of the centre.
        Assert.Equal(-500f, Base(true).transform.position.x);
        Assert.Equal(500f, Base(false).transform.position.x);
        Assert.True(Troops(true, "C1").Single().transform.position.x < 0 && Troops(false, "C1").Single().transform.position.x > 0);
        // campDir holds one owner per camp: 1 for side A, 0 for nobody and -1 for side B. Camp 1
        // is the player's, camp 2 is free and camp 3 is the enemy's.
        Assert.Equal(new[] { 1, 0, -1 }, BaseCampManager.Instance.campDir);
    }

    [Fact]
    public void DeployingSpendsATeamUnitAndAFullTeamIsRefused()
    {
        GameRun run = StartLevel();
        Assert.Contains("armyListTrans/E1/textCount: \"x20\"", run.Screen("armyListTrans"));
        Assert.Contains("armyListTrans/F1/textCount: \"x2\"", run.Screen("armyListTrans"));
        // The wait covers the start of the level. Of the two quick presses only one deploys, so E1
        // drops from 20 to 19 and exactly one body appears.
        run.Do("wait 1.2", "press armyListTrans/E1", "press armyListTrans/E1");
        Assert.Contains("armyListTrans/E1/textCount: \"x19\"", run.Screen("armyListTrans"));
        Assert.Equal(19, GameController.Data.GetTeamData("E1").teamCount);
        Assert.Single(TeamA.Instance.GetBodys());
        run.Do("wait 2");
        Assert.Contains("topBarUI/textPopulation: \"1/12\"", run.Screen());
        Assert.Equal(BaseData.LAYER_VALUE_A, TeamA.Instance.GetBodys()[0].gameObject.layer);

        // Adding 11 more units brings the team to the 12 cap shown as "0/12"; the 13th AddMember
        // returns null.
        for (int i = 1; i < 12; i++)
        {
            Engine.Do(() => TeamA.Instance.AddMember("E2", "E2", 1));
        }
        Engine.Do(() => Assert.Null(TeamA.Instance.AddMember("E2", "E2", 1)));
        // A press from the UI at full strength shows a message and spends nothing, so E1 stays at
        // 19.
        run.Do("wait 3", "press armyListTrans/E1");
        Assert.Contains("textMessage: \"Your army is at full strength!\"", run.Screen());
        Assert.Equal(12, TeamA.Instance.currentTeamSize);
        Assert.Equal(19, GameController.Data.GetTeamData("E1").teamCount);
        Assert.Equal(5, GameController.Data.GetTeamData("E2").teamCount);
    }

    [Fact]
    public void UnitsLandWalkFireAndKillForTheirSide()
    {
        GameRun run = StartLevel();
        run.Do("wait 3.2", "press armyListTrans/E1", "press armyListTrans/E2", "wait 2");
        BaseBody soldier = Troops(true, "E1").Single();
        Assert.Equal(BaseData.LAYER_VALUE_A, soldier.gameObject.layer);
        float x = soldier.transform.position.x;
        run.Do("wait 1");
        // Over one second the soldier must walk more than 10 units toward the enemy.
        Assert.True(soldier.transform.position.x > x + 10);

        // The enemy is dropped near the player's base, inside the range of the deployed units.
        DropEnemy("E1", -400);
        bool bullets = false, missiles = false;
        // The flags are updated each step because bullets and missiles only exist briefly. The
        // wait ends at the first kill or after 20 seconds.
        Assert.True(Engine.RunUntil(() =>
        {
            bullets |= UnityEngine.Object.FindObjectsOfType<Bullet>().Length > 0;
            missiles |= UnityEngine.Object.FindObjectsOfType<E3Missle>().Length > 0;
            return GameController.Game.unitsKilled > 0;
        }, 20));
        Assert.True(bullets && missiles);
        Assert.Equal(0, GameController.Game.unitsLost);
        // One kill is expected to give 7 experience, and 2 gold shown in the bar.
        Assert.Equal(7, GameController.Game.exp);
        run.Do("wait 1");
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<Explosion>());
        Assert.Contains("topBarUI/textGold: \"2\"", run.Screen());
    }

    [Fact]
    public void CampsAreTakenTurretsRebuiltAndPillboxesEnteredAndLeft()
    {
        GameRun run = StartLevel();
        // The enemy turret is destroyed at once. Its time of death is kept to check the rebuild
        // delay at the end.
        Hit(Troops(false, "C1").Single(), 100000);
        float killed = Time.time;
        run.Do("wait 1.2", "press armyListTrans/E1", "wait 3", "press armyListTrans/T1", "wait 17");
        // About 21.2 seconds have passed since the turret fell. With a rebuild after roughly 45
        // seconds, as checked at the end, the camp's countdown text reads 24.
        Assert.Contains("BaseCampManager/3/Turret/CampText(Clone): \"24\"", run.Screen());
        string shown = run.Screen("BaseCampManager/1");
        // The soldier has entered camp 1's pillbox: the camp offers a stay button, shows a full
        // sprite, and the soldier is no longer an active unit.
        Assert.Contains("1/stayButton: (button)", shown);
        Assert.Contains("1/Turret/C1(Clone)/sprites0: [spriteCampFull]", shown);
        Assert.Empty(Troops(true, "E1"));

        // Choosing to move out sends the garrison walking again. It captures free camp 2, and
        // campDir[1] becomes 1.
        run.Do("press stayButton", "press goButton", "wait 0.5");
        Assert.Contains("textMessage: \"Troops move out of the camp\"", run.Screen());
        Assert.True(Troops(true, "E1").Single().__ifWalking);
        Assert.True(Engine.RunUntil(() => BaseCampManager.Instance.campDir[1] == 1, 20));
        run.Do("wait 0.1");
        Assert.Contains("BaseCampManager/2/Turret/C1(Clone): [C1]", run.Screen());
        Assert.Contains("textMessage: \"We captured a camp!\"", run.Screen());
        Assert.True(Engine.RunUntil(() => Troops(false, "C1").Length == 1, 15));
        Assert.Contains("BaseCampManager/3/Turret/C1(Clone): [C1]", run.Screen());
        // The enemy turret must not have been rebuilt earlier than about 45 seconds after it fell.
        Assert.True(Time.time - killed > 44.9f);
    }

    [Fact]
    public void TheOpponentSendsWavesAndAirStrikes()
    {
        GameRun run = StartLevel();
        int strike = 0;
        // The handler records the strike direction. It is removed in finally because the event is
        // static and would otherwise stay attached into later tests.
        Action<int, string> onStrike = (direction, weapon) => strike = direction;
        SuperSpawner.OnSuperSpawn += onStrike;
        try
        {
            run.Do("wait 45");
            BaseBody[] wave = TeamB.Instance.GetComponentsInChildren<BaseBody>();
            Assert.NotEmpty(wave);
            // The opponent's waves are expected to hold only E1 and E2 units.
            Assert.All(wave, b => Assert.Contains(b.__armyCode, new[] { "E1", "E2" }));
            for (int i = 0; i < 10; i++)
            {
                Engine.Do(() => TeamA.Instance.AddMember("E2", "E2", 1));
            }
            Assert.True(Engine.RunUntil(() => strike != 0, 60));
            // A direction of -1 matches the enemy side's sign in campDir.
            Assert.Equal(-1, strike);
            Assert.Contains("textMessage: \"Enemy air strike incoming!\"", run.Screen());
            run.Do("wait 5");
            Assert.True(GameController.Game.unitsLost > 0);
        }
        finally
        {
            SuperSpawner.OnSuperSpawn -= onStrike;
        }
    }

    [Fact]
    public void TheSuperWeaponCoolsDownThenBombsWhereTapped()
    {
        GameRun run = StartLevel();
        // Pressing M1 before it is ready does not open the targeting mask. After 58.5 seconds it
        // reports Ready.
        run.Do("press GameUI/M1", "wait 58.5");
        Assert.False(InGameUIManager.Instance.spawnMaskUI.gameObject.activeSelf);
        Assert.Contains("M1/countDownText: \"Ready\"", run.Screen());
        BaseBody[] targets = { DropEnemy("E1", 100), DropEnemy("E2", 104) };
        // The targets are frozen so they are still at the tapped spot when the bomb lands.
        Engine.Do(() => Array.ForEach(targets, t => t.ForceStop(true)));
        run.Do("wait 2", "press GameUI/M1");
        Assert.True(InGameUIManager.Instance.spawnMaskUI.gameObject.activeSelf);
        run.Do("tap 100 4", "wait 0.1");
        // Tapping a spot closes the mask and restarts the 60-second cooldown.
        Assert.False(InGameUIManager.Instance.spawnMaskUI.gameObject.activeSelf);
        Assert.Contains("M1/countDownText: \"60\"", run.Screen());
        run.Do("wait 6");
        // Unity's == treats destroyed objects as null, so this checks that both targets were
        // destroyed.
        Assert.All(targets, t => Assert.True(t == null));
        Assert.Equal(2, GameController.Game.unitsKilled);
        Assert.True(GameController.Game.gold > 0);
    }

    [Fact]
    public void TheCameraPansSelectsAndOrdersAndTheMinimapAndBarsFollow()
    {
        GameRun run = StartLevel();
        run.Do("wait 1.2", "press armyListTrans/E1", "wait 3", "press armyListTrans/T1", "wait 2");
        BaseBody soldier = Troops(true, "E1").Single(), tank = Troops(true, "T1").Single();
        Color[] points = MeshTest._instance.GetComponent<MeshFilter>().mesh.colors;
        // The minimap mesh marks the player's side in green and the enemy in red.
        Assert.Equal(4 * 2 + 3, points.Count(c => c == Color.green));
        Assert.Contains(Color.red, points);

        // Tapping E1 selects only the soldier, not the tank.
        run.Do("tap E1", "wait 0.2");
        Assert.True(soldier.isInControl);
        Assert.False(tank.isInControl);
        run.Do("swipe -100 0 2", "wait 0.2");
        Assert.Contains("textMessage: \"Retreat!\"", run.Screen());
        // The retreat order turns both units back, including the unselected tank.
        Assert.Equal(new[] { -1, -1 }, new[] { soldier.__direction, tank.__direction });
        // Dragging the tank itself forward orders it to attack on its own.
        run.Do("drag T1 100 0", "wait 0.5");
        Assert.Equal(1, tank.__direction);
        Assert.Contains("textMessage: \"Attack!\"", run.Screen());

        float x = Camera.main.transform.position.x;
        run.Do("swipe -400 0", "wait 1");
        // A 400-unit swipe to the left is expected to move the camera right by 150 to 201 units.
        Assert.InRange(Camera.main.transform.position.x, x + 150, x + 201);
        x = Camera.main.transform.position.x;
        run.Do("tap MiniMap", "wait 1");
        Assert.NotEqual(x, Camera.main.transform.position.x);

        // 225 damage leaves the tank's bar at 0.50, so the tank starts with 450 health.
        Hit(tank, 225);
        run.Do("wait 0.1");
        Assert.Contains("Bars/HealthBar(Clone): bar 0.50", run.Screen());
        HealthBarUI bar = UnityEngine.Object.FindObjectsOfType<HealthBarUI>().Single(b => b.target == tank.transform);
        Vector3 expected = HealthBarUI.WorldToCanvasPosition(InGameUIManager.Instance.CanvasRect, Camera.main, tank.transform.position) + tank.__healthOffset;
        // The bar must sit over the tank, at the canvas point of its world position plus its
        // health offset, compared to one decimal place.
        Assert.Equal(expected.x, bar.GetComponent<RectTransform>().anchoredPosition.x, 1);
    }

    [Fact]
    public void DestroyingTheEnemyBaseWinsSavesTheLevelAndReturnsToTheBase()
    {
        GameRun run = StartLevel();
        int wins = PlayData.CampaignWinTimes, gold = PlayData.Gold, teamExp = GameController.Data.GetTeamData("E1").exp;
        run.Do("wait 1.2", "press armyListTrans/E1");
        BaseBody enemy = DropEnemy("E1", -300);
        run.Do("wait 2");
        BaseBody soldier = Troops(true, "E1").Single();
        // The soldier's kill gives it experience before the base falls, so the result can report
        // +7 XP and the E1 team's experience rises by 7.
        Engine.Do(() => soldier.SimulateBulletHit(enemy, 1, 1000));
        Hit(Base(false), 100000);
        run.Do("wait 1");
        string shown = run.Screen("ResultUI");
        Assert.Contains("textTitle: \"Victory!\"", shown);
        // A three-star win unlocks level 2 and adds goldGet to the player's gold.
        Assert.Contains("imageStars2: [spriteStar]", shown);
        Assert.Contains("textExpAdd: \"+7 XP\"", shown);
        Assert.Contains("textLevel: \"Lv.1\"", shown);
        Assert.Contains("textGold: \"+" + GameController.Game.goldGet + "\"", shown);
        Assert.Equal(3, GameController.Data.GetLevelStarCount("CHAPTER1", 1));
        Assert.False(GameController.Data.IsLevelLocked("CHAPTER1", 2));
        Assert.Equal(wins + 1, PlayData.CampaignWinTimes);
        Assert.Equal(gold + GameController.Game.goldGet, PlayData.Gold);
        Assert.Equal(teamExp + 7, GameController.Data.GetTeamData("E1").exp);
        // Touch input on the battlefield is turned off once the result shows.
        Assert.False(ModelCamera.Instance.detectTouch);

        run.Do("press ResultUI/Back", "wait 1");
        Assert.Equal("Base", Engine.ActiveScene.name);
    }

    [Fact]
    public void KillsWinTheLevelObjectivesGiveTheStarsAndALostBaseLoses()
    {
        GameRun run = StartLevel();
        BaseBody[] enemies = Enumerable.Range(0, 5).Select(i => DropEnemy("E1", 300 + i * 10)).ToArray();
        run.Do("wait 2");
        // Six units lost is expected to fail the third objective.
        GameController.Game.unitsLost = 6;
        foreach (BaseBody enemy in enemies.Take(4))
        {
            Hit(enemy, 1000);
        }
        // Four kills do not win; the fifth does. Two of three objectives done gives 2 stars.
        Assert.False(InGameUIManager.Instance.resultUI.gameObject.activeSelf);
        Hit(enemies[4], 1000);
        run.Do("wait 0.5");
        Assert.Contains("textTitle: \"Victory!\"", run.Screen("ResultUI"));
        Assert.Equal(new[] { true, true, false }, GameController.Game.missionsComplete);
        Assert.Equal(2, GameController.Data.GetLevelStarCount("CHAPTER1", 1));
        Assert.Equal(1, GameController.Task.NowMissionTimes);

        int losses = PlayData.TotalCampaignTimes - PlayData.CampaignWinTimes;
        // The level is started again from the base to test a loss.
        run.Do("press ResultUI/Back", "wait 1", "press campaignRect", "wait 1", "press CHAPTER1", "wait 1", "press node1/NORMAL(Clone)", "wait 1", "press startRect", "wait 2");
        Hit(Base(true), 100000);
        run.Do("wait 0.5");
        Assert.Contains("textTitle: \"Defeat\"", run.Screen("ResultUI"));
        Assert.Contains("textGold: \"+0\"", run.Screen("ResultUI"));
        Assert.Equal(losses + 1, PlayData.TotalCampaignTimes - PlayData.CampaignWinTimes);
        Assert.Equal(1, GameController.Task.NowMissionTimes);   // the daily task counts wins
        // A loss keeps the 2 stars earned before and adds no gold.
        Assert.Equal(2, GameController.Data.GetLevelStarCount("CHAPTER1", 1));
    }

    [Fact]
    public void DamageFollowsTheAttackAndArmourRatio()
    {
        GameRun run = StartLevel();
        BaseBody enemy = DropEnemy("E1", -300);
        Engine.Do(() => TeamA.Instance.AddMember("E2", "E2", 1));
        run.Do("wait 2");
        BaseBody turret = Troops(true, "C1").Single(), missiles = Troops(true, "E2").Single(), enemyTurret = Troops(false, "C1").Single();
        Engine.Do(() => turret.SimulateBulletHit(enemy, 1, 40));
        // The turret's 40 power takes the enemy from 100 to 50 health.
        Assert.Equal(100 - 50, enemy.__health);
        Engine.Do(() => missiles.SimulateBulletHit(enemy, 2, 10));
        // The missile soldier's call takes it from 50 to 30.
        Assert.Equal(50 - 20, enemy.__health);
        Engine.Do(() => missiles.SimulateBulletHit(enemyTurret, 1, 100));
        // Against the enemy turret the call with power 100 takes it from 1500 to 1420.
        Assert.Equal(1500 - 80, enemyTurret.__health);
    }

    [Fact]
    public void KillsPayTheKillersSideAndRaiseItsLevel()
    {
        GameRun run = StartLevel();
        BaseBody first = DropEnemy("E1", -300), second = DropEnemy("E1", -290);
        Engine.Do(() => TeamA.Instance.AddMember("E1", "E1", 1));
        Engine.Do(() => TeamA.Instance.AddMember("E1", "E1", 1));
        run.Do("wait 2");
        BaseBody soldier = Troops(true, "E1")[0], other = Troops(true, "E1")[1];
        Engine.Do(() => soldier.SimulateBulletHit(first, 1, 1000));
        // The kill gives the soldier 7 experience, the side 7 experience and 2 gold, and adds 7 to
        // the E1 entry.
        Assert.Equal(new[] { 7, 7, 2, 7 }, new[] { soldier.__exp, GameController.Game.exp, (int)GameController.Game.gold, GameController.Game.armyExpAdd["E1"] });

        Engine.Do(() => second.SimulateBulletHit(other, 1, 1000));
        // An enemy kill of a player unit gives the enemy 7 experience, leaves the side's
        // experience at 7 and counts one unit lost.
        Assert.Equal(new[] { 7, 7, 1 }, new[] { second.__exp, GameController.Game.exp, GameController.Game.unitsLost });

        // 7 + 22 = 29 experience still leaves level 1. One more point, 30, gives level 2, with the
        // level-2 attack and the level2 badge.
        Engine.Do(() => soldier.AddArmyExp(22));
        Assert.Equal(1, soldier.__level);
        Engine.Do(() => soldier.AddArmyExp(1));
        Assert.Equal(2, soldier.__level);
        Assert.Equal(GameController.Army.GetATKFromLevel("E1", 2), soldier.__attack);
        Assert.Contains("TeamA/E1/Level: [level2]", run.Screen());
    }

    [Fact]
    public void AMissileBlastAfterABulletKillPaysOnlyForItsOwnKills()
    {
        GameRun run = StartLevel();
        BaseBody first = DropEnemy("E1", -300), second = DropEnemy("E1", -280);
        Engine.Do(() => TeamA.Instance.AddMember("E2", "E2", 1));
        run.Do("wait 2");
        BaseBody missiles = Troops(true, "E2").Single();
        Engine.Do(() => missiles.SimulateBulletHit(first, 1, 1000));
        Engine.Do(() => missiles.SimulateMissileHit(second.transform.position, 1, 1, missiles.__attack));
        // The blast leaves the second enemy alive, so experience and gold stay at the first kill's
        // 7 and 2.
        Assert.True(second.__health > 0);
        Assert.Equal(new[] { 7, 7, 2 }, new[] { missiles.__exp, GameController.Game.exp, (int)GameController.Game.gold });
    }

    [Fact]
    public void ATurretTurningLongerThanItsIntervalFiresOneVolley()
    {
        GameRun run = StartLevel();
        BaseBody turret = Troops(true, "C1").Single();
        // A flyer 45 degrees above: the gun turns at 15 degrees a second, longer than the 1.2 s interval.
        BaseBody flyer = DropEnemy("F1", turret.transform.position.x + 10);
        Engine.Do(() => flyer.ForceStop(true));
        int hits = 0;
        // Each hit on the flyer is counted. Two hits by 0.4 seconds after the first mean one
        // volley reached it.
        flyer.OnBodyHit += b => hits++;
        Assert.True(Engine.RunUntil(() => hits > 0, 10));
        run.Do("wait 0.4");
        Assert.Equal(2, hits);
    }

    [Fact]
    public void AMissileSoldierDropsATargetThatEntersAPillbox()
    {
        GameRun run = StartLevel();
        BaseBody enemy = DropEnemy("E1", -400);
        Engine.Do(() => enemy.ForceStop(true));
        Engine.Do(() => TeamA.Instance.AddMember("E2", "E2", 1));
        BaseBody missiles = null;
        // The assignment inside the condition picks up the E2 unit once it exists. The wait holds
        // until that unit has chosen a target.
        Assert.True(Engine.RunUntil(() => (missiles = Troops(true, "E2").SingleOrDefault()) != null && missiles.__attackTarget != null, 5));
        // Garrisoned in its side's pillbox, the target is hidden.
        Engine.Do(() => BaseCampManager.Instance.transform.Find("3").GetComponent<BaseCamp>().SoldierColliderPillBox(enemy));
        Assert.False(enemy.gameObject.activeSelf);
        float x = missiles.transform.position.x;
        run.Do("wait 3");
        // With its target hidden, the missile soldier must walk on more than 10 units instead of
        // standing still.
        Assert.True(missiles.transform.position.x > x + 10);
    }

    [Fact]
    public void ASuicideCarLeavesEnemiesBehindItAndBlowsUpAtTheOneAhead()
    {
        GameRun run = StartLevel();
        Engine.Do(() => TeamA.Instance.AddMember("E4", "E4", 1));
        run.Do("wait 2");
        BaseBody car = Troops(true, "E4").Single();
        // Both enemies are frozen: one 20 units behind the car and one 100 units ahead.
        BaseBody behind = DropEnemy("E1", car.transform.position.x - 20), ahead = DropEnemy("E1", car.transform.position.x + 100);
        Engine.Do(() => { behind.ForceStop(true); ahead.ForceStop(true); });
        float x = 0;
        // The car's position is kept while it still exists, so x is where it was last seen before
        // it blew up.
        Assert.True(Engine.RunUntil(() => { if (car != null) x = car.transform.position.x; return car == null; }, 15));
        // The car must blow up within 6 units short of the enemy ahead, passing by the one behind.
        Assert.InRange(x, ahead.transform.position.x - 6, ahead.transform.position.x);
    }

    [Fact]
    public void StoppingAFallingUnitClearsItsMomentum()
    {
        GameRun run = StartLevel();
        BaseBody enemy = DropEnemy("E1", -300);
        run.Do("wait 0.5");
        Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
        // The dropped enemy is still falling after half a second.
        Assert.True(body.velocity.y < 0);
        Engine.Do(() => enemy.ForceStop(true));
        Assert.Equal(Vector2.zero, body.velocity);
    }
}
