using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays from the example's start, in a fresh save folder, with typed commands.
public class GameTests : IDisposable
{
    private readonly string saves = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    public GameTests()
    {
        Directory.CreateDirectory(saves);
        Application.persistentDataPath = saves;
        PlayerInventory.ClearCrafting();
        Host.Start();
    }

    public void Dispose() => Directory.Delete(saves, true);

    private static string Play(params string[] commands) => string.Concat(commands.Select(Host.Run));

    private static string NewGame() => Play("click New Game", "wait 15", "show", "click Begin", "wait 40");

    [Fact]
    public void NewGameLoadsTheWorldWhilePausedThenBegins()
    {
        string loading = NewGame();
        Assert.Contains("Loading 100%", loading);
        Assert.Contains("Player at (5.0, 7.0, 5.0)", loading);
        string playing = Play("show");
        Assert.Contains("Health: 10", playing);
        Assert.Contains("Score: 0", playing);
        Assert.Contains("Player at (5.0, 6.4, 5.0)", playing);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Play("click Quit");
        Assert.True(Host.quit);
    }
}
