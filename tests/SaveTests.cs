using System.IO;
using System.Linq;
using LeanCloud;
using UnityEngine;
using UnityEngine.iOS;
using Xunit;

/// <summary>Issue: the game boots, loads and saves (local save, cloud save and restore, reminders).</summary>
public class SaveTests
{
    static void Progress()
    {
        PlayData.AddGold(123);
        PlayData.AddPetrol(45);
        PlayData.AddGems(6);
        PlayData.AddExp(500);
        PlayData.NickName = "Saver";
        GameController.Data.buildingDataDict["B2"].buildingLevel = 3;
        GameController.Data.AddTeamData("T2", 4);
    }

    static string State()
    {
        return string.Join(",", PlayData.Gold, PlayData.Petrol, PlayData.Gems, PlayData.Exp, PlayData.Level, PlayData.NickName,
            GameController.Data.buildingDataDict["B2"].buildingLevel, GameController.Data.GetTeamData("T2").teamCount,
            GameController.Data.TutorialIndex);
    }

    [Fact]
    public void QuitSavesDataDatAndTheNextStartReadsItBack()
    {
        GameRun run = new GameRun().StartAtBase(offline: true);
        Progress();
        string saved = State();
        run.Do("quit");
        Assert.True(File.Exists(Path.Combine(run.Save, "Data.dat")));
        Assert.DoesNotContain("Saver", File.ReadAllText(Path.Combine(run.Save, "Data.dat")));

        run.StartUntil("Base", offline: true);
        Assert.Equal(saved, State());
    }

    [Fact]
    public void ProgressUploadedAtLoadingIsRestoredWhenTheLocalSaveIsGone()
    {
        GameRun run = new GameRun().StartAtBase();
        Progress();
        string saved = State();
        run.Do("quit");
        run.StartUntil("Base");
        Assert.Equal(500, AVUser.CurrentUser.Get<int>("exp"));
        run.Do("quit");

        File.Delete(Path.Combine(run.Save, "Data.dat"));
        run.StartUntil("Base");
        Assert.Equal(saved, State());
    }

    [Fact]
    public void RemindersAreSetInTheBackgroundAndCancelledOnReturn()
    {
        GameRun run = new GameRun().StartAtBase();
        string installation = File.ReadAllText(Directory.GetFiles(Path.Combine(run.Backend, "_Installation")).Single());
        Assert.Contains(AVUser.CurrentUser.ObjectId, installation);

        run.Do("pause");
        Assert.Equal(6, NotificationServices.scheduledLocalNotifications.Count(n => n.applicationIconBadgeNumber == 1));
        run.Do("resume");
        Assert.Empty(NotificationServices.scheduledLocalNotifications);
    }
}
