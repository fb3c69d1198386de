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
        foreach (string path in new[] { "Panel (Popup)/Popup", "Panel (Popup upper)/Popup",
            "Panel (HUD)/HUD/Bottom/Mail/Location (Mail Counter)", "Panel (HUD)/HUD/Left/Quest/Location (Quest Counter)" })
        {
            Transform parent = null;
            foreach (string part in path.Split('/'))
            {
                Transform next = null == parent ? GameObject.Find(part)?.transform : parent.Find(part);
                if (null == next) { next = new GameObject(part).transform; next.parent = parent; }
                parent = next;
            }
        }
    }

    static void LeaveMap()
    {
        SceneManager.LoadScene(string.Empty);
        Engine.Step();
        PEscapeManager.Inst.Clear();
    }

    static void Restart(string dir)
    {
        PStorage.Inst.Save();
        GCryptPlayerPrefs.Save();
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
        Assert.Equal(3, mail.count);
        int berries = user.Berry, hearts = user.Heart;
        try
        {
            EnterMap();
            PWorldMapUIManager ui = PWorldMapUIManager.Inst;
            ui.uiPopupMailBox.gameObject.SetActive(true);
            Engine.Step();
            Assert.Equal("3", ui.hudMailCount.lbCount.text);

            ui.uiPopupMailBox.OnRecv(1);
            Assert.Equal(2, PItemManager.Inst.GetAmount(PItemManager.E_TYPE.Bomb));
            Assert.Equal(2, mail.count);
            Assert.Equal(PItemManager.E_TYPE.Heart, mail.Get(1).type);
            Restart(dir);
            Assert.Equal(2, mail.count);
            Assert.Equal(2, PItemManager.Inst.GetAmount(PItemManager.E_TYPE.Bomb));

            ui.uiPopupMailBox.OnRecvAll();
            Assert.Equal(2, mail.count);
            ui.uiPopupMailBoxConfirm.OnYes();
            Engine.Step();
            Assert.Equal("0", ui.hudMailCount.lbCount.text);
        }
        finally
        {
            LeaveMap();
        }
        Restart(dir);
        Assert.Equal(0, mail.count);
        Assert.Equal(berries + 5, user.Berry);
        Assert.Equal(hearts + 1, user.Heart);
    }
}
