/*
 * Drives the lab and the battle zone through their map popups for a new player. NewPlayer resets
 * prefs, loads storage and the map, and clears the back-key stack. LabNode opens the lab popup and
 * finds a node's item by its position. Pass rewinds both tick values of a stored "a|b" entry so
 * timers read as if time had passed. Random results are checked against the same roll replayed
 * from a fixed seed. Saved state is edited between Save and Load so the managers pick it up as if
 * restarted.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>The lab and the battle zone, through their popups as the map opens them.</summary>
public class LabBattleZoneTests
{
    /// <summary>A new player on the map.</summary>
    static void NewPlayer()
    {
        TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        TestSupport.LoadScene("Map");
        PEscapeManager.Inst.Clear();
    }

    static Transform LabNode(int seq)
    {
        PUIPopupLab popup = PWorldMapUIManager.Inst.uiPopupLab;
        popup.gameObject.SetActive(true);
        // Node items are named from 1, so seq 5 finds LabItem-6.
        return popup.transform.Find("Animation/Panel (List)/Grid/LabItem-" + (seq + 1));
    }

    /// <summary>Moves a stored PRemainTime back by that many seconds, as if they had passed.</summary>
    static void Pass(string key, int seconds)
    {
        // Both tick counts move back by seconds × TicksPerSecond. For example, 250 seconds is
        // 2,500,000,000 ticks.
        string[] ticks = GCryptPlayerPrefs.GetString(key, null).Split('|');
        long d = seconds * TimeSpan.TicksPerSecond;
        GCryptPlayerPrefs.SetString(key, (long.Parse(ticks[0]) - d) + "|" + (long.Parse(ticks[1]) - d));
    }

    [Fact]
    public void AnUnlockedNodeResearchesWithItsReminderThenResolvesByASeededRoll()
    {
        NewPlayer();
        PLabManager lab = PLabManager.Inst;
        // Counted first, so the check below allows for reminders that were already scheduled.
        int reminders = NPBinding.NotificationService.ScheduledNotifications.Count;

        // Unlocking node 5 and confirming spends LAB_UNLOCK_BERRY berries, starts its research and
        // schedules one reminder.
        LabNode(5).Find("Lock").GetComponent<PUILabLock>().OnUnlock();
        PWorldMapUIManager.Inst.uiPopupLabUnlockConfirm.OnYes();
        Engine.PressKey(KeyCode.Alpha1);   // the nodes' test keys are off
        Engine.Step();
        Assert.Equal(PConfig.INIT_BERRY - PConfig.LAB_UNLOCK_BERRY, PUserManager.Inst.Berry);
        Assert.Equal(PLabStatus.E_TYPE.PENDING, lab.Get(5).type);
        Assert.Equal(reminders + 1, NPBinding.NotificationService.ScheduledNotifications.Count);

        // Too few berries for the next node: the notice, and the node stays locked.
        LabNode(4).Find("Lock").GetComponent<PUILabLock>().OnUnlock();
        PWorldMapUIManager.Inst.uiPopupLabUnlockConfirm.OnYes();
        Assert.True(PWorldMapUIManager.Inst.uiPopupNotEnoughBerry.gameObject.activeSelf);
        // The failed unlock leaves node 4 locked.
        Assert.True(lab.Get(4).isLock());
        Engine.PressKey(KeyCode.Escape);   // the notice closes, then the lab
        Engine.Run(0.1f);
        Engine.PressKey(KeyCode.Escape);
        Engine.Run(0.1f);
        Assert.False(PWorldMapUIManager.Inst.uiPopupLab.gameObject.activeSelf);

        // The stored expiry has passed; node 5 succeeds one roll in two (Lab.csv).
        lab.GetTimer(5).Attach("1|2");
        // The timer is given "1|2", so its stored expiry has passed. The roll is made once with
        // seed 7 to get the expected result. The seed is then set again so the lab's own roll on
        // this step repeats it.
        Engine.Seed(7);
        // Success when the roll in [0, 100] is at most 50, node 5's rate.
        bool success = UnityEngine.Random.Range(0f, 100f) <= 50f;
        Engine.Seed(7);
        Engine.Step();
        Assert.Equal(success ? PLabStatus.E_TYPE.FINISH : PLabStatus.E_TYPE.FAIL, lab.Get(5).type);
        // The resolved node, finished or failed, counts as one badge.
        Assert.Equal(1, lab.GetBadgeCount());
    }

    [Fact]
    public void ReceivingMailsThePrizeAndRestartsTheNodeAndRetryRestartsAFailedOne()
    {
        NewPlayer();
        PLabManager lab = PLabManager.Inst;
        // Setting the statuses directly skips the research time.
        lab.SetStatus(8, PLabStatus.E_TYPE.FINISH);
        lab.SetStatus(7, PLabStatus.E_TYPE.FAIL);

        // The finish reported the lab achievement; a load's callback already finds the loaded one.
        GVBGameServicesManager services = GVBGameServicesManager.Inst;
        Achievement found = null;
        // The callback runs with the achievement already loaded and returns the same instance a
        // later lookup does.
        services.LoadAchievements(error => found = services.FindAchievement("LabComplete"));
        Assert.NotNull(found);
        Assert.Same(services.FindAchievement("LabComplete"), found);

        // Receiving restarts node 8 with a fresh hour; the range allows up to ten seconds to pass
        // before the check.
        LabNode(8).Find("Release/Laboratory (Finish)").GetComponent<PUILabFinish>().OnReceive();
        Assert.Equal(PLabStatus.E_TYPE.PENDING, lab.Get(8).type);
        Assert.InRange(lab.GetRemainSeconds(8), 3590, 3600);    // Lab.csv: 60 minutes
        PMailBoxManager.Inst.Save(false);
        // The single mail is the prize.
        Assert.Single(GCryptPlayerPrefs.GetList("pvz_mail_list"));

        // Retry restarts the failed node without mail: the list still holds one entry and no badge
        // is left.
        LabNode(7).Find("Release/Laboratory (Fail)").GetComponent<PUILabFail>().OnRetry();
        Assert.Equal(PLabStatus.E_TYPE.PENDING, lab.Get(7).type);
        Assert.Equal(0, lab.GetBadgeCount());
        PMailBoxManager.Inst.Save(false);
        Assert.Single(GCryptPlayerPrefs.GetList("pvz_mail_list"));
    }

    [Fact]
    public void EnteringTheMapAtANodesLevelStartsAndAnnouncesItOnce()
    {
        NewPlayer();
        PWorldMapManager.Inst.nowStageIndex = 3;    // level 4 opens node 0
        SceneManager.LoadScene("Map");
        Engine.Step();
        PUIPopupNotification notice = PWorldMapUIManager.Inst.uiPopupNotification;
        Assert.True(notice.gameObject.activeSelf);
        Assert.Equal(PLabStatus.E_TYPE.PENDING, PLabManager.Inst.Get(0).type);
        Assert.True(PLabManager.Inst.Get(0).isNew);
        // After closing, a second map load neither reopens the notice nor keeps the node marked
        // new.
        notice.OnClose();

        SceneManager.LoadScene("Map");
        Engine.Step();
        Assert.False(notice.gameObject.activeSelf);
        Assert.False(PLabManager.Inst.Get(0).isNew);
        SceneManager.LoadScene("Intro");
        Engine.Step();
    }

    [Fact]
    public void ABattleAddsResultsAndDropsActivityOverTimeAndEndsWithItsTime()
    {
        NewPlayer();
        PBattleZoneManager bz = PBattleZoneManager.Inst;
        PUIPopupBattleZone popup = PWorldMapUIManager.Inst.uiPopupBattleZone;
        popup.gameObject.SetActive(true);
        // OnFight starts a battle; IsPlay stays true until its time runs out.
        popup.OnFight();
        Assert.True(bz.IsPlay);

        // Save, rewind both stored times by 250 seconds, then Load. That is 4 whole minutes for 4
        // results, and 250/120 rounds down to 2 lost points, so activity is 5 - 2 = 3.
        bz.Save(false);
        Pass("pvz_btz_startTime", 250);
        Pass("pvz_btz_timer", 250);
        bz.Load(false);
        Engine.Step();
        Assert.Equal(4, bz.GetStatusCount());   // a result each minute
        Assert.Equal(3, bz.activity);           // a point lost every two minutes
        Assert.Equal(4, popup.grid.transform.childCount);
        Assert.Equal("3/5", popup.bzActivity.lbActivity.text);

        // Activity costs 20 clovers: with 19 nothing changes but the notice.
        PUserManager.Inst.Clover = 19;
        popup.OnActivity();
        Assert.True(PWorldMapUIManager.Inst.uiPopupNotEnoughClover.gameObject.activeSelf);
        Assert.Equal(19, PUserManager.Inst.Clover);
        Assert.Equal(3, bz.activity);
        // With exactly 20 clovers, activity rises from 3 to 4 and the clovers drop to 0.
        PUserManager.Inst.Clover = 20;
        popup.OnActivity();
        Assert.Equal(4, bz.activity);
        Assert.Equal(0, PUserManager.Inst.Clover);

        // Two wins among defeats: both rewards arrive, each through a win node's own view.
        for (int i = 0; i < 4; ++i) { bz.GetStatus(i).isWin = i % 2 == 1; bz.GetStatus(i).type = PItemManager.E_TYPE.Bomb; bz.GetStatus(i).count = 1; }
        // Closing and reopening rebuilds the grid from the edited statuses.
        popup.OnClose();
        popup.gameObject.SetActive(true);
        int bombs = PItemManager.Inst.GetAmount(PItemManager.E_TYPE.Bomb);
        // Each call finds a win view; the asserts show the two calls claim different wins, and
        // claimed results leave the list, 4 → 2.
        popup.grid.GetComponentInChildren<PUIBattleZoneWin>().OnReceive();
        popup.grid.GetComponentInChildren<PUIBattleZoneWin>().OnReceive();
        Assert.Equal(bombs + 2, PItemManager.Inst.GetAmount(PItemManager.E_TYPE.Bomb));
        Assert.Equal(2, bz.GetStatusCount());

        bz.Save(false);
        // A further 400 seconds runs the timer past the battle's end, so the battle stops and
        // activity reads 5.
        Pass("pvz_btz_timer", 400);
        bz.Load(false);
        Engine.Step();
        Assert.False(bz.IsPlay);
        Assert.Equal(5, bz.activity);
        popup.OnClose();
        // Closing the popup leaves no result counted as new.
        Assert.Equal(0, bz.GetNewCount());
    }
}
