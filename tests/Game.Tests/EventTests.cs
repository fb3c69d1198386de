/*
 * Runs map events end to end in the game's scenes. StartMap resets prefs, reloads Intro, stops any
 * leftover play and reloads storage. It then reapplies PGameEventManager's settings from
 * Resources, zeroes event progress and makes every listed event run from yesterday to tomorrow.
 * After that, the test's own setup adjusts the manager and Map loads. Tests drive popups through
 * their handlers, SendMessage and the back key, and read rewards back from the saved mail list.
 * Shared manager fields that a test changes are restored in finally.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Events on the map: heart days, the flower reward, strawberry levels, the event list and the game notices.</summary>
public class EventTests
{
    static PGameEventManager Events { get { return PGameEventManager.Inst; } }
    static PWorldMapUIManager UI { get { return PWorldMapUIManager.Inst; } }

    /// <summary>A new player with no event progress, changed by setup, then the map.</summary>
    static void StartMap(Action<PGameEventManager> setup)
    {
        TestSupport.FreshPrefs();
        TestSupport.LoadScene("Intro");
        if (PPlayManager.IsValid()) PPlayManager.Inst.Release();   // play left by an earlier test stops, as Level's unload does
        PStorage.Inst.Load();
        PWorldMapManager.Inst.nextPopup = false;
        // The settings, as scene Intro's builder gives them (the manager may predate Intro in this process).
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Settings/PGameEventManager").text, Events);
        // These resets come after FromJsonOverwrite, so the settings file cannot bring back
        // progress flags or event dates.
        foreach (StraweberryClear level in Events.StrawberryClearList) level.IsClearStrawberry = 0;
        Events.LevelClear = Events.GetFlower = 0;
        Events.IsRewardLevelClear = Events.IsRewardGetFlower = false;
        // Every event is made current, a day on each side of now, so the tests don't depend on
        // when they run.
        foreach (EventList ev in Events.EL) { ev.StartTime = DateTime.Now.AddDays(-1); ev.EndTime = DateTime.Now.AddDays(1); }
        setup(Events);
        TestSupport.LoadScene("Map");
    }

    static void Key(KeyCode key)
    {
        // Half a second of game time lets the press be handled before the next assertion.
        Engine.PressKey(key);
        Engine.Run(0.5f);
    }

    /// <summary>The mails saved from one source, as "item count".</summary>
    static List<string> Mails(PMailBoxManager.E_TYPE source)
    {
        // Saving first writes the mailbox to the "pvz_mail_list" prefs list that is read below.
        PMailBoxManager.Inst.Save(false);
        List<string> mails = new List<string>();
        foreach (string mail in GCryptPlayerPrefs.GetList("pvz_mail_list"))
        {
            // Field 0 is the source, field 1 the item type and field 2 the count. For example, a
            // matching mail with item fields Berry and 10 yields "Berry 10".
            string[] f = mail.Split('&');
            if ((PMailBoxManager.E_TYPE)int.Parse(f[0]) == source) mails.Add((PItemManager.E_TYPE)int.Parse(f[1]) + " " + f[2]);
        }
        return mails;
    }

    [Fact]
    public void OnAHeartDayTheMapShowsTheInfiniteHeartAndALevelStartSpendsNoHeart()
    {
        // Restored in finally because later tests share this manager.
        InfinityHeart settings = Events.HeratEvent;
        int today = DateTime.Now.Day;
        try
        {
            StartMap(ev =>
            {
                // Today's day of the month is the target, inside a yyyy-MM-dd window from
                // yesterday to tomorrow.
                ev.HeratEvent = new InfinityHeart { StartDate = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"), EndDate = DateTime.Now.AddDays(1).ToString("yyyy-MM-dd"), TargetDays = new List<int> { today, today, today } };
                // Start is sent again so the new dates and days are read into OnHeart, StartTime
                // and EndTime.
                ev.SendMessage("Start");
            });
            PCheckEvent check = UnityEngine.Object.FindObjectOfType<PCheckEvent>();
            Assert.True(Events.HeratEvent.OnHeart);
            Assert.True(check.InfinityHeartIcon.activeSelf);
            Assert.False(check.HeartTime.activeSelf);

            GameObject.Find("Stage-1").SendMessage("OnClick");
            UI.uiPopupLevel.OnPlay();   // the heart is spent (or not) before scene Level loads
            // The heart count is unchanged from INIT_HEART, so starting the level spent no heart.
            Assert.Equal(PConfig.INIT_HEART, PUserManager.Inst.Heart);

            // Month-first dates read the same on a device whose date format puts the day first.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // A parse that followed the current culture's day-first pattern would swap the day and
            // the month of these month-first strings.
            CultureInfo dayFirst = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            dayFirst.DateTimeFormat.ShortDatePattern = "dd-MM-yyyy";
            try
            {
                CultureInfo.CurrentCulture = dayFirst;
                Events.HeratEvent = new InfinityHeart { StartDate = DateTime.Today.AddDays(-1).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), EndDate = DateTime.Today.AddDays(1).ToString("MM-dd-yyyy", CultureInfo.InvariantCulture), TargetDays = new List<int> { today, today, today } };
                Events.SendMessage("Start");
            }
            finally { CultureInfo.CurrentCulture = culture; }
            // The strings came from DateTime.Today, so an exact parse gives midnight values equal
            // to these.
            Assert.Equal(DateTime.Today.AddDays(-1), Events.HeratEvent.StartTime);
            Assert.Equal(DateTime.Today.AddDays(1), Events.HeratEvent.EndTime);
        }
        finally { Events.HeratEvent = settings; }
    }

    [Fact]
    public void AFlowerCountAtTheTargetOpensTheFlowerRewardOnce()
    {
        // GetFlower is set to exactly the GetFlower event's ClearCount before the map loads.
        StartMap(ev => ev.GetFlower = ev.EL.Find(e => e.Type == EType.GetFlower).ClearCount);
        PUIPopupRewardGetFlower popup = UI.uiPopupRewardGetFlower;
        Assert.True(popup.gameObject.activeSelf);

        Key(KeyCode.Escape);   // the back key claims it too
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(Events.IsRewardGetFlower);
        // Claiming mails ten berries and one unicorn under the flower-event source.
        Assert.Equal(new[] { "Berry 10", "Unicorn 1" }, Mails(PMailBoxManager.E_TYPE.E_GETFLOWER));

        // With IsRewardGetFlower set, reloading the map must not open the reward popup again.
        TestSupport.LoadScene("Map");
        Assert.False(UI.uiPopupRewardGetFlower.gameObject.activeSelf);
    }

    [Fact]
    public void AClearedStrawberryLevelIsRewardedOnceAndCannotBePlayedAgain()
    {
        StartMap(ev => { });
        // The popup is shown and stepped once so its level entries exist and can be found by name.
        UI.uiPopupEventLevel.gameObject.SetActive(true);
        Engine.Step();
        // OnGo starts level A. CheckStrawBerryLevel is cleared in finally even if play fails,
        // because later tests share the manager.
        GameObject.Find("Event Level-A").GetComponent<PUIPopupStrawBerryLevel>().OnGo();
        try
        {
            Engine.Run(1f);
            TestSupport.RunUntilIdle();
            // Starting the level spent one heart.
            Assert.Equal(PConfig.INIT_HEART - 1, PUserManager.Inst.Heart);
            GameObject item = PBlockManager.Inst.FindSlot(2, 0).item.gameObject;   // 1 1 [2] 1: three pets 1, the whole mission
            // Press, a drag of one block width to the right, then release: this is the move that
            // completes the mission.
            item.SendMessage("OnPress", true);
            item.SendMessage("OnDrag", new Vector2(PConfig.BLOCK_WIDTH, 0f));
            item.SendMessage("OnPress", false);
            // Steps at most 7200 frames until the game is back on Map, then runs one more second
            // for the map.
            for (int i = 0; i < 7200 && SceneManager.GetActiveScene().name != "Map"; ++i) Engine.Step();
            Engine.Run(1f);
        }
        finally { Events.CheckStrawBerryLevel = false; }

        // IsClearStrawberry moves from 0 to 1 on a clear and to 2 once OnGet claims the reward, as
        // the asserts here trace.
        Assert.Equal(1, Events.StrawberryClearList[0].IsClearStrawberry);
        Assert.Equal(PConfig.INIT_HEART, PUserManager.Inst.Heart);   // a clear gives the heart back
        Assert.True(UI.uiPopupRewardStrawberryLevel_A.gameObject.activeSelf);
        UI.uiPopupRewardStrawberryLevel_A.OnGet();
        Assert.Equal(2, Events.StrawberryClearList[0].IsClearStrawberry);
        Assert.Equal(new[] { "Berry 10" }, Mails(PMailBoxManager.E_TYPE.E_STRAWBERRYLEVEL));

        TestSupport.LoadScene("Map");
        // A claimed reward spawns no reward popup clone on the next map load.
        Assert.Null(GameObject.Find("Strawberry Level-A (Reward)(Clone)"));
        UI.uiPopupEventLevel.gameObject.SetActive(true);
        Engine.Step();
        PUIPopupStrawBerryLevel levelA = GameObject.Find("Event Level-A").GetComponent<PUIPopupStrawBerryLevel>();
        // A cleared level shows CLEAR! where its berry reward would be, and OnGo then stays on Map
        // without spending a heart.
        Assert.Equal("CLEAR!", levelA.rewardBerryQty.text);
        levelA.OnGo();
        Engine.Run(1f);
        Assert.Equal("Map", SceneManager.GetActiveScene().name);
        Assert.Equal(PConfig.INIT_HEART, PUserManager.Inst.Heart);
    }

    [Fact]
    public void TheEventListShowsOnlyRunningEventsAndTheBackKeyClosesDetailsThenList()
    {
        // Only the GetFlower event is ended, a day ago, so it drops out of the list and no Event-2
        // entry appears.
        StartMap(ev => ev.EL.Find(e => e.Type == EType.GetFlower).EndTime = DateTime.Now.AddDays(-1));
        UI.uiPopupEventList.gameObject.SetActive(true);
        Engine.Step();
        Assert.Equal("Clear 5 levels", GameObject.Find("Event-1/Label (Title)").GetComponent<UILabel>().text);
        Assert.Null(GameObject.Find("Event-2"));

        GameObject.Find("Event-1").SendMessage("OnClick");
        Engine.Step();
        Assert.True(UI.uiPopupEventDetails.gameObject.activeSelf);
        // 0/5 means no levels cleared yet against a target of five.
        Assert.Equal("0/5", UI.uiPopupEventDetails.lbCount.text);
        // The back key closes the details first, leaving the list open, and then closes the list.
        Key(KeyCode.Escape);
        Assert.False(UI.uiPopupEventDetails.gameObject.activeSelf);
        Assert.True(UI.uiPopupEventList.gameObject.activeSelf);
        Key(KeyCode.Escape);
        Assert.False(UI.uiPopupEventList.gameObject.activeSelf);
    }

    [Fact]
    public void AGameNoticeDetailOpensOverTheNoticeAndTheBackKeyClosesBoth()
    {
        StartMap(ev => { });
        UI.uiPopupGameNotice.gameObject.SetActive(true);
        UI.uiPopupGameNotice.ShowGameNotice_Update();
        Engine.Step();
        // The update notice's title is formatted with Application.version.
        Assert.Equal(string.Format("What's new in version {0}", Application.version), UI.uiShowGameNotice_Update.updateTitle.text);
        Key(KeyCode.Escape);
        Assert.False(UI.uiShowGameNotice_Update.gameObject.activeSelf);
        Assert.True(UI.uiPopupGameNotice.gameObject.activeSelf);
        Key(KeyCode.Escape);
        Assert.False(UI.uiPopupGameNotice.gameObject.activeSelf);
    }
}
