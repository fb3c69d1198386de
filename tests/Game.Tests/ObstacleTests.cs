/*
 * Plays stage 3 on boards written as text rows and checks how each obstacle reacts to real swaps
 * made through BoardTests.Drag. Base has no ready match, and moving (3, 1) down one makes three 1s
 * across row 2 at columns 2 to 4. Most tests place their obstacles right beside that match. With
 * copies a board and replaces one cell's code. Calls can be nested to place several obstacles.
 * Mission reads a HUD mission label, which the tests use as 0 for carrots and 1 for zombies.
 */
using UnityEngine;
using System.Collections.Generic;
using Xunit;

/// <summary>The obstacles of stage 3 (carrots and zombies to clear; 7x7 without its corners, five colours), turned by real swaps.</summary>
public class ObstacleTests
{
    // No three in a row; swapping (3, 1) down makes 1 1 1 in row 2, at (2..4, 2).
    static readonly string[] Base = { "x 2 1 2 1 2 x", "3 4 3 1 3 4 3", "1 2 1 2 1 2 1", "3 4 3 4 3 4 3", "1 2 1 2 1 2 1", "3 4 3 4 3 4 3", "x 2 1 2 1 2 x" };

    static string[] With(int x, int y, string code, string[] rows = null)
    {
        // Clone copies the array of row strings, and strings cannot change, so editing a row never
        // alters Base or the rows passed in.
        string[] board = (string[])(rows ?? Base).Clone();
        // A row is split on spaces, x picks the column and y the row. For example, With(3, 3, "O")
        // turns "3 4 3 4 3 4 3" into "3 4 3 O 3 4 3".
        string[] cells = board[y].Split(' ');
        cells[x] = code;
        board[y] = string.Join(" ", cells);
        return board;
    }

    static string Mission(int index) { return PUIManager.Inst.hudMission.lbMission[index].text; }

    [Fact]
    public void AMatchNextToZombiesHitsThemAndOneWithNoHitsLeftIsClearedAndCounted()
    {
        // Z2 at (2, 3) and Z1 at (4, 3) sit just below the match cells (2, 2) and (4, 2). The
        // mission label counts both at the start.
        BoardTests.Start(3, With(4, 3, "Z1", With(2, 3, "Z2")));
        PBlockItem strong = BoardTests.Board.FindSlot(2, 3).item, weak = BoardTests.Board.FindSlot(4, 3).item;
        Assert.Equal("Zombies x2", Mission(1));

        HashSet<PBlockItem> matched = BoardTests.Drag(3, 1, 0, 1);

        // The zombie with two hits drops to one and stays a zombie. The one-hit zombie is cleared
        // with the match, leaves one zombie on the board, and lowers the mission to one.
        Assert.Equal(1, strong.count);
        Assert.Equal(PMapData.E_TYPE.ZOMBIE, strong.mapType);
        Assert.Contains(weak, matched);
        Assert.Single(BoardTests.Pieces(p => p.mapType == PMapData.E_TYPE.ZOMBIE));
        Assert.Equal("Zombies x1", Mission(1));
    }

    [Fact]
    public void AHitSeedBottleSowsOneToThreeSeeds()
    {
        // The bottle at (3, 3) is directly below the match cell (3, 2).
        BoardTests.Start(3, With(3, 3, "O"));

        BoardTests.Drag(3, 1, 0, 1);

        Assert.InRange(BoardTests.Pieces(p => p.mapType == PMapData.E_TYPE.SEED).Count, 1, 3);
        Assert.Single(BoardTests.Pieces(p => p.mapType == PMapData.E_TYPE.SEED_BOTTLE));
    }

    [Fact]
    public void AHitVirusBottleInfectsAPetNextToItThatStaysOnTheBoard()
    {
        // The infected pet is picked at random, so the same board is played under eight seeds.
        // Each seed is set after the board is built.
        for (int seed = 1; seed <= 8; ++seed)
        {
            BoardTests.Start(3, With(3, 3, "Q"));
            Engine.Seed(seed);

            BoardTests.Drag(3, 1, 0, 1);   // the match at (2..4, 2) is next to the bottle

            // The virus must lie within one cell of the bottle at (3, 3), diagonals included.
            Assert.Contains(BoardTests.Pieces(p => p.mapType == PMapData.E_TYPE.VIRUS), p => System.Math.Abs(p.slot.x - 3) <= 1 && System.Math.Abs(p.slot.y - 3) <= 1);
        }
    }

    [Fact]
    public void ACarrotReachingTheBottomCountsForItsMission()
    {
        // Swapping (2, 5) down makes 2 2 2 at (1..3, 6), under the carrot at (1, 5).
        BoardTests.Start(3, With(2, 5, "2", With(1, 5, "C")));
        // The label asks for two carrots while the board holds one, so clearing that one must
        // bring it to one.
        Assert.Equal("Carrots x2", Mission(0));

        BoardTests.Drag(2, 5, 0, 1);

        Assert.Equal("Carrots x1", Mission(0));
        // Row 6 is the bottom row, and a carrot that reached it must have been taken off the
        // board.
        Assert.DoesNotContain(BoardTests.Pieces(p => p.mapType == PMapData.E_TYPE.CARROT), p => p.slot.y == 6);
    }

    [Fact]
    public void AUnicornSwappedWithACarrotIsRefusedAndSwappedBack()
    {
        // The unicorn is at (0, 1) and the carrot just to its right at (1, 1). The drag tries to
        // swap them.
        BoardTests.Start(3, With(1, 1, "C", With(0, 1, "U0")));
        PBlockItem unicorn = BoardTests.Board.FindSlot(0, 1).item, carrot = BoardTests.Board.FindSlot(1, 1).item;

        BoardTests.Drag(0, 1, 1, 0);

        Assert.Same(unicorn, BoardTests.Board.FindSlot(0, 1).item);
        Assert.Same(carrot, BoardTests.Board.FindSlot(1, 1).item);
        // The move limit is still the map's limit, so a refused swap costs no move.
        Assert.Equal(BoardTests.Board.map.limit, BoardTests.Play.moveLimit);
    }

    [Fact]
    public void ABombAtOneTurnFailsTheLevelAfterTheNextSwap()
    {
        // The bomb at (0, 5) has one turn left, so any completed swap runs it out.
        BoardTests.Start(3, With(0, 5, "T1"));

        BoardTests.Drag(3, 1, 0, 1);
        Engine.Run(1f);

        Assert.Equal(PPlayManager.E_STATE.Failure, BoardTests.Play.state);
        Assert.True(PUIManager.Inst.uiPopupLevelFail.gameObject.activeSelf);
        // The failure shows the level-fail popup, not the out-of-moves popup.
        Assert.False(PUIManager.Inst.uiPopupOutOfMoves.gameObject.activeSelf);
    }
}
