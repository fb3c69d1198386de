/*
 * Builds scene Map as the player does and drives it by tapping stage and world objects or calling
 * popup handlers. StartMap gives each test a fresh prefs folder, loads Intro and the stored
 * progress, turns nextPopup off, lets the test adjust the map manager, and only then loads Map, so
 * the map draws the adjusted state. Tap sends OnClick to a named object and runs half a second for
 * its popup or movement. FirstClear puts the manager in the state a first clear leaves behind, so
 * loading Map brings up the popups that follow a clear.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The world map, in scene Map as the player builds it: stages, the level popup, locked and reward stages, worlds.</summary>
public class WorldMapTests
{
    static void Load(string scene)
    {
        TestSupport.LoadScene(scene);
    }

    /// <summary>A new player's progress (Intro loads it only on its first run), changed by setup, then the map.</summary>
    static PWorldMapManager StartMap(Action<PWorldMapManager> setup)
    {
        TestSupport.FreshPrefs();
        Load("Intro");
        PStorage.Inst.Load();
        PWorldMapManager map = PWorldMapManager.Inst;
        // Map then opens without the after-clear popups unless setup turns them back on, as
        // FirstClear does.
        map.nextPopup = false;
        setup(map);
        Load("Map");
        return map;
    }

    static void Tap(string name)
    {
        // SendMessage calls OnClick on every component of the object that has one.
        GameObject.Find(name).SendMessage("OnClick");
        Engine.Run(0.5f);
    }

    [Fact]
    public void AnOpenStageOpensItsLevelPopupAndPlaySpendsAHeartForThatStage()
    {
        // nowStageIndex counts from 0, so 2 makes stage 3 the current stage.
        PWorldMapManager map = StartMap(m => m.nowStageIndex = 2);
        PUIPopupLevel popup = PWorldMapUIManager.Inst.uiPopupLevel;

        Tap("Stage-4");
        // Stage 4 is past the current stage, so tapping it opens nothing, and the navi marker sits
        // on Stage-3.
        Assert.False(popup.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Map-1(Clone)/Stage-3/Navi(Clone)"));
        Tap("Stage-3");
        Assert.True(popup.gameObject.activeSelf);
        Assert.Equal("Level 3", popup.lbLevel.text);

        popup.OnPlay();
        Engine.Step();
        Assert.Equal(PConfig.INIT_HEART - 1, PUserManager.Inst.Heart);
        // playStageIndex also counts from 0, so 2 is the stage whose popup was played.
        Assert.Equal(2, map.playStageIndex);
        Assert.False(PGameEventManager.Inst.CheckStrawBerryLevel);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void WithNoHeartsPlayOpensTheHeartShopAndTheHeartEventSpendsNone()
    {
        StartMap(m => { });
        PUserManager.Inst.Heart = 0;
        Tap("Stage-1");
        PUIPopupLevel popup = PWorldMapUIManager.Inst.uiPopupLevel;

        popup.OnPlay();
        Engine.Step();
        Assert.True(PWorldMapUIManager.Inst.uiPopupHeartShop.gameObject.activeSelf);
        // With no hearts, Play opens the heart shop and the scene stays Map.
        Assert.Equal("Map", SceneManager.GetActiveScene().name);

        PWorldMapUIManager.Inst.uiPopupHeartShop.OnClose();
        PUserManager.Inst.Heart = 2;
        PGameEventManager.Inst.HeratEvent.OnHeart = true;
        popup.OnPlay();
        // The event flag is turned off right after the call so it does not carry over. The scene
        // change still happens on the following Step.
        PGameEventManager.Inst.HeratEvent.OnHeart = false;
        Engine.Step();
        // With the heart event on, the level starts without spending either of the two hearts.
        Assert.Equal(2, PUserManager.Inst.Heart);
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ALockedStageUnlocksForBerriesAndRefusesWhenShort()
    {
        // Stage 7 is world 2's locked stage.
        PWorldMapManager map = StartMap(m => { m.nowStageIndex = 6; m.worldMapID = 2; });
        // One berry short of the unlock price.
        PUserManager.Inst.Berry = PConfig.UNLOCK_STAGE_BERRY - 1;
        Tap("Stage-7");
        PUIPopupLevelLocked locked = PWorldMapUIManager.Inst.uiPopupLevelLocked;
        Assert.True(locked.gameObject.activeSelf);
        Assert.False(PWorldMapUIManager.Inst.uiPopupLevel.gameObject.activeSelf);

        locked.OnUnlock();
        Assert.True(PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.gameObject.activeSelf);
        Assert.Equal(PConfig.UNLOCK_STAGE_BERRY - 1, PUserManager.Inst.Berry);
        // The refusal opens the not-enough-berries notice and changes neither the berries nor the
        // current stage.
        Assert.Equal(6, map.nowStageIndex);

        PUserManager.Inst.Berry = PConfig.UNLOCK_STAGE_BERRY + 5;
        locked.OnUnlock();
        Engine.Run(3f);
        // The unlock spends exactly its price, leaving the 5 extra berries.
        Assert.Equal(5, PUserManager.Inst.Berry);
        // Unlocking counts stage 7 as cleared once and moves the current stage to stage 8. The
        // three seconds let the navi finish moving onto Stage-8 and remove the lock decoration.
        Assert.Equal(7, map.nowStageIndex);
        Assert.Equal(1, map.GetStageClearCount(7));
        Assert.False(map.naviMoving);
        Assert.NotNull(GameObject.Find("Map-2(Clone)/Stage-8/Navi(Clone)"));
        Assert.Null(GameObject.Find("Stage-7/Stage Lock (Deco)"));
    }

    [Fact]
    public void TheNaviPopupChangesWorldAndTheOtherWorldsStagesShow()
    {
        PWorldMapManager map = StartMap(m => { });
        PUIPopupWorldNavi navi = PWorldMapUIManager.Inst.uiPopupWorldNavi;
        navi.gameObject.SetActive(true);
        // On world 1 the popup's first marker position holds one child.
        Assert.Equal(1, navi.tmMarkerPos[0].childCount);

        Tap("World-2");
        Assert.Equal(2, map.worldMapID);
        Assert.False(navi.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Map-2(Clone)/Stage-6"));
        Assert.NotNull(GameObject.Find("Map-2(Clone)/Stage-8"));
        Assert.Null(GameObject.Find("Stage-1"));
        // After the change, only world 2's stages exist, and the navi marker is not on Stage-6.
        Assert.Null(GameObject.Find("Stage-6/Navi(Clone)"));
    }

    /// <summary>What PUIPopupLevelClear records for a first clear that opens the next stage, and its OnNextLevel.</summary>
    static void FirstClear(PWorldMapManager map, int stageIndex)
    {
        // The cleared stage is the one last played. The current stage moves one past it, and grade
        // 3 and one clear are recorded under its stage ID.
        map.playStageIndex = stageIndex;
        map.nowStageIndex = stageIndex + 1;
        map.UpdateStageClearGrade(map.GetStageID(stageIndex), 3);
        map.AddStageClearCount(map.GetStageID(stageIndex));
        // Setting nextPopup makes the next Map load show what follows a clear.
        map.nextPopup = true;
    }

    [Fact]
    public void ADailyGiftADayFillsAWeekOfSevenAndTheNextDayStartsANewWeek()
    {
        StartMap(m => { });
        PUserManager user = PUserManager.Inst;
        for (int day = 1; day <= 15; ++day)
        {
            PWorldMapUIManager.Inst.uiPopupDailyGift.gameObject.SetActive(true);   // one gift for the day
            // The count rises by one a day and goes back to one after seven. For example, day 8
            // gives (8 - 1) % 7 + 1 = 1.
            Assert.Equal((day - 1) % 7 + 1, user.listDailyGiftStatus.Count);
            PWorldMapUIManager.Inst.uiPopupDailyGift.OnClose();
            user.StrDailyGift = DateTime.Now.AddDays(-1).AddMinutes(-1).ToString();   // a day later
        }
    }

    [Fact]
    public void AFirstClearOffersTheRewardAndTheNextWorldAndAtTheEndTheMaxClear()
    {
        // Stage 5 ends world 1 and is a reward stage: three clovers in the RewardLevel table.
        PWorldMapManager map = StartMap(m => FirstClear(m, 4));
        PWorldMapUIManager ui = PWorldMapUIManager.Inst;
        Assert.True(ui.uiPopupLevelReward.gameObject.activeSelf);
        // The reward popup shows the three clovers first, and the next-world popup waits behind
        // it.
        Assert.Equal("x3", ui.uiPopupLevelReward.lbCount.text);
        Assert.False(ui.uiPopupWorldMapNext.gameObject.activeSelf);
        PMailBoxManager.Inst.Save(false);
        // The reward is sent as a single mail, which is saved as one entry.
        Assert.Equal(new[] { "5&7&3" }, GCryptPlayerPrefs.GetList("pvz_mail_list").ToArray());

        ui.uiPopupLevelReward.OnClose();
        Engine.Run(0.5f);
        // Closing the reward brings up the next-world popup and uses up nextPopup.
        Assert.True(ui.uiPopupWorldMapNext.gameObject.activeSelf);
        Assert.False(ui.uiPopupLevelMaxClear.gameObject.activeSelf);
        Assert.False(map.nextPopup);

        // Here stage 8 on world 2 is cleared. The test expects the max-clear popup for it instead
        // of a next world.
        StartMap(m => { m.worldMapID = 2; FirstClear(m, 7); });
        Assert.True(ui.uiPopupLevelMaxClear.gameObject.activeSelf);
        Assert.False(ui.uiPopupWorldMapNext.gameObject.activeSelf);
    }
}
