/*
 * Drives stage 1 of the match-3 board through whole turns and checks what each turn leaves behind.
 * Each test resets saved data, fixes the random seed, starts the stage and then overwrites chosen
 * slots from row strings. A swap is sent to a piece as press, drag and release messages. Frames
 * are then stepped until play settles, and every piece seen flagged aniMatch along the way is
 * recorded. The assertions read score, moves left, special pieces, popups and stage results from
 * the managers' singletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Match-3 play on stage 1 (6x6, four colours), driven by frames through PPlayManager as scene Level runs it.</summary>
public class BoardTests
{
    // No three in a row and no swap that makes one.
    static readonly string[] NoMove = { "1 2 1 2 1 2", "3 4 3 4 3 4", "1 2 1 2 1 2", "3 4 3 4 3 4", "1 2 1 2 1 2", "3 4 3 4 3 4" };

    internal static PBlockManager Board { get { return PBlockManager.Inst; } }
    internal static PPlayManager Play { get { return PPlayManager.Inst; } }

    /// <summary>A new player on the stage, idle, with the board set to the given rows, in the level files'
    /// codes ("x" and "." leave the slot as it is; an obstacle's number is its hits or turns, "T" a bomb of no colour).</summary>
    internal static void Start(int stage, params string[] rows)
    {
        // Prefs are reset before PStorage loads, so the load reads the reset prefs rather than
        // whatever an earlier test saved.
        TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        // A fixed seed makes the stage's random choices repeat from run to run, so each test sees
        // the same boards.
        Engine.Seed(7);
        TestSupport.PlayStage(stage);
        Assert.Equal(PPlayManager.E_STATE.Idle, Play.state);
        for (int y = 0; y < rows.Length; ++y)
        {
            string[] cells = rows[y].Split(' ');
            for (int x = 0; x < cells.Length; ++x)
            {
                if (cells[x] == "x" || cells[x] == ".") continue;
                PMapData.E_TYPE type = PMapData.E_TYPE.PET;
                // A cell that starts with a digit matches no case and stays a PET of that colour;
                // a letter picks the piece kind, and any digits after it are its number.
                switch (cells[x][0])
                {
                    case 'H': type = PMapData.E_TYPE.Special_Horz; break;
                    case 'U': type = PMapData.E_TYPE.Special_Unicorn; break;
                    case 'C': type = PMapData.E_TYPE.CARROT; break;
                    case 'O': type = PMapData.E_TYPE.SEED_BOTTLE; break;
                    case 'Q': type = PMapData.E_TYPE.VIRUS_BOTTLE; break;
                    case 'Z': type = PMapData.E_TYPE.ZOMBIE; break;
                    case 'T': type = PMapData.E_TYPE.BOMB; break;
                }
                // The leading "0" lets a bare letter parse: "H1" trims to "1" and gives 1, "T"
                // trims to "" and "0" gives 0, and "3" becomes "03", which is 3.
                int number = int.Parse("0" + cells[x].TrimStart('H', 'U', 'C', 'O', 'Q', 'Z', 'T'));
                PBlockItem item = Board.FindSlot(x, y).item;
                // Zombies and bombs get value 0, so they carry no colour; every other kind takes
                // the number as its value. The next line also puts the number into count, for
                // every kind.
                item.Change(type, type == PMapData.E_TYPE.ZOMBIE || type == PMapData.E_TYPE.BOMB ? 0 : number);
                item.count = number;
            }
        }
    }

    static void Start(params string[] rows)
    {
        Start(1, rows);
    }

    /// <summary>Drags the piece at (x, y) towards (x + dx, y + dy) as a finger does, then runs until play is idle
    /// again or the level is won or lost, noting every piece that was matched on the way.</summary>
    internal static HashSet<PBlockItem> Drag(int x, int y, int dx, int dy)
    {
        GameObject item = Board.FindSlot(x, y).item.gameObject;
        item.SendMessage("OnPress", true);
        // Row y grows with the row index while the drag vector's y points the other way, so dy is
        // negated. Scaling by BLOCK_WIDTH makes the drag one slot long: (0, -1) gives (0,
        // BLOCK_WIDTH), a drag towards row y - 1.
        item.SendMessage("OnDrag", new Vector2(dx, -dy) * PConfig.BLOCK_WIDTH);
        item.SendMessage("OnPress", false);
        HashSet<PBlockItem> matched = new HashSet<PBlockItem>();
        for (int i = 0; i < 3600; ++i)
        {
            Engine.Step();
            // Pieces are sampled every frame, because a matched piece may leave its slot before
            // play settles and would be missed by a single look at the end.
            foreach (PBlockSlot slot in Board.slots)
                if (slot != null && slot.item != null && slot.item.aniMatch) matched.Add(slot.item);
            // Idle only counts after the first 31 frames, so a state that still reads Idle before
            // the swap has begun does not end the loop. Success and Failure end it at once.
            if ((Play.state == PPlayManager.E_STATE.Idle && i > 30) || Play.state == PPlayManager.E_STATE.Success || Play.state == PPlayManager.E_STATE.Failure) break;
        }
        return matched;
    }

    internal static List<PBlockItem> Pieces(Func<PBlockItem, bool> which)
    {
        List<PBlockItem> list = new List<PBlockItem>();
        foreach (PBlockSlot slot in Board.slots)
            if (slot != null && slot.item != null && which(slot.item)) list.Add(slot.item);
        return list;
    }

    [Fact]
    public void ASwapThatMakesThreeScoresAndUsesAMove()
    {
        Start(NoMove);
        Board.FindSlot(3, 1).item.Change(PMapData.E_TYPE.PET, 1);   // 1 2 1 [2] 1 2 over 3 4 3 [1] 3 4

        HashSet<PBlockItem> matched = Drag(3, 1, 0, -1);

        Assert.True(matched.Count >= 3);
        // These are lower bounds, since later matches in the same turn may add pieces and score.
        Assert.True(Play.score >= 300);
        Assert.Equal(Board.map.limit - 1, Play.moveLimit);
    }

    [Fact]
    public void ASwapThatMakesNothingSwapsBackAndKeepsTheMove()
    {
        Start(NoMove);
        PBlockItem left = Board.FindSlot(0, 0).item, right = Board.FindSlot(1, 0).item;

        // Swapping the 1 and 2 at the start of row 0 gives 2 1 1 2 in that row and no line of
        // three in either column. The same two pieces must therefore end back in their slots, with
        // no score and no move spent.
        Drag(0, 0, 1, 0);

        Assert.Same(left, Board.FindSlot(0, 0).item);
        Assert.Same(right, Board.FindSlot(1, 0).item);
        Assert.Equal(0, Play.score);
        Assert.Equal(Board.map.limit, Play.moveLimit);
    }

    [Fact]
    public void FourInARowLeavesARocketThatClearsItsRowWhenMatched()
    {
        // Dragging the 1 at (2, 1) up completes 1 1 1 1 in row 0. The rocket is expected in the
        // slot the dragged piece landed in, with colour 1.
        Start("1 1 2 1 3 4", "3 4 1 2 4 3", "2 3 4 3 2 1", "4 2 3 4 1 2", "1 3 2 1 3 4", "2 4 1 2 4 3");
        Drag(2, 1, 0, -1);
        PBlockItem rocket = Board.FindSlot(2, 0).item;
        Assert.Equal(PBlockItem.E_SPECIAL.Horz, rocket.special);
        Assert.Equal(1, rocket.value);

        // The same drag now lines up 1, the colour-1 rocket and 1 at x = 0 to 2, so matching the
        // rocket should clear all of row 0.
        Start("1 H1 2 3 4 2", "3 4 1 2 1 3", "2 3 4 3 2 1", "4 2 3 4 1 2", "1 3 2 1 3 4", "2 4 1 2 4 3");
        List<PBlockItem> row = new List<PBlockItem>();
        for (int x = 0; x < 6; ++x)
            if (x != 2) row.Add(Board.FindSlot(x, 0).item);   // the 2 at (2, 0) is swapped down
        HashSet<PBlockItem> matched = Drag(2, 1, 0, -1);

        Assert.All(row, piece => Assert.Contains(piece, matched));
    }

    [Fact]
    public void AUnicornSwappedWithAPetClearsThatColour()
    {
        Start("U0 2 1 2 1 2", "3 4 3 4 3 4", "1 2 1 2 1 2", "3 4 3 4 3 4", "1 2 1 2 1 2", "3 4 3 4 3 4");
        // Rows 0, 2 and 4 each hold three 2s, which makes nine. They are gathered before the swap
        // moves any of them.
        List<PBlockItem> twos = Pieces(p => p.mapType == PMapData.E_TYPE.PET && p.value == 2);

        HashSet<PBlockItem> matched = Drag(0, 0, 1, 0);

        Assert.Equal(9, twos.Count);
        Assert.All(twos, piece => Assert.Contains(piece, matched));
        Assert.DoesNotContain(Pieces(p => p.special == PBlockItem.E_SPECIAL.Unicorn), p => true);
    }

    [Fact]
    public void ABoardWithNoMoveIsReshuffled()
    {
        Start(NoMove);
        bool notice = false;

        Drag(0, 0, 1, 0);   // nothing matches; back in Idle the board has no move
        // Whether the no-more-match notice was ever shown is latched over 300 frames, since it may
        // be gone again by the end. Afterwards the board must offer a hint and be idle.
        for (int i = 0; i < 300; ++i)
        {
            Engine.Step();
            notice |= PUIManager.Inst.popupNoMoreMatch.activeSelf;
        }

        Assert.True(notice);
        Assert.NotEmpty(Board.SearchHint());
        Assert.Equal(PPlayManager.E_STATE.Idle, Play.state);
    }

    [Fact]
    public void ReachingTheMissionsGoesThroughTheBonusRoundToTheClearPopup()
    {
        Start(NoMove);
        Board.FindSlot(3, 1).item.Change(PMapData.E_TYPE.PET, 1);
        // This counts missionCnt[0] - 1 matches of pet 1, e.g. 9 of 10, so the three 1s of the
        // swap complete the mission.
        for (int i = 1; i < Board.map.missionCnt[0]; ++i) Play.UpdateMission(EMission.Pet1);   // one pet 1 to go
        bool bonus = false;

        Drag(3, 1, 0, -1);
        for (int i = 0; i < 3600 && !PUIManager.Inst.uiPopupLevelClear.gameObject.activeSelf; ++i)
        {
            bonus |= PUIManager.Inst.uiPopupBonus.gameObject.activeSelf;
            Engine.Step();
        }

        Assert.True(bonus);
        Assert.True(PUIManager.Inst.uiPopupLevelClear.gameObject.activeSelf);
        Assert.Equal(0, Play.moveLimit);
        Assert.InRange(PWorldMapManager.Inst.GetStageClearGrade(1), 1, 3);
        Assert.Equal(1, PWorldMapManager.Inst.nowStageIndex);
    }

    [Fact]
    public void OutOfMovesOffersMoreMovesThenTheFailPopup()
    {
        Start(NoMove);
        Board.FindSlot(3, 1).item.Change(PMapData.E_TYPE.PET, 1);
        // One move and exactly the berries for one purchase: the swap spends the last move, and
        // buying the offer empties the berries.
        Play.moveLimit = 1;
        PUserManager.Inst.Berry = PConfig.ADD_MOVE_BERRY;

        Drag(3, 1, 0, -1);
        Assert.True(PUIManager.Inst.uiPopupOutOfMoves.gameObject.activeSelf);
        PUIManager.Inst.uiPopupOutOfMoves.OnBuy();   // play resumes with more moves
        TestSupport.RunUntilIdle();
        Assert.Equal(PConfig.ADD_MOVE, Play.moveLimit);
        Assert.Equal(0, PUserManager.Inst.Berry);

        Play.moveLimit = 1;
        // The first hint holds a valid swap: its first two slots are the piece and its neighbour,
        // so their difference gives the drag direction.
        List<PBlockSlot> hint = Board.SearchHint()[0];
        Drag(hint[0].x, hint[0].y, hint[1].x - hint[0].x, hint[1].y - hint[0].y);
        PUIManager.Inst.uiPopupOutOfMoves.OnBuy();   // no berries left: the notice, and the offer stays
        Assert.True(PUIManager.Inst.uiPopupOutOfMoves.gameObject.activeSelf);
        PUIManager.Inst.uiPopupOutOfMoves.OnClose();
        Engine.Run(0.5f);

        Assert.True(PUIManager.Inst.uiPopupLevelFail.gameObject.activeSelf);
        Assert.Equal(PPlayManager.E_STATE.Failure, Play.state);
    }
}
