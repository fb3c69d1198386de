/*
 * Plays level endings in scene Level for a new player. Begin resets prefs, loads storage and plays
 * a stage through TestSupport.PlayStage. Tests then call the clear, fail, package, shop and
 * tutorial handlers directly. Asserts read rewards and progress from PUserManager,
 * PWorldMapManager and PGameEventManager, and scene changes from the active scene after stepping
 * the engine. Some tests finish with a back-key press to show which popup, if any, is still on the
 * stack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The end of a level (clear, fail, restart, packages), its tutorial and its back key, in scene Level as the player runs it.</summary>
public class LevelEndTests
{
    static PUserManager User { get { return PUserManager.Inst; } }
    static PWorldMapManager Map { get { return PWorldMapManager.Inst; } }

    /// <summary>A new player playing the stage (play waits for the player, or a minute).</summary>
    static void Begin(int stageID)
    {
        TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        TestSupport.PlayStage(stageID);
    }

    [Fact]
    public void AThreeStarFirstClearPaysAsInitSaysAndClearsAgainPayOnlyWhatInitPaysAgain()
    {
        Begin(1);
        PUIPopupLevelClear clear = PUIManager.Inst.uiPopupLevelClear;
        // Starting values are read first so that rewards are checked as differences.
        int heart = User.Heart, clover = User.Clover, flower = PGameEventManager.Inst.GetFlower, levelClear = PGameEventManager.Inst.LevelClear;

        // A first three-star clear gives grade 3, one clear, the map index moved to 1, two
        // clovers, a heart and a flower.
        clear.Init(1, 2000, 3);
        Engine.Run(1f);
        Assert.Equal(3, Map.GetStageClearGrade(1));
        Assert.Equal(1, Map.GetStageClearCount(1));
        Assert.Equal(1, Map.nowStageIndex);
        Assert.Equal(clover + 2, User.Clover);
        Assert.Equal(heart + 1, User.Heart);
        Assert.Equal(flower + 1, PGameEventManager.Inst.GetFlower);
        // Three stars fill between 3×3/50 = 0.18 and 3×5/50 = 0.30 of the gauge, with a margin on
        // each side.
        Assert.InRange(User.NutPoint, 0.17f, 0.31f);   // 3 stars fill 3 x (3 to 5) / 50 of the chestnut gauge

        clear.Init(1, 1000, 2);   // a lower grade: the best stays, one clover
        // The third clear pays 2 more clovers: 2 + 1 + 2 = 5 in all, and the clear-reward panel
        // shows.
        clear.Init(1, 2000, 3);
        Assert.Equal(clover + 5, User.Clover);
        Assert.True(clear.goClearReward.activeSelf);
        clear.Init(1, 2000, 3);   // from the fourth clear on, no clovers
        Assert.Equal(clover + 5, User.Clover);
        // Once clears stop paying, the reward notice is shown.
        Assert.True(clear.goRewardNotice.activeSelf);
        Assert.Equal(3, Map.GetStageClearGrade(1));
        Assert.Equal(4, Map.GetStageClearCount(1));
        Assert.Equal(1, Map.nowStageIndex);
        // Replays add no flower, and the level-clear event count moves only once.
        Assert.Equal(flower + 1, PGameEventManager.Inst.GetFlower);
        Assert.Equal(levelClear + 1, PGameEventManager.Inst.LevelClear);   // the event counts a level's first clear only
    }

    [Fact]
    public void LeavingALevelGoesThroughAdmobToTheMap()
    {
        Begin(1);
        PUIManager.Inst.uiPopupLevelFail.Show();
        // Closing the fail popup marks the stage failed and leaves through Admob.
        PUIManager.Inst.uiPopupLevelFail.OnClose();
        Assert.True(User.StageFailed);
        // One step reaches Admob; one second of game time then reaches Map.
        Engine.Step();
        Assert.Equal("Admob", SceneManager.GetActiveScene().name);
        Engine.Run(1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);

        TestSupport.PlayStage(1);
        PUIManager.Inst.uiPopupLevelClear.Init(1, 2000, 3);
        // Going to the next level after a clear takes the same route and clears StageFailed.
        PUIManager.Inst.uiPopupLevelClear.OnNextLevel();
        Assert.False(User.StageFailed);
        Engine.Step();
        Assert.Equal("Admob", SceneManager.GetActiveScene().name);
        Engine.Run(1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RestartWithNoHeartsOpensTheHeartShopAndRestartsAfterBuying()
    {
        Begin(1);
        PUIPopupLevelFail fail = PUIManager.Inst.uiPopupLevelFail;
        // The score is set so the restart can be seen resetting it to 0.
        PPlayManager.Inst.score = 500;
        fail.Show();
        User.Heart = 0;
        // 143 berries fail to buy hearts while 144 succeed, so the purchase costs exactly 144.
        User.Berry = 143;

        fail.OnRestart();   // too few berries: the notice, then the fail popup again
        PUIPopupHeartShop shop = PWorldMapUIManager.Inst.uiPopupHeartShop;
        Assert.True(shop.gameObject.activeSelf);
        shop.OnBuy();
        Assert.True(PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.gameObject.activeSelf);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.False(PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.gameObject.activeSelf);
        Assert.True(fail.gameObject.activeSelf);
        Assert.Equal(0, User.Heart);

        User.Berry = 144;
        fail.OnRestart();
        shop.OnBuy();
        TestSupport.RunUntilIdle();

        // The purchase gives seven hearts and restarts the level: the fail popup closes, play is
        // Idle and the score is 0.
        Assert.Equal(7, User.Heart);
        Assert.False(fail.gameObject.activeSelf);
        Assert.Equal(PPlayManager.E_STATE.Idle, PPlayManager.Inst.state);
        Assert.Equal(0, PPlayManager.Inst.score);
        Engine.PressKey(KeyCode.Escape);   // no popup is left open
        Engine.Run(0.1f);
        Assert.True(PUIManager.Inst.uiPopupOption.gameObject.activeSelf);
    }

    [Fact]
    public void APackageBuysItsContentWithBerriesAndTooFewBerriesOpenTheNotice()
    {
        Begin(1);
        PUIPopupLevelClear clear = PUIManager.Inst.uiPopupLevelClear;
        int snatch = PItemManager.Inst.GetAmount(PItemManager.E_TYPE.PetDelete);

        clear.OnPackageGood1();
        PUIPopupPackagePurchase package = PUIManager.Inst.uiPopupPackagePurchase;
        Assert.Equal("Pet Snatch x2, Swap x2, High Five x2", package.lbContent.text);
        package.OnBuy();
        Assert.Equal(PConfig.INIT_BERRY - 30, User.Berry);
        // The package's Pet Snatch x2 adds two PetDelete items, and it cost 30 berries.
        Assert.Equal(snatch + 2, PItemManager.Inst.GetAmount(PItemManager.E_TYPE.PetDelete));
        // The level's item slot label shows the new amount as well.
        Assert.Equal((snatch + 2).ToString(), GameObject.Find("ItemSlot-PetDelete").GetComponent<PUIItemSlot>().uiLabelAmount.text);
        Assert.False(package.gameObject.activeSelf);

        clear.OnPackageGood2();
        Assert.False(package.gameObject.activeSelf);
        // With INIT_BERRY - 30 = 20 berries left, 34 more are needed, so package 2 costs 54. Its
        // purchase popup never opens and no berries are taken.
        Assert.Equal("You have 20 berries: 34 more are needed.", PUIManager.Inst.uiPopupNotEnoughBerryForShop.lbDesc.text);
        Assert.Equal(PConfig.INIT_BERRY - 30, User.Berry);
    }

    [Fact]
    public void ATutorialStageShowsItsTutorialOnceAndPlayWaitsUntilItIsClosed()
    {
        Begin(2);   // runs a minute with the tutorial open
        PUIPopupTutorial tutorial = Object.FindObjectOfType<PUIPopupTutorial>();
        Assert.True(tutorial.gameObject.activeSelf);
        Assert.False(PUIManager.Inst.uiPopupMission.gameObject.activeSelf);
        // Play stays in Start, and the mission popup stays hidden, while the tutorial is open.
        Assert.Equal(PPlayManager.E_STATE.Start, PPlayManager.Inst.state);

        // The back key closes the tutorial and play moves on to Idle.
        Engine.PressKey(KeyCode.Escape);
        TestSupport.RunUntilIdle();
        Assert.False(tutorial.gameObject.activeSelf);
        Assert.Equal(PPlayManager.E_STATE.Idle, PPlayManager.Inst.state);

        // A second play of stage 2 shows no tutorial and goes straight to Idle.
        TestSupport.PlayStage(2);
        Assert.Null(Object.FindObjectOfType<PUIPopupTutorial>());
        Assert.Equal(PPlayManager.E_STATE.Idle, PPlayManager.Inst.state);
    }

    [Fact]
    public void AfterPopupsLeftOpenOnTheMapTheBackKeyInALevelOpensItsOptions()
    {
        TestSupport.FreshPrefs();
        TestSupport.LoadScene("Intro");
        PStorage.Inst.Load();
        TestSupport.LoadScene("Map");
        // The world navigation popup is left open on the map before the level starts.
        PWorldMapUIManager.Inst.uiPopupWorldNavi.gameObject.SetActive(true);
        PUIPopupLevel level = PWorldMapUIManager.Inst.uiPopupLevel;
        level.Init(1, 0, false);
        // The stage 1 target shows with a thousands separator.
        Assert.Equal("Target 10,000", level.lbTarget.text);
        level.OnPlay();
        Engine.Step();
        TestSupport.RunUntilIdle();

        // Popups left open on the map don't take the back key in Level; the first press opens the
        // options.
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        PUIPopupAppOption option = PUIManager.Inst.uiPopupOption;
        Assert.True(option.gameObject.activeSelf);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.False(option.gameObject.activeSelf);
        // The HUD option button opens the same options popup.
        Object.FindObjectOfType<PHudOption>().OnClick();
        Assert.True(option.gameObject.activeSelf);
    }
}
