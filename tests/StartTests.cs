/*
 * Tests the first boot: a new player is signed up as one user in the backend folder and sent into
 * the tutorial battle with the same exp stored locally and remotely, while an offline boot still
 * reaches the game scene without creating any user folder.
 */
using System.IO;
using LeanCloud;
using UnityEngine;
using Xunit;

/// <summary>The game boots, loads and saves.</summary>
public class StartTests
{
    [Fact]
    public void NewPlayerIsSignedUpAndSentToTheTutorialBattle()
    {
        GameRun run = new GameRun().StartUntil("Game");
        Assert.True(GameController.NetData.IsWorking);
        Assert.Equal(GameManager.DIRECTION.TUTORIAL, GameController.Game.levelDirection);
        Assert.Single(Directory.GetFiles(Path.Combine(run.Backend, "_User")));
        Assert.Equal(PlayData.Exp, AVUser.CurrentUser.Get<int>("exp"));
    }

    [Fact]
    public void OfflineLoadingStillFinishes()
    {
        GameRun run = new GameRun().StartUntil("Game", offline: true);
        Assert.False(GameController.NetData.IsWorking);
        Assert.False(Directory.Exists(Path.Combine(run.Backend, "_User")));
    }
}
