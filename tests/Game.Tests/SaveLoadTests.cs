/*
 * Checks that the managers write their state through GCryptPlayerPrefs and read it back. Each test
 * runs the same cycle: a fresh folder, Load, changes, Save, GCryptPlayerPrefs.Save to write the
 * file, then PrefsFolder set to the same directory and Load again. Save returns true only when
 * something changed since the last save, and several tests check that it returns false when
 * nothing did.
 */
using UnityEngine;
using Xunit;

/// <summary>Saved progress: each manager's Save and Load through GCryptPlayerPrefs and the prefs file.</summary>
public class SaveLoadTests
{
    [Fact]
    public void ItemAmountsComeBackFromThePrefsFile()
    {
        string dir = TestSupport.FreshPrefs();
        PItemManager items = PItemManager.Inst;
        items.Load(false);
        Assert.Equal(0, items.GetAmount(PItemManager.E_TYPE.Bomb));

        items.Add(PItemManager.E_TYPE.Bomb, 3);
        // Use takes one of the three bombs, leaving the two checked after the reload.
        Assert.True(items.Use(PItemManager.E_TYPE.Bomb));
        Assert.True(items.Save(false));
        // Nothing changed since the previous Save, so it reports false.
        Assert.False(items.Save(false));
        GCryptPlayerPrefs.Save();

        Engine.PrefsFolder = dir;   // a new start reads the file again
        items.Load(false);
        Assert.Equal(2, items.GetAmount(PItemManager.E_TYPE.Bomb));
        Assert.Equal(0, items.GetAmount(PItemManager.E_TYPE.Cross));
        // An item never bought reads as 0, and Use refuses it.
        Assert.False(items.Use(PItemManager.E_TYPE.Cross));
    }

    [Fact]
    public void LabResearchKeepsItsStateAndTimerOverARestart()
    {
        string dir = TestSupport.FreshPrefs();
        PLabManager lab = PLabManager.Inst;
        lab.Load(false);
        Assert.True(lab.Get(0).isLock());

        lab.SetStatus(0, PLabStatus.E_TYPE.PENDING, true);
        lab.SetStatus(1, PLabStatus.E_TYPE.FAIL);
        Assert.True(lab.Save(false));
        GCryptPlayerPrefs.Save();

        Engine.PrefsFolder = dir;
        lab.Load(false);
        Assert.Equal(PLabStatus.E_TYPE.PENDING, lab.Get(0).type);
        Assert.Equal(PLabStatus.E_TYPE.FAIL, lab.Get(1).type);
        Assert.Equal(1, lab.GetBadgeCount());
        // Lab.csv gives node 0 ten minutes of research.
        Assert.InRange(lab.GetRemainSeconds(0), 590, 600);
    }

    [Fact]
    public void ANewPlayerStartsWithTheInitialValuesAndOnlyChangesAreSaved()
    {
        string dir = TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        PUserManager user = PUserManager.Inst;
        Assert.Equal(PConfig.INIT_HEART, user.Heart);
        Assert.Equal(PConfig.INIT_CLOVER, user.Clover);
        Assert.Equal(PConfig.INIT_BERRY, user.Berry);
        // A new player's initial values count as unchanged, so nothing is written.
        Assert.False(PStorage.Inst.Save());

        user.Berry += 7;
        user.listDailyGiftStatus.Add(new PDailyGiftStatus { csvSeq = 3, expireTime = string.Empty });
        PWorldMapManager.Inst.UpdateStageClearGrade(4, 2);
        // A lower grade after a higher one is ignored, and the reload still finds grade 2.
        PWorldMapManager.Inst.UpdateStageClearGrade(4, 1);
        PMailBoxManager.Inst.Add(PMailBoxManager.E_TYPE.E_ROULETTE, PItemManager.E_TYPE.Heart, 1);
        Assert.True(PStorage.Inst.Save());
        Assert.False(PStorage.Inst.Save());
        GCryptPlayerPrefs.Save();

        Engine.PrefsFolder = dir;
        PStorage.Inst.Load();
        Assert.Equal(PConfig.INIT_BERRY + 7, user.Berry);
        Assert.Equal(3, user.listDailyGiftStatus[0].csvSeq);
        Assert.Equal(2, PWorldMapManager.Inst.GetStageClearGrade(4));
        // A fresh Load leaves nothing to save, so loading does not mark the state as changed.
        Assert.False(PStorage.Inst.Save());
    }

    [Fact]
    public void HeartsRefillForTheTimeTheAppWasClosed()
    {
        TestSupport.FreshPrefs();
        long period = PConfig.HEART_REFILL_TIME_SEC * System.TimeSpan.TicksPerSecond;
        // One heart left, and the next one was due one and a half refill periods ago.
        GCryptPlayerPrefs.SetInt("pvz_user_heart", 1);
        // The next heart was due 1.5 periods ago. One heart came at that moment and another one
        // period later, giving 3, with the next due in half a period.
        GCryptPlayerPrefs.SetString("pvz_user_heartTime", (System.DateTime.UtcNow.Ticks - period * 3 / 2).ToString());
        PUserManager user = PUserManager.Inst;
        user.Load(false);

        Engine.Step();
        Assert.Equal(3, user.Heart);
        string[] next = user.HeartExpiredTime.Split(':');
        // HeartExpiredTime reads as minutes:seconds. Its total must be half a refill period, less
        // up to two seconds of elapsed time.
        Assert.InRange(int.Parse(next[0]) * 60 + int.Parse(next[1]), PConfig.HEART_REFILL_TIME_SEC / 2 - 2, PConfig.HEART_REFILL_TIME_SEC / 2);

        user.Heart = PConfig.MAX_HEART;
        Engine.Step();
        // At the maximum there is no next heart, so the time text is empty.
        Assert.Equal(string.Empty, user.HeartExpiredTime);
    }
}
