/*
 * Drives the game through the same text commands as the example host, then checks the tilemap, the
 * world grid, the collider, the dropdown, the camera and the cursor. Each test instance builds a
 * fresh scene, since Scene.Build resets the engine's shared state. Play rejects unknown commands,
 * Output captures what was printed, Draw paints with left clicks and Step runs one generation.
 */
using System;
using System.IO;
using System.Linq;
using GameOfLife;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// The stand-in engine's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene, plays its first frame, then gives input as the example does.
/// </summary>
public class GameTests
{
    private readonly GameObject grid = Scene.Build();
    private readonly WorldManager worldManager;

    public GameTests()
    {
        // worldManager is read only after this frame, once Start has run on each script.
        Engine.Frame(Scene.FrameLength);
        worldManager = grid.GetComponent<WorldManager>();
    }

    private static void Play(params string[] lines)
    {
        foreach (var line in lines)
        {
            // The line is the failure message, so a rejected command names itself.
            Assert.True(Scene.Play(line), line);
        }
    }

    /// <summary>
    /// Plays the lines and gives what they printed, on standard output and error.
    /// </summary>
    private static string Output(params string[] lines)
    {
        // Both streams go to one writer, so exceptions that Engine.Run prints land in the returned
        // text too.
        var (output, error, writer) = (Console.Out, Console.Error, new StringWriter());
        Console.SetOut(writer);
        Console.SetError(writer);
        Play(lines);
        Console.SetOut(output);
        Console.SetError(error);
        return writer.ToString();
    }

    private bool Live(int x, int y)
    {
        // A cell is live when its tile's art, the trimmed text of its asset file, is "#"; dead
        // tiles show as "." in the first test.
        return grid.GetComponent<Tilemap>().GetTile(new Vector3Int(x, y, 0)).art == "#";
    }

    private int LiveCount()
    {
        // Counts live cells by summing every element of the two-dimensional array, which holds
        // only while cells are 0 or 1.
        return worldManager.world.Cast<int>().Sum();
    }

    private static void Draw(params (int x, int y)[] cells)
    {
        // Each "left x y" is its own frame with button 0 held, and the buttons are cleared
        // afterwards.
        Play(cells.Select(c => $"left {c.x} {c.y}").ToArray());
    }

    /// <summary>
    /// Exactly one generation: Space starts the timer, which runs at once, and Space stops it.
    /// </summary>
    private static void Step()
    {
        Play("key Space", "key Space");
    }

    [Fact]
    public void StartPaintsADeadGridSizesTheColliderAndListsTheRules()
    {
        var lines = Output("show").Split(Environment.NewLine);
        Assert.All(lines.Take(100), line => Assert.Equal(new string('.', 150), line));
        Assert.Equal("rule: Conway", lines[100]);

        var collider = grid.GetComponent<BoxCollider2D>();
        Assert.Equal(new Vector2(150, 100), collider.size);
        // With the transform at the origin, this offset makes the mouse test accept x from 0 to
        // 150 and y from 0 to 100, edges included.
        Assert.Equal(new Vector2(75, 50), collider.offset);
        var options = GameObject.FindGameObjectWithTag("GUI").GetComponent<Dropdown>().options;
        Assert.Equal(new[] { "Conway", "Maze", "Seeds" }, options.Select(o => o.text));
    }

    [Fact]
    public void LeftPaintsLiveRightPaintsDeadOffTheGridNothing()
    {
        // WorldToCell floors 10.5 and 20.5 to cell (10, 20).
        Play("left 10.5 20.5");
        Assert.True(Live(10, 20));
        Play("right 10 20", "left -1 5", "left 150 5", "left 5 100");
        Assert.Equal(0, LiveCount());
    }

    [Fact]
    public void SpaceAndStartStopRunAndHoldABlinker()
    {
        Draw((10, 20), (11, 20), (12, 20));
        // One generation turns the row upright; with the timer stopped again, a further second
        // changes nothing.
        Play("key Space", "key Space", "wait 1");
        Assert.True(Live(11, 21) && Live(11, 19) && !Live(10, 20));

        Play("click StartStop", "click StartStop", "wait 1");
        Assert.True(Live(10, 20) && Live(12, 20) && !Live(11, 21));
    }

    [Fact]
    public void DropdownPicksConwayMazeOrSeeds()
    {
        Draw((10, 20), (11, 20));
        Play("select 1");
        Step();
        Assert.True(Live(10, 20) && Live(11, 20));
        Assert.Equal(2, LiveCount());

        Play("select 0");
        Step();
        Assert.Equal(0, LiveCount());

        Draw((10, 20), (11, 20));
        Play("select 2");
        Step();
        // Under Seeds, (10,19), (11,19), (10,21) and (11,21) each touch both live cells, two
        // neighbours, and become live, while the original pair dies.
        Assert.True(Live(10, 19) && Live(11, 19) && Live(10, 21) && Live(11, 21));
        Assert.Equal(4, LiveCount());
    }

    [Fact]
    public void NeighborCounterCountsNoCellPastTheEdge()
    {
        var full = new[,] { { 1, 1, 1 }, { 1, 1, 1 }, { 1, 1, 1 } };
        // A corner has only three cells around it on the board, against eight at the centre.
        Assert.Equal(3, NeighborCounter.GetNumberOfNeighbors(full, 0, 0));
        Assert.Equal(3, NeighborCounter.GetNumberOfNeighbors(full, 2, 2));
        Assert.Equal(8, NeighborCounter.GetNumberOfNeighbors(full, 1, 1));
    }

    [Fact]
    public void SpeedButtonsSetTheIntervalAndThePace()
    {
        Play("click SpeedUp", "click SpeedUp");
        Assert.Equal(0.05f, worldManager.GetSpeed());
        Play("click SlowDown");
        Assert.Equal(0.1f, worldManager.GetSpeed());

        Draw((10, 20), (11, 20), (12, 20));
        Play("key Space", "click SpeedUp");
        // Fifty frames of 0.02 s is one second; at 0.05 s a generation that is about 20 flips of
        // the blinker, and the range allows one either way at the edges.
        var flips = 0;
        for (var frame = 0; frame < 50; frame++)
        {
            var vertical = Live(11, 21);
            Play("wait 0.02");
            flips += vertical == Live(11, 21) ? 0 : 1;
        }
        Assert.InRange(flips, 19, 21);
    }

    [Fact]
    public void XClearsAndRRandomizes()
    {
        Play("key R");
        // Out of 15000 cells, neither none nor all may be live.
        Assert.InRange(LiveCount(), 1, 150 * 100 - 1);
        Play("key X");
        Assert.Equal(0, LiveCount());
    }

    [Fact]
    public void CSavesAndLLoadsThePattern()
    {
        // With no saved file, L must print nothing, not even an error.
        File.Delete("output4.txt");
        Assert.Empty(Output("key L"));
        Play("left 3 3");
        Assert.True(Live(3, 3));

        // (7,7) is painted after the save, so loading brings back (3,3) without it.
        Play("key C", "key X", "left 7 7", "key L");
        File.Delete("output4.txt");
        Assert.True(Live(3, 3) && !Live(7, 7));
    }

    [Fact]
    public void CameraGlidesForFiveSecondsThenStops()
    {
        Play("wait 5");
        var stopped = Camera.main.transform.position;
        Assert.True(Math.Abs(stopped.x - 75) < 0.01 && Math.Abs(stopped.y - 50) < 0.01 && Math.Abs(stopped.z + 2) < 0.01);
        Play("wait 1");
        Assert.Equal(stopped, Camera.main.transform.position);
    }

    [Fact]
    public void CursorIsSetOverTheGridOnly()
    {
        // The pointer starts at (-1, -1), so (10, 10) enters the collider; y 101 is past the top
        // edge of 100, so it leaves.
        Play("mouse 10 10");
        Assert.Equal("cursor", Cursor.current?.name);
        Play("mouse 10 101");
        Assert.Null(Cursor.current);
    }
}
