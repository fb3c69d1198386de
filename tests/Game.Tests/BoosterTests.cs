/*
 * Checks the level HUD's booster slots on stage 1. Start resets saved data, fixes the seed, starts
 * the stage and repaints all 36 slots as pets from the NoMove rows. A slot is tapped by sending
 * OnClickItem to the HUD object named after the booster type. Press taps board pieces without a
 * drag, then steps frames until play is idle, collecting the pieces flagged aniMatch. The tests
 * cover each booster's effect, the amounts owned, the choice popup, and buying a pack when none is
 * owned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using E_TYPE = PItemManager.E_TYPE;

/// <summary>The level HUD's booster slots, using a booster on the board and buying one.</summary>
public class BoosterTests
{
    // No three in a row and no swap that makes one.
    static readonly string[] NoMove = { "1 2 1 2 1 2", "3 4 3 4 3 4", "1 2 1 2 1 2", "3 4 3 4 3 4", "1 2 1 2 1 2", "3 4 3 4 3 4" };

    static PBlockManager Board { get { return PBlockManager.Inst; } }

    /// <summary>A new player idle on stage 1, the board set to NoMove.</summary>
    static void Start()
    {
        TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        Engine.Seed(7);
        TestSupport.PlayStage(1);
        for (int y = 0; y < 6; ++y)
            for (int x = 0; x < 6; ++x)
                Board.FindSlot(x, y).item.Change(PMapData.E_TYPE.PET, NoMove[y][x * 2] - '0');
    }

    /// <summary>
    /// GameObject.Find returns null when no object has that name, so a missing slot fails the test
    /// with a null reference.
    /// </summary>
    static void TapSlot(E_TYPE type) { GameObject.Find("ItemSlot-" + type).SendMessage("OnClickItem"); }

    /// <summary>A finger on the pieces of these slots, then frames until play is idle again; the pieces matched on the way.</summary>
    static HashSet<PBlockItem> Press(params PBlockSlot[] slots)
    {
        foreach (PBlockSlot slot in slots)
        {
            // The press and release come with no OnDrag between them, so each piece is tapped, not
            // swapped.
            slot.item.gameObject.SendMessage("OnPress", true);
            slot.item.gameObject.SendMessage("OnPress", false);
        }
        HashSet<PBlockItem> matched = new HashSet<PBlockItem>();
        // At least 30 frames run, so play that still reads Idle before the booster acts does not
        // end the wait. After that the loop runs until Idle, for at most 3600 frames.
        for (int i = 0; i < 3600 && (i < 30 || PPlayManager.Inst.state != PPlayManager.E_STATE.Idle); ++i)
        {
            Engine.Step();
            foreach (PBlockSlot slot in Board.slots)
                if (slot.item != null && slot.item.aniMatch) matched.Add(slot.item);
        }
        return matched;
    }

    [Theory]
    [InlineData(E_TYPE.PetDelete)]
    [InlineData(E_TYPE.Cross)]
    [InlineData(E_TYPE.Bomb)]
    [InlineData(E_TYPE.Unicorn)]
    public void ABoosterOnAChosenPieceDeletesWhatItsNameSaysAndTakesOne(E_TYPE type)
    {
        Start();
        PItemManager.Inst.Add(type, 2);
        PBlockSlot target = Board.FindSlot(3, 3);
        // The area expected around (3, 3) is the piece alone, its row and column, the 3 x 3 block
        // around it, or every piece of its colour.
        Func<PBlockSlot, bool> hit = type == E_TYPE.PetDelete ? s => s == target
            : type == E_TYPE.Cross ? s => s.x == 3 || s.y == 3
            : type == E_TYPE.Bomb ? s => Math.Abs(s.x - 3) <= 1 && Math.Abs(s.y - 3) <= 1
            : s => s.item.value == target.item.value;
        List<PBlockItem> expected = new List<PBlockItem>();
        foreach (PBlockSlot slot in Board.slots)
            if (hit(slot) && (slot != target || type != E_TYPE.Unicorn)) expected.Add(slot.item);
        PBlockItem chosen = target.item;

        TapSlot(type);
        Assert.True(PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf);
        HashSet<PBlockItem> matched = Press(target);

        Assert.All(expected, piece => Assert.Contains(piece, matched));
        Assert.NotSame(chosen, target.item);
        Assert.Equal(1, PItemManager.Inst.GetAmount(type));
        Assert.False(PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf);
    }

    [Fact]
    public void ChangePosSwapsTheTwoChosenPieces()
    {
        Start();
        PItemManager.Inst.Add(E_TYPE.ChangePos, 1);
        PBlockSlot a = Board.FindSlot(0, 0), b = Board.FindSlot(5, 5);
        PBlockItem pieceA = a.item, pieceB = b.item;

        TapSlot(E_TYPE.ChangePos);
        Press(a);
        Assert.Equal(PPlayManager.E_STATE.Idle, PPlayManager.Inst.state);   // one pick waits for the second
        Assert.True(a.fxWarp);
        Press(b);

        Assert.Same(pieceB, a.item);
        Assert.Same(pieceA, b.item);
        Assert.Same(b, pieceA.slot);
        // The swap takes effect at once: the pieces trade slots, each sits at its new slot's
        // cached position, and both warp marks are cleared.
        Assert.Equal(b.tmCache.localPosition, pieceA.transform.localPosition);
        Assert.False(a.fxWarp || b.fxWarp);
        Assert.Equal(0, PItemManager.Inst.GetAmount(E_TYPE.ChangePos));
    }

    [Fact]
    public void MoveIncAddsItsMovesAtOnce()
    {
        Start();
        PItemManager.Inst.Add(E_TYPE.MoveInc, 1);

        TapSlot(E_TYPE.MoveInc);
        Engine.Run(1f);

        Assert.Equal(Board.map.limit + PConfig.BOOSTER_MOVE_INC, PPlayManager.Inst.moveLimit);
        Assert.Equal(0, PItemManager.Inst.GetAmount(E_TYPE.MoveInc));
        Assert.False(PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf);
    }

    [Fact]
    public void TheSlotWaitsForIdlePlayAndASecondTapClosesTheChoice()
    {
        TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        // Level is opened directly with playStageIndex 0 rather than through PlayStage, so play is
        // caught while still in Start.
        if (!PGameEventManager.IsValid()) TestSupport.LoadScene("Intro");
        PItemManager.Inst.Add(E_TYPE.MoveInc, 1);
        PItemManager.Inst.Add(E_TYPE.Bomb, 1);
        PWorldMapManager.Inst.playStageIndex = 0;
        TestSupport.LoadScene("Level");
        Assert.Equal(PPlayManager.E_STATE.Start, PPlayManager.Inst.state);   // the mission popup is up

        TapSlot(E_TYPE.MoveInc);
        TapSlot(E_TYPE.Bomb);
        // While play is not idle the taps do nothing: MoveInc is still owned and no choice popup
        // has opened.
        Engine.Run(1f);
        Assert.Equal(1, PItemManager.Inst.GetAmount(E_TYPE.MoveInc));
        Assert.False(PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf);

        TestSupport.RunUntilIdle();
        TapSlot(E_TYPE.Bomb);
        Assert.True(PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf);
        // A second tap on the same slot closes the choice. Two frames pass before the check, and
        // the bomb is not spent.
        TapSlot(E_TYPE.Bomb);
        Engine.Step();
        Engine.Step();
        Assert.False(PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf);
        Assert.Equal(1, PItemManager.Inst.GetAmount(E_TYPE.Bomb));
    }

    [Fact]
    public void WithNoneOwnedTheSlotSellsThePackForBerriesOrShowsTheShortage()
    {
        Start();
        PBooster data = PCsvManager.Inst.csvBooster.Get(E_TYPE.Unicorn);
        PUIPopupBossterPurchase shop = PUIManager.Inst.uiPopupBossterPurchase;
        // One berry short: buying closes the shop, raises the not-enough-berry popup, and leaves
        // berries and amount as they were.
        PUserManager.Inst.Berry = data.price - 1;

        TapSlot(E_TYPE.Unicorn);
        Assert.True(shop.gameObject.activeSelf);
        shop.OnClickBuy();
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.gameObject.activeSelf);
        Assert.Equal((data.price - 1, 0), (PUserManager.Inst.Berry, PItemManager.Inst.GetAmount(E_TYPE.Unicorn)));
        PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.OnClick();

        // With exactly the price, buying spends every berry, adds the pack's count, and the slot's
        // label shows that count.
        PUserManager.Inst.Berry = data.price;
        TapSlot(E_TYPE.Unicorn);
        shop.OnClickBuy();
        Assert.Equal((0, data.count), (PUserManager.Inst.Berry, PItemManager.Inst.GetAmount(E_TYPE.Unicorn)));
        Assert.Equal(data.count.ToString(), GameObject.Find("ItemSlot-Unicorn").GetComponent<PUIItemSlot>().uiLabelAmount.text);
        TapSlot(E_TYPE.Unicorn);   // now owned: the choice popup, not the shop
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(PUIManager.Inst.uiPopupBoosterChoice.gameObject.activeSelf);
    }
}
