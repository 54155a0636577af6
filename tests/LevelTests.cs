/*
 * Drives a level scene through button clicks and checks how the move bars, boat, board, fish,
 * enemy and path search respond. Each test builds a fresh scene with LevelScene.Build, and the
 * fish test passes true. Run feeds the clicks, lets the scene play until it judges the run, and
 * collects what was printed along the way. The tests then check the success and fail counters, the
 * finish text, the last sound clip and the scene state. The losing-runs test also checks that the
 * level is put back as it started after each loss.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The stand-in keeps one scene a process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LevelTests
{
    /// <summary>
    /// From the start tile (2,0), this goes right and up column 3, then left onto (2,4), which
    /// skirts (2,2). CostToEnterTile treats entering (2,2) as infinitely costly. Six moves, then a
    /// Flag, then "go".
    /// </summary>
    private const string Winning = "Right Up Up Up Up Left Flag go";

    // Plays the clicks and runs until the run is judged; returns what was printed.
    private static string Run(LevelScene s, string clicks)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        // Console.Out is swapped for the writer, so console writes during the clicks and the run
        // land in the same text as the lines passed to output.WriteLine. The old writer is put
        // back before returning.
        Console.SetOut(output);
        // Clicks are split on single spaces, so each word is one click name such as "Up", "go",
        // "del:1" or "tile:3,0".
        foreach (string click in clicks.Split(' '))
        {
            s.Click(click);
        }
        s.RunUntilJudged(output.WriteLine);
        Console.SetOut(console);
        return output.ToString();
    }

    [Fact]
    public void MovesAreLaidOnTheSelectedBarWhileItHasMovesLeft()
    {
        LevelScene s = LevelScene.Build(false);
        Movement m = s.movement;
        s.Click("Up");
        Assert.Equal(new[] { "Up" }, m.main.record);
        Assert.Equal(1, m.main.panel.transform.childCount);
        // The main bar starts with 8 moves, so one card leaves 7 on the score.
        Assert.Equal("7", m.score.text);
        Assert.False(m.main.lineText.enabled);

        s.Click("shortcut");
        Assert.False(m.memoryButton.interactable);
        Assert.False(m.flagButton.interactable);
        // Choosing the shortcut bar turns off the memory and Flag buttons and shows that bar's
        // allowance of 3.
        Assert.Equal("3", m.score.text);
        foreach (string move in new[] { "Left", "Left", "Down", "Down" })
        {
            s.Click(move);
        }
        // Only 3 of the 4 clicks are recorded: once movementAllowed reaches 0, the fourth Down is
        // dropped.
        Assert.Equal(new[] { "Left", "Left", "Down" }, m.shortcut.record);
        Assert.Equal(0, m.shortcut.movementAllowed);
    }

    [Fact]
    public void RemovingACardGivesItsMoveBackAndNumbersTheRestAgain()
    {
        LevelScene s = LevelScene.Build(false);
        Movement m = s.movement;
        foreach (string click in new[] { "Up", "Right", "Flag", "del:1" })
        {
            s.Click(click);
        }
        Assert.Equal(new[] { "Up", "Flag" }, m.main.record);
        // Three cards were added and one was removed, so 8 - 3 + 1 = 6.
        Assert.Equal(6, m.main.movementAllowed);
        Assert.Equal(2, m.main.panel.transform.childCount);
        // The Flag card was at index 2 before "Right" at index 1 was removed, so it now holds
        // element 1.
        Assert.Equal(1, m.main.panel.transform.GetChild(1).GetComponent<RecordElement>().element);
    }

    [Fact]
    public void EndingOnTheFinishWithAFlagWins()
    {
        LevelScene s = LevelScene.Build(false);
        string printed = Run(s, Winning);
        Assert.Contains(s.movement.finishState.text, s.movement.successWord);
        Assert.Same(s.player.successSound, s.soundManager.sfxSource.clip);
        Assert.Contains("LevelComplete 1", printed);
        Assert.Equal(1, s.levelSaveLoad.levelID);
        Assert.Equal(1, s.manager.successCounter);
        Assert.Equal("endingstate", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EachLosingRunRestartsTheLevelAndTheNextTryIsJudgedOnItsOwn()
    {
        LevelScene s = LevelScene.Build(false);
        // Each run ends in a loss for the reason noted beside it.
        string[] losing =
        {
            "Up Flag go",                // a Flag off the finish
            "Right Up Up Up Up Left go", // on the finish with no Flag, after a run that had one
            "Down Flag go",              // off the board
            "Up Up Up Up Flag go",       // into the obstacle, short of the finish
        };
        for (int i = 0; i < losing.Length; i++)
        {
            Run(s, losing[i]);
            Assert.Contains(s.movement.finishState.text, s.movement.failWord);
            Assert.Same(s.player.failureSound, s.soundManager.sfxSource.clip);
            Assert.Equal(i + 1, s.manager.failCounter);
            // After every loss the boat is back on (2,0), the main bar is empty and the start
            // button works again.
            Assert.Equal((2, 0), (s.player.tileX, s.player.tileY));
            Assert.Equal(0f, Vector3.Distance(s.tiles[2, 0].transform.position, s.player.transform.position));
            Assert.Empty(s.movement.main.record);
            Assert.Equal(0, s.movement.main.panel.transform.childCount);
            Assert.True(s.movement.start.interactable);
        }
        // A win after four losses counts once, so earlier failures don't carry into its judgement.
        Run(s, Winning);
        Assert.Equal(1, s.manager.successCounter);
    }

    [Fact]
    public void AShortcutCardRunsTheShortcutBarsMoves()
    {
        LevelScene s = LevelScene.Build(false);
        // The shortcut bar holds Up Up Up, so the main bar runs Right, Up×3, Up, Left, Flag. That
        // is the same route as Winning.
        Run(s, "shortcut Up Up Up main Right Shortcut Up Left Flag go");
        Assert.Equal(1, s.manager.successCounter);
    }

    [Fact]
    public void TheBoardGetsItsTypesAndTheBoatItsStart()
    {
        LevelScene s = LevelScene.Build(false);
        // Row t gives the (x, y) of a tile that should carry tileTypes[t]'s sprite and colour.
        int[,] types = { { 0, 0 }, { 2, 2 }, { 4, 4 }, { 2, 4 }, { 1, 1 } };
        for (int t = 0; t < 5; t++)
        {
            Image image = s.tiles[types[t, 0], types[t, 1]].GetComponent<Image>();
            Assert.Same(s.map.tileTypes[t].image, image.sprite);
            Assert.Equal(s.map.tileTypes[t].color, image.color);
        }
        Assert.Equal((2, 0), (s.player.tileX, s.player.tileY));
        Assert.Equal(0f, Vector3.Distance(s.tiles[2, 0].transform.position, s.player.transform.position));
        // The boat starts turned 180 degrees about z.
        Assert.Equal(180f, s.player.transform.rotation.eulerAngles.z);
    }

    [Fact]
    public void EveryFishCaughtAndAFlagOnTheFinishWinsAndAFishLeftLoses()
    {
        LevelScene s = LevelScene.Build(true);
        Assert.Equal(2, s.fishPlay.panel.childCount);
        Run(s, Winning);
        Assert.Equal(0, s.fishPlay.fishRemaining);
        Assert.Equal(1, s.manager.successCounter);

        s = LevelScene.Build(true);
        // Going up column 1 instead of column 3 catches no fish; both markers stay in the panel
        // and the run fails.
        Run(s, "Left Up Up Up Up Right Flag go");
        Assert.Equal(1, s.manager.failCounter);
        Assert.Equal(2, s.fishPlay.panel.childCount);
    }

    [Fact]
    public void EndingOnTheEnemysTileLoses()
    {
        LevelScene s = LevelScene.Build(false);
        // The enemy walks (0,4), (1,4), (2,4), so it ends on the tile where Winning stops.
        s.enemies.route = new[] { s.tiles[0, 4], s.tiles[1, 4], s.tiles[2, 4] };
        s.enemies.Inisiation();
        string printed = Run(s, Winning);
        Assert.Contains("enemy enters (2, 4)", printed);
        Assert.Equal(1, s.manager.failCounter);
        // After the loss restarts the level, the enemy is back on its route's first tile.
        Assert.Equal((0, 4), (s.enemies.tileX, s.enemies.tileY));
    }

    [Fact]
    public void TheHintSteersTheBoatThroughItsDestinationsToTheFinish()
    {
        LevelScene s = LevelScene.Build(false);
        // (0,0) is off the shortest way, so only the hint's route passes it.
        s.hint.Destination = new List<Tile> { s.tiles[0, 0], s.tiles[2, 4] };
        Assert.Contains("boat enters (0, 0)", Run(s, "hint"));
        Assert.Equal(1, s.manager.successCounter);

        s = LevelScene.Build(false);
        s.player.Hint();
        // Seven nodes means the start plus six steps, the length of Winning's route, and the path
        // avoids the blocked (2,2).
        Assert.Equal(7, s.player.currentPath.Count);
        Assert.DoesNotContain(s.player.currentPath, n => n.x == 2 && n.y == 2);
    }

    [Fact]
    public void TappingATileAddsItToTheBoatsPath()
    {
        LevelScene s = LevelScene.Build(false);
        s.Click("tile:3,0");
        Node last = s.player.currentPath.Last();
        // A tap appends the tapped tile after the boat's current tile, giving two nodes.
        Assert.Equal((2, 3, 0), (s.player.currentPath.Count, last.x, last.y));
    }

    [Fact]
    public void GeneratePathToLeavesNoPathWithoutARouteOrToAnUnwalkableTile()
    {
        LevelScene s = LevelScene.Build(false);
        s.map.GeneratePathTo(2, 2);
        Assert.Null(s.player.currentPath);

        // Blocking (0,3) and (1,4) walls (0,4) off, and Inisiation is called again so the search
        // uses the new obstacle flags.
        s.tiles[0, 3].obstacle = true;
        s.tiles[1, 4].obstacle = true;
        s.map.Inisiation();
        s.map.GeneratePathTo(0, 4);
        Assert.Null(s.player.currentPath);
    }

    [Fact]
    public void CostToEnterTileAndTileIsWalkableFollowTheBoard()
    {
        LevelScene s = LevelScene.Build(false);
        Assert.Equal(1f, s.map.CostToEnterTile(2, 0, 2, 1));
        // A diagonal step costs 1.0001, slightly above a straight step's 1.
        Assert.Equal(1.0001f, s.map.CostToEnterTile(1, 0, 2, 1));
        Assert.Equal(float.PositiveInfinity, s.map.CostToEnterTile(2, 1, 2, 2));
        Assert.False(s.map.TileIsWalkable(-1, 0));
        Assert.False(s.map.TileIsWalkable(0, 5));
        Assert.True(s.map.TileIsWalkable(0, 4));
    }
}
