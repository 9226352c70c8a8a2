/*
 * Drives the whole game through Host.Run, one typed command per call, and checks the screens that
 * show prints along with the cells, save files and statics left behind. Each test gets its own
 * temporary save folder, set as persistentDataPath before Host.Start and deleted in Dispose; xUnit
 * builds a new instance for every test, so this setup and cleanup run around each one. Tests run
 * one at a time because the engine keeps the world, the clock and the input in static fields.
 * Helpers such as NewGame, KillEnemy and SetExtracterToDirt replay fixed command sequences whose
 * end state the later steps of a test depend on.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the example's scenes with typed commands, in a fresh save folder.
public class GameTests : IDisposable
{
    /// <summary>
    /// CreateTempSubdirectory gives a new empty folder for each instance, so the saves of one test
    /// never reach another.
    /// </summary>
    private readonly string saves = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        Application.persistentDataPath = saves;
        // ClearCrafting is called on the type and statics stay across scene loads, so it runs
        // before Host.Start so that each test begins from the same state.
        PlayerInventory.ClearCrafting();
        Host.Start();
    }

    public void Dispose() => Directory.Delete(saves, true);

    /// <summary>
    /// Runs the commands in order and joins what each returns, so the result holds the text of
    /// every show in the list.
    /// </summary>
    private static string Play(params string[] commands) => string.Concat(commands.Select(Host.Run));
    /// <summary>
    /// The waits count frames: 15 is 0.3 s and 40 is 0.8 s at 0.02 s a frame.
    /// </summary>
    private static string NewGame() => Play("click New Game", "wait 15", "show", "click Begin", "wait 40");
    private static Block Cell(float x, float y, float z) => Spawner.GetBlock(new Vector3(x, y, z));
    /// <summary>
    /// Single throws unless exactly one Player exists.
    /// </summary>
    private static Vector3 Position => Object.FindObjectsOfType<Player>().Single().transform.position;

    private static string WaitFor(string text)
    {
        string screen = "";
        // Polls one frame at a time for at most 1000 frames, which is 20 s of game time; if the
        // text never appears, the last screen is returned and the caller's assertion fails on it.
        for (int i = 0; i < 1000 && !screen.Contains(text); i++) screen = Play("wait 1", "show");
        return screen;
    }

    // Waits for the enemy, turns to it (9° a mouse unit), hits it three times bare-handed, turns back.
    private static string KillEnemy()
    {
        Transform enemy = Object.FindObjectsOfType<Enemy>().Single().transform;
        while (Vector3.Distance(enemy.position, Position) > 2) Play("wait 1");
        Vector3 to = enemy.position - Position;
        // Radians times 20/π give mouse units of 9°. For example, an enemy straight along +x gives
        // atan2(1, 0) = π/2, so yaw is 10, a quarter turn.
        float yaw = MathF.Atan2(to.x, to.z) * 20 / MathF.PI, pitch = MathF.Atan2(to.y, new Vector3(to.x, 0, to.z).magnitude) * 20 / MathF.PI;
        // Two screens are returned: one after the first hit and one after the last two.
        return Play($"look {yaw} {pitch}", "show", "hold mouse0 1", "show", "hold mouse0 2", $"look {-yaw} {-pitch}");
    }

    // Mines dirt, torch, extracter; places the extracter ahead, sets it to dirt, steps back.
    private static void SetExtracterToDirt() =>
        Play("look 0 -5", "hold mouse0 70", "hold 3 1", "look 0 -2.44", "hold mouse1 1", "hold 1 1", "hold e 1", "hold s 10");

    [Fact]
    public void NewGameBuildsTheWorldWhilePausedAndBeginShowsTheHud()
    {
        // While paused, the player hangs at its spawn height of 6.0; after Begin it has settled to
        // 5.4.
        Assert.Matches("Loading 100%\\s+Buttons: Begin[\\s\\S]*Player at \\(5.0, 6.0, 5.0\\)", NewGame());
        Assert.Matches("Health: 10\\s+Score: 0[\\s\\S]*Player at \\(5.0, 5.4, 5.0\\)", Play("show"));
    }

    [Fact]
    public void ContinueBringsBackThePlayerTheScoreAndTheWorldAndNewGameStartsAfresh()
    {
        NewGame();
        // Mines one block below, walks right and escapes; the screen before escape holds the
        // Player and Score lines that Continue must bring back.
        string saved = Play("look 0 -5", "hold mouse0 1", "hold d 10", "wait 100", "show", "hold escape 1");
        float time = Overlord.GetRawTime();
        string continued = Play("click Continue", "wait 15", "show", "click Begin", "show");
        foreach (string line in saved.Split('\n').Where(l => l.StartsWith("Player") || l.StartsWith("Score"))) Assert.Contains(line, continued);
        // The restored clock must not be ahead of the time at escape and may be at most 2.1 s
        // behind it.
        Assert.InRange(Overlord.GetRawTime(), time - 2.1f, time);
        // The mined cell stays empty after Continue, and New Game then refills it with grass.
        Assert.Equal("", Cell(5, 4, 6).typeName);
        Play("hold escape 1", "click New Game", "wait 15");
        Assert.Equal("grass", Cell(5, 4, 6).typeName);
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Play("click Quit");
        Assert.True(Host.quit);
    }

    [Fact]
    public void MiningEmptiesTheCellGivesTheBlockItsAlternateOrNothingSpacedByTheWeapon()
    {
        NewGame();
        KillEnemy();
        // Grass at (5, 4, 6) is mined but the hotbar gets dirt, its alternate; the next target is
        // the grass one cell further on.
        Assert.Matches("Hotbar: \\[dirt][\\s\\S]*grass at \\(5.0, 4.0, 7.0", Play("look 0 -5", "hold mouse0 1", "wait 1", "show"));
        Assert.Contains("Looking at: coal at (5.0, 3.0, 7.0)", Play("hold mouse0 12", "show"));
        Cell(5, 3, 7).Place("small water");
        // The 20 frames (0.4 s) before each hit let the previous attack's spacing pass; the line
        // must end right after [dirt], so mining small water gave nothing.
        Assert.Contains("Hotbar: [dirt]\n", Play("wait 20", "hold mouse0 1", "wait 1", "show"));
        Cell(5, 3, 7).Place("stone");
        // Stone drops itself, so it joins the hotbar.
        Assert.Contains("Hotbar: [dirt] stone", Play("wait 20", "hold mouse0 1", "wait 1", "show"));
    }

    [Fact]
    public void PlacingFillsTheNextCellTurnedToThePlayerButNeverThePlayersOwn()
    {
        NewGame();
        KillEnemy();
        // Looking straight down at -90°, the target is the player's own cell, so the dirt stays in
        // the hotbar.
        Assert.Contains("Hotbar: [dirt]", Play("look 0 -5", "hold mouse0 1", "look 0 -5", "hold mouse1 1", "wait 1", "show"));
        // Back at -45°, the dirt goes into (5, 4, 6), and the now empty hotbar is no longer
        // printed.
        string placed = Play("look 0 5", "hold mouse1 1", "wait 1", "show");
        Assert.Contains("Looking at: dirt at (5.0, 4.0, 6.0)", placed);
        Assert.DoesNotContain("Hotbar", placed);
        // The player stands at the smaller z, so the block is turned 180° to face it.
        Assert.Equal(180, Cell(5, 4, 6).transform.rotation.eulerAngles.y);
    }

    [Fact]
    public void WheelAndNumberKeysChooseTheItemWrappingAndHotbarAndHandFollow()
    {
        NewGame();
        KillEnemy();
        // 70 frames of mining fill three hotbar slots, with the first one chosen.
        Assert.Contains("Hotbar: [dirt] torch extracter", Play("look 0 -5", "hold mouse0 70", "show"));
        // A positive scroll moves the choice one slot to the right.
        Assert.Contains("Hotbar: dirt [torch] extracter", Play("scroll 0.5", "show"));
        Assert.Contains("Hotbar: dirt torch [extracter]", Play("hold 3 1", "show"));
        // From the last slot, +0.5 wraps to the first and -0.5 wraps back, so the choice ends
        // where it began.
        Assert.Contains("Hotbar: dirt torch [extracter]", Play("scroll 0.5", "scroll -0.5", "show"));
        // Switching items leaves exactly one held copy in the hand.
        Assert.Single(Object.FindObjectsOfType<HeldObject>());
    }

    [Fact]
    public void HittingTheEnemyTakesTheWeaponsDamageUntilItDies()
    {
        NewGame();
        // After the first hit the enemy shows health 2; after the remaining hits none is left.
        Assert.Contains("Looking at: enemy, health 2", KillEnemy());
        Assert.Empty(Object.FindObjectsOfType<Enemy>());
    }

    [Fact]
    public void TheEnemyChasesAndHurtsThePlayer()
    {
        NewGame();
        // The screen that first shows Health: 9 must also show the hit effect.
        Assert.Contains("Hit effect", WaitFor("Health: 9"));
    }

    [Fact]
    public void TheExtracterMakesItsItemEveryValueTimesTenSecondsAndDropsItAboveItself()
    {
        NewGame();
        KillEnemy();
        SetExtracterToDirt();
        int score = ScoreManager.GetScore();
        // Setting the extracter's item saves it at once in its own file under Extracters.
        Assert.Contains("dirt", File.ReadAllText(saves + "/Extracters/EXTR_546"));
        Play("wait 240");
        // 240 frames are 4.8 s, and by then the indicator's y scale is expected to be near half.
        Assert.InRange(Object.FindObjectsOfType<Transform>().Single(t => t.gameObject.name == "Indicator").localScale.y, .49f, .51f);
        Play("wait 255");
        // 255 more frames make 9.9 s in all; by then the dirt drop is saved one cell above the
        // extracter.
        Assert.Contains("[\"dirt\"],\"positions\":[{\"x\":5,\"y\":5,\"z\":6}]", File.ReadAllText(saves + "/Drops.savedata"));
        // Making the item also raises the score.
        Assert.True(ScoreManager.GetScore() > score);
    }

    [Fact]
    public void DropsComeBackOnContinueAndWalkingToOnePicksItUp()
    {
        NewGame();
        KillEnemy();
        SetExtracterToDirt();
        Play("wait 500", "hold escape 1", "click Continue", "wait 15", "click Begin", "look 0 -4", "hold e 1");
        Assert.Contains("dirt", File.ReadAllText(saves + "/Extracters/EXTR_546"));
        // Walking forward for 10 frames reaches the restored drop and puts dirt in the hotbar.
        Assert.Contains("Hotbar: [dirt]", Play("hold w 10", "show"));
    }

    [Fact]
    public void ATorchHealsThePlayerNearbyUpToFullHealth()
    {
        NewGame();
        // Waits until the enemy has hurt the player twice, so that there is health to heal.
        WaitFor("health 8");
        KillEnemy();
        // look 20 0 turns the player 180°, so the torch goes behind it.
        Play("look 0 -5", "hold mouse0 40", "hold 2 1", "look 20 0", "hold mouse1 1");
        WaitFor("health 10");
        // 150 more frames (3 s) must leave health at 10 and no higher.
        Assert.Contains("health 10", Play("wait 150", "show"));
    }

    [Fact]
    public void DeathShowsTheScoreAndTheMenuWithoutContinue()
    {
        NewGame();
        WaitFor("Buttons: Menu");
        // The death screen prints two spaces after Score:.
        Assert.Matches("Score:  \\d", Play("wait 1", "show"));
        // The menu reached after death has no Continue.
        Assert.Contains("Buttons: New Game, Quit", Play("click Menu", "wait 1", "show"));
    }

    [Fact]
    public void AtNightAMeteorMinesTheCellsAroundItsHitAndScoresFive()
    {
        NewGame();
        KillEnemy();
        while (!Overlord.IsNight()) Play("wait 10");
        int cells = Object.FindObjectsOfType<Block>().Length, score = ScoreManager.GetScore();
        // Waits up to 500 frames (10 s) for the meteor to land and change the number of cells.
        for (int i = 0; i < 500 && Object.FindObjectsOfType<Block>().Length == cells; i++) Play("wait 1");
        // At least 10 cells must be gone, but not the whole world.
        Assert.InRange(Object.FindObjectsOfType<Block>().Length, 1, cells - 10);
        Assert.True(ScoreManager.GetScore() >= score + 5);
    }

    [Fact]
    public void TheBombRadiusGrowsWithTheDaysUpToSix()
    {
        NewGame();
        foreach (var (day, x, mined) in new[] { (0, 9, 3), (12, 0, 6) })
        {
            // Raw time is day * 60, for example 720 for day 12.
            Overlord.SetRawTime(day * 60);
            var meteor = new GameObject("Meteor");
            meteor.AddComponent<BoxCollider>();
            meteor.AddComponent<Rigidbody>().useGravity = false;
            meteor.AddComponent<Meteor>();
            // The meteor is placed by hand at (x, 4, x) with a gravity-free body, so it hits in
            // place within 2 frames.
            meteor.transform.position = new Vector3(x, 4, x);
            Play("wait 2");
            // On day 0 at x 9, z 6 is empty and z 5 is grass, a reach of 3; on day 12 at x 0, z 6
            // is empty and z 7 is grass, a reach of 6.
            Assert.Equal(("", "grass"), (Cell(x, 4, Math.Abs(x - mined)).typeName, Cell(x, 4, Math.Abs(x - mined - 1)).typeName));
        }
    }

    [Fact]
    public void WaterSpreadsSidewaysAsSmallWaterFacingAwayAndDownAsWaterAndSlowsThePlayer()
    {
        NewGame();
        KillEnemy();
        // Mines for 80 frames to get a fourth item, picks it and places it behind the player at
        // (5, 5, 4); 250 frames (5 s) let it spread.
        Play("look 0 -5", "hold mouse0 80", "hold 4 1", "look 20 0", "hold mouse1 1", "wait 250");
        Block[] sides = { Cell(4, 5, 4), Cell(5, 5, 3), Cell(6, 5, 4), Cell(5, 5, 5) };
        // Each side of (5, 5, 4) must be small water turned away from it: -x at 270, -z at 180, +x
        // at 90 and +z at 0; -1 marks any other block.
        Assert.Equal(new[] { 270f, 180, 90, 0 }, sides.Select(c => c.typeName == "small water" ? c.transform.rotation.eulerAngles.y : -1));
        // Small water spreads no further: the cell two away stays empty.
        Assert.Equal("", Cell(3, 5, 4).typeName);
        float z = Position.z;
        Play("hold w 10");
        // Ten frames of w move a full 1.0 on dry ground but only about 0.5 in water.
        Assert.InRange(z - Position.z, .45f, .55f);
        Cell(4, 4, 4).Mine();
        Play("wait 60");
        // Once the cell below is mined, water flows down into it as full water within 60 frames.
        Assert.Equal("water", Cell(4, 4, 4).typeName);
    }

    [Fact]
    public void KeysWalkAndJumpAndTheMouseTurnsWithinLimitsButNothingMovesWhilePaused()
    {
        // Paused after New Game, the keys and the mouse leave the player at its spawn.
        Assert.Contains("Player at (5.0, 6.0, 5.0)", Play("click New Game", "wait 15", "hold w 10", "look 10 10", "show"));
        Play("click Begin", "wait 40");
        KillEnemy();
        // Ten frames forward move one unit, which is 5 units a second at 0.02 s a frame.
        Assert.Contains("Player at (5.0, 5.4, 6.0)", Play("hold w 10", "show"));
        // look 10 turns the player 90° to face +x, so the next walk goes along x.
        Assert.Contains("Player at (6.0, 5.4, 6.0)", Play("look 10 0", "hold w 10", "show"));
        Play("hold space 5");
        Assert.True(Position.y > 5.6f);
        Play("look 0 30");
        // 30 units ask for 270° upward; the camera stops at straight up, which localEulerAngles
        // reports as 270.
        Assert.Equal(270, Object.FindObjectsOfType<Miner>().Single().transform.localEulerAngles.x);
    }

    [Fact]
    public void TheScorePumpAddsScoreThatIsSavedAndShown()
    {
        NewGame();
        Assert.Contains("Score: 1", Play("wait 250", "show"));
        // The score is also written as plain text to score_data.
        Assert.Equal("1", File.ReadAllText(saves + "/score_data"));
    }

    [Fact]
    public void EscapeReturnsToTheMenuAndEmptiesTheInventory()
    {
        NewGame();
        KillEnemy();
        Assert.Contains("Hotbar: [dirt]", Play("look 0 -5", "hold mouse0 1", "wait 1", "show"));
        Assert.Contains("Buttons: Continue, New Game, Quit", Play("hold escape 1", "wait 1", "show"));
        // After Continue the hotbar line is gone, so escape emptied the inventory.
        Assert.DoesNotContain("Hotbar", Play("click Continue", "wait 15", "click Begin", "wait 1", "show"));
    }
}
