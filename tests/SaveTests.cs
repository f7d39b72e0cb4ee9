/*
 * Tests that progress survives a quit and restart through the local Data.dat, that it is uploaded
 * to the backend folder both at loading and on a timer, and that it comes back from the backend
 * when the local file is gone. Other tests check that an offline start sends nothing and that
 * reminders are scheduled on pause. Progress and State work as a pair: Progress changes a fixed
 * set of values, and State joins those same values into one comma-separated string, so two
 * snapshots compare equal only if every field came back.
 */
using System.IO;
using System.Linq;
using LeanCloud;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

/// <summary>The game boots, loads and saves (local save, cloud save and restore, reminders).</summary>
public class SaveTests
{
    /// <summary>
    /// The negative petrol step checks that a spend is kept as well as a gain; the net petrol
    /// change is 45 - 5 = 40.
    /// </summary>
    static void Progress()
    {
        PlayData.AddGold(123);
        PlayData.AddPetrol(45);
        PlayData.AddGems(6);
        PlayData.AddPetrol(-5);
        PlayData.AddExp(500);
        PlayData.NickName = "Saver";
        GameController.Data.buildingDataDict["B2"].buildingLevel = 3;
        GameController.Data.AddTeamData("T2", 4);
    }

    /// <summary>
    /// Besides the values Progress changes, level, tutorial index and petrol used are included, so
    /// a restore that loses any of them also fails the comparison.
    /// </summary>
    static string State()
    {
        return string.Join(",", PlayData.Gold, PlayData.Petrol, PlayData.Gems, PlayData.Exp, PlayData.Level, PlayData.NickName,
            GameController.Data.buildingDataDict["B2"].buildingLevel, GameController.Data.GetTeamData("T2").teamCount,
            GameController.Data.TutorialIndex, PlayData.PetrolUsed);
    }

    [Fact]
    public void QuitSavesDataDatAndTheNextStartReadsItBack()
    {
        GameRun run = new GameRun().StartAtBase(offline: true);
        Progress();
        // Leadership and the wheel refresh time are not part of State, so they are checked on
        // their own after the restart.
        PlayData.AddLeaderShip(3);
        // Today at midnight minus five hours is 19:00 the day before, a value no fresh start would
        // produce, so reading it back shows it was saved.
        System.DateTime wheel = System.DateTime.Today.AddHours(-5);
        GameController.Data.lastWheelRefreshTime = wheel;
        string saved = State();
        run.Do("quit");
        Assert.True(File.Exists(Path.Combine(run.Save, "Data.dat")));
        // The nickname must not appear as readable text in the saved file.
        Assert.DoesNotContain("Saver", File.ReadAllText(Path.Combine(run.Save, "Data.dat")));

        // Both starts are offline, so the restored values can only have come from Data.dat.
        run.StartUntil("Base", offline: true);
        Assert.Equal(saved, State());
        Assert.Equal(3, PlayData.Leadership);
        Assert.Equal(wheel, GameController.Data.lastWheelRefreshTime);
    }

    [Fact]
    public void ProgressUploadedAtLoadingIsRestoredWhenTheLocalSaveIsGone()
    {
        GameRun run = new GameRun().StartAtBase();
        Progress();
        // Finishing a task is part of the progress; the topUI check at the end expects the
        // following task to be shown after the restore.
        run.Do("press topUI/Task", "wait 1", "press finishButton", "wait 0.5", "press TaskUI/buttonClose", "wait 0.5");
        string saved = State();
        run.Do("quit");
        // Loading on the second start uploads the progress, so the backend user's exp must now
        // equal the local value.
        run.StartUntil("Base");
        Assert.Equal(PlayData.Exp, AVUser.CurrentUser.Get<int>("exp"));
        run.Do("quit");

        // With the local save deleted, the third start has only the backend copy to restore from.
        File.Delete(Path.Combine(run.Save, "Data.dat"));
        run.StartUntil("Base");
        run.Do("wait 0.5");
        Assert.Equal(saved, State());
        Assert.Contains("textTask: \"Upgrade Headquarters to level 2\"", run.Screen("topUI"));
    }

    [Fact]
    public void ProgressIsUploadedEveryFewMinutesOnceLoggedIn()
    {
        GameRun run = new GameRun().StartAtBase();
        run.Do("press AddGold", "wait 1");
        // The backend is a folder of JSON files, with one file per user under _User named by its
        // object id.
        string user = Path.Combine(run.Backend, "_User", AVUser.CurrentUser.ObjectId + ".json");
        Assert.DoesNotContain("\"gold\": " + PlayData.Gold + ",", File.ReadAllText(user));
        // Right after gold is added, the stored user does not yet hold the new total; only after
        // NET_SAVE_INTERVAL has passed must it appear.
        run.Do("wait " + Constant.NET_SAVE_INTERVAL);
        Assert.Contains("\"gold\": " + PlayData.Gold + ",", File.ReadAllText(user));
    }

    [Fact]
    public void AnOfflineDeviceReachesNoBackendAfterLoadingEither()
    {
        GameRun run = new GameRun().StartAtBase();
        // A news entry is placed on the backend while online; the later offline run must not fetch
        // and show it.
        Engine.Do(() => GameController.NetData.AddNewsToServer("x", "Ann", NewsType.SLOTS_GOLD, "1"));
        run.Do("quit");
        // The single user file is read after the quit, so any later change to it could only come
        // from the offline run.
        string user = Directory.GetFiles(Path.Combine(run.Backend, "_User")).Single(), uploaded = File.ReadAllText(user);
        run.StartAtBase(offline: true);
        Engine.Do(() => GameController.NetData.SaveData());   // as a battle's end does
        run.Do("wait 2");
        Assert.DoesNotContain("jackpot", run.Screen("NewsWidgetUI"));
        // The file must be unchanged, so neither loading nor the explicit save reached the
        // backend.
        Assert.Equal(uploaded, File.ReadAllText(user));
    }

    [Fact]
    public void RemindersAreSetInTheBackgroundAndCancelledOnReturn()
    {
        GameRun run = new GameRun().StartAtBase();
        // Loading registers the device under _Installation and links it to the signed-in user.
        string installation = File.ReadAllText(Directory.GetFiles(Path.Combine(run.Backend, "_Installation")).Single());
        Assert.Contains(AVUser.CurrentUser.ObjectId, installation);

        // Pausing must schedule six local notifications with badge number 1, and resuming must
        // clear all of them.
        run.Do("pause");
        Assert.Equal(6, NotificationServices.scheduledLocalNotifications.Count(n => n.applicationIconBadgeNumber == 1));
        run.Do("resume");
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
    }
}
