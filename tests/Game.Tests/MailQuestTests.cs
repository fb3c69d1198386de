/*
 * Drives the mailbox and quest popups on scene Map, checking the HUD counters on screen and what
 * survives a save and reload. EnterMap loads Map and creates any missing popup and counter anchor
 * by path. LeaveMap goes back to Intro and clears the escape manager. Restart saves every manager
 * through PStorage, flushes GCryptPlayerPrefs, sets the same prefs folder again and loads, so the
 * managers see only what reached the file. Each test enters the map inside try, leaves it in
 * finally, and makes its persistence checks after a Restart.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The mailbox and the quests, on scene Map with the anchors its popups and counters hang on.</summary>
public class MailQuestTests
{
    static void EnterMap()
    {
        SceneManager.LoadScene("Map");
        Engine.Step();
        // Each path is walked one segment at a time. The first segment is looked up scene-wide
        // with GameObject.Find, and each later one as a child of the previous segment. A missing
        // segment is created under its parent, so anchors the scene already has are reused rather
        // than made twice.
        foreach (string path in new[] { "Panel (Popup)/Popup", "Panel (Popup upper)/Popup",
            "Panel (HUD)/HUD/Bottom/Mail/Location (Mail Counter)", "Panel (HUD)/HUD/Left/Quest/Location (Quest Counter)" })
        {
            Transform parent = null;
            foreach (string part in path.Split('/'))
            {
                Transform next = null == parent ? GameObject.Find(part)?.transform : parent.Find(part);
                // For the first segment the parent is still null, so a created object stays at the
                // scene root.
                if (null == next) { next = new GameObject(part).transform; next.parent = parent; }
                parent = next;
            }
        }
    }

    static void LeaveMap()
    {
        TestSupport.LoadScene("Intro");
        PEscapeManager.Inst.Clear();
    }

    static void Restart(string dir)
    {
        // PStorage.Save only writes into GCryptPlayerPrefs, and GCryptPlayerPrefs.Save is what
        // puts it in the file. Without the second call the reload would read the older file.
        PStorage.Inst.Save();
        GCryptPlayerPrefs.Save();
        // Setting the folder again, even to the same directory, makes the next Load read from disk
        // as a new start would.
        Engine.PrefsFolder = dir;
        PStorage.Inst.Load();
    }

    [Fact]
    public void ReceivedMailsMoveIntoTheWalletOrItemsAndTheListIsSaved()
    {
        string dir = TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        PMailBoxManager mail = PMailBoxManager.Inst;
        PUserManager user = PUserManager.Inst;
        mail.Add(PMailBoxManager.E_TYPE.E_DAILY_GIFT, PItemManager.E_TYPE.Berry, 5);
        mail.Add(PMailBoxManager.E_TYPE.E_LAB, PItemManager.E_TYPE.Bomb, 2);
        mail.Add(PMailBoxManager.E_TYPE.E_ROULETTE, PItemManager.E_TYPE.Heart, 1);
        Restart(dir);
        // The three mails added before the restart come back, so Add's list was saved.
        Assert.Equal(3, mail.count);
        // These baselines are taken after the reload, so the final checks measure only what the
        // received mails added.
        int berries = user.Berry, hearts = user.Heart;
        try
        {
            EnterMap();
            PWorldMapUIManager ui = PWorldMapUIManager.Inst;
            ui.uiPopupMailBox.gameObject.SetActive(true);
            // One Step lets the HUD counter pick up the opened mailbox before its label is read.
            Engine.Step();
            Assert.Equal("3", ui.hudMailCount.lbCount.text);

            // Index 1 is the second mail added, the two bombs. Receiving it puts them into the
            // item stock, and the heart mail moves down from index 2 to index 1.
            ui.uiPopupMailBox.OnRecv(1);
            Assert.Equal(2, PItemManager.Inst.GetAmount(PItemManager.E_TYPE.Bomb));
            Assert.Equal(2, mail.count);
            Assert.Equal(PItemManager.E_TYPE.Heart, mail.Get(1).type);
            // Both the shorter list and the new bomb amount must be persisted, not only held in
            // memory.
            Restart(dir);
            Assert.Equal(2, mail.count);
            Assert.Equal(2, PItemManager.Inst.GetAmount(PItemManager.E_TYPE.Bomb));

            // OnRecvAll only asks first, so the count stays at 2 until the confirm popup's OnYes
            // receives the berry and heart mails.
            ui.uiPopupMailBox.OnRecvAll();
            Assert.Equal(2, mail.count);
            ui.uiPopupMailBoxConfirm.OnYes();
            Engine.Step();
            Assert.Equal("0", ui.hudMailCount.lbCount.text);
        }
        finally
        {
            // Leaving in finally keeps a failed assertion from leaving the next test on scene Map.
            LeaveMap();
        }
        Restart(dir);
        Assert.Equal(0, mail.count);
        // The daily gift's 5 berries and the roulette's 1 heart were saved to the wallet, not back
        // into the list.
        Assert.Equal(berries + 5, user.Berry);
        Assert.Equal(hearts + 1, user.Heart);
    }

    [Fact]
    public void SpinsFinishTheSpinQuestWhichIsAnnouncedOnceAndClaimedOnce()
    {
        string dir = TestSupport.FreshPrefs();
        PStorage.Inst.Load();
        PQuestManager quest = PQuestManager.Inst;
        PMailBoxManager mail = PMailBoxManager.Inst;
        try
        {
            EnterMap();
            PWorldMapUIManager ui = PWorldMapUIManager.Inst;
            ui.uiPopupRoulette.gameObject.SetActive(true);
            // The table's spin quest (seq 3) takes three spins.
            for (int i = 0; i < 3; ++i)
            {
                // The notice must stay hidden until the third spin has been counted.
                Assert.False(ui.uiPopupQuestNotify.gameObject.activeSelf);
                ui.uiPopupRoulette.OnSpin();
                Engine.Run(0.1f);
            }
            // The third spin completes quest 3, which shows the notice once and sets the quest
            // counter to 1.
            Assert.True(ui.uiPopupQuestNotify.gameObject.activeSelf);
            Assert.Equal("1", ui.hudQuestCount.lbCount.text);
            ui.uiPopupQuestNotify.OnClick();
            // A fourth spin is counted right after the notice is dismissed. The notice must not
            // reappear, and GetCount stays at 3, so the count stops at the goal.
            quest.AddCount("Contents", "Spin");
            Engine.Run(0.1f);
            Assert.False(ui.uiPopupQuestNotify.gameObject.activeSelf);
            Assert.Equal(3, quest.GetCount(3));

            int mails = mail.count;
            ui.uiPopupQuest.gameObject.SetActive(true);
            // Rewarding twice must add only one mail, so the second call is refused.
            ui.uiPopupQuest.OnReward(3);
            ui.uiPopupQuest.OnReward(3);
            Assert.Equal(mails + 1, mail.count);
            // The reward is appended at the old end of the list, tagged as coming from a quest,
            // and holds berries.
            Assert.Equal(PMailBoxManager.E_TYPE.E_QUEST, mail.Get(mails).source);
            Assert.Equal(PItemManager.E_TYPE.Berry, mail.Get(mails).type);
            Engine.Step();
            Assert.Equal("0", ui.hudQuestCount.lbCount.text);
        }
        finally
        {
            LeaveMap();
        }
        Restart(dir);
        // The rewarded flag survives the restart, so a later Reward(3) returns false, and quest 2
        // is left untouched.
        Assert.True(quest.IsRewarded(3));
        Assert.False(quest.Reward(3));
        Assert.False(quest.IsRewarded(2));
    }
}
