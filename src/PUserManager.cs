/*
 * Holds the player's profile in encrypted values and moves it between the cloud store and
 * encrypted local prefs, using the same keys for both. Every property goes through _Get and _Set,
 * which create the wrapper on first use and raise changed only when a value really differs. A
 * local Save writes only while changed is set, then clears it, while a cloud Load leaves changed
 * raised so the local copy follows. FixedUpdate turns the stored next-heart time into hearts, and
 * Notification and HeartExpiredTime read that same time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The player's profile: hearts, clovers, berries, chestnuts and the chestnut gauge, the sound and
/// push settings, the daily-gift state and a few progress flags. A new player starts with the
/// PConfig.INIT_* values. Hearts below PConfig.MAX_HEART refill one every
/// PConfig.HEART_REFILL_TIME_SEC, also while the app is closed.
/// </summary>
public class PUserManager : GSingletonMono<PUserManager>
{
    public bool changed { get; set; } // 세이브 대상이 변경됨.

    private GCryptValue<int> m_cvHeart;
    private GCryptValue<int> m_cvClover;
    private GCryptValue<int> m_cvBerry;
    private GCryptValue<int> m_cvChestnut;
    private GCryptValue<float> m_cvNutPoint;
    private GCryptValue<bool> m_cvNutTime;
    private GCryptValue<bool> m_cvPush;
    private GCryptValue<bool> m_cvBgmMute;
    private GCryptValue<bool> m_cvSfxMute;
    private GCryptValue<string> m_cvStrDailyGift;
    private GCryptValue<int> m_cvDailyGiftCnt;
    private GCryptValue<bool> m_cvStageFailed;
    private GCryptValue<int> m_cvLabComplteCnt;
    private GCryptValue<long> m_cvHeartTime;      // UTC ticks of the next heart, 0 when full.
    /// <summary>
    /// Filled by Load and handed out as is, so edits made through listDailyGiftStatus bypass _Set
    /// and do not raise changed on their own.
    /// </summary>
    private List<PDailyGiftStatus> m_listDailyGiftStatus = new List<PDailyGiftStatus>();

    public int Heart
    {
        get { return _Get(ref m_cvHeart); }
        // The four counts are floored at 0, so a spend larger than the balance leaves 0, not a
        // negative count.
        set { _Set(ref m_cvHeart, Mathf.Max(0, value)); }
    }

    public int Clover
    {
        get { return _Get(ref m_cvClover); }
        set { _Set(ref m_cvClover, Mathf.Max(0, value)); }
    }

    public int Berry
    {
        get { return _Get(ref m_cvBerry); }
        set { _Set(ref m_cvBerry, Mathf.Max(0, value)); }
    }

    public int Chestnut
    {
        get { return _Get(ref m_cvChestnut); }
        set { _Set(ref m_cvChestnut, Mathf.Max(0, value)); }
    }

    /// <summary>
    /// The chestnut gauge, 0 to 1.
    /// </summary>
    public float NutPoint
    {
        get { return _Get(ref m_cvNutPoint); }
        set { _Set(ref m_cvNutPoint, value); }
    }

    /// <summary>
    /// Level clears fill the chestnut gauge while this is on.
    /// </summary>
    public bool nutTime
    {
        get { return _Get(ref m_cvNutTime); }
        set { _Set(ref m_cvNutTime, value); }
    }

    public bool push
    {
        get { return _Get(ref m_cvPush); }
        set { _Set(ref m_cvPush, value); }
    }

    public bool bgmMute
    {
        get { return _Get(ref m_cvBgmMute); }
        set { _Set(ref m_cvBgmMute, value); }
    }

    public bool sfxMute
    {
        get { return _Get(ref m_cvSfxMute); }
        set { _Set(ref m_cvSfxMute, value); }
    }

    /// <summary>
    /// When the last daily gift was stamped (DateTime text), empty before the first.
    /// </summary>
    public string StrDailyGift
    {
        get { return _Get(ref m_cvStrDailyGift); }
        set { _Set(ref m_cvStrDailyGift, value); }
    }

    public int DailyGiftCnt
    {
        get { return _Get(ref m_cvDailyGiftCnt); }
        set { _Set(ref m_cvDailyGiftCnt, value); }
    }

    public List<PDailyGiftStatus> listDailyGiftStatus
    {
        get { return m_listDailyGiftStatus; }
    }

    public bool StageFailed
    {
        get { return _Get(ref m_cvStageFailed); }
        set { _Set(ref m_cvStageFailed, value); }
    }

    public int labComplteCnt
    {
        get { return _Get(ref m_cvLabComplteCnt); }
        set { _Set(ref m_cvLabComplteCnt, value); }
    }

    /// <summary>
    /// Time left until the next heart as "mm:ss", empty while hearts are full.
    /// </summary>
    public string HeartExpiredTime
    {
        get
        {
            long next = _Get(ref m_cvHeartTime);
            if (0 == next)
                return string.Empty;

            // Whole seconds left, floored at 0 once the time has passed, so 125 s shows "02:05".
            // Minutes do not roll into hours, so 100 minutes prints "100:00".
            int remain = (int)Math.Max(0, (next - DateTime.UtcNow.Ticks) / TimeSpan.TicksPerSecond);
            return string.Format("{0:00}:{1:00}", remain / 60, remain % 60);
        }
    }

    /////////////////////////////////////////////////

    public void Load(bool cloud)
    {
        // Both branches read the same keys with the same defaults, so a cloud copy and a local
        // copy load alike.
        if (cloud)
        {
            GVBCloudServiceManager store = GSingletonMono<GVBCloudServiceManager>.Inst;
            Heart         = store.GetInt("pvz_user_heart", PConfig.INIT_HEART);
            Clover        = store.GetInt("pvz_user_clover", PConfig.INIT_CLOVER);
            Berry         = store.GetInt("pvz_user_berry", PConfig.INIT_BERRY);
            Chestnut      = store.GetInt("pvz_user_chestnut", PConfig.INIT_CHESTNUT);
            NutPoint      = store.GetFloat("pvz_user_nutPoint", PConfig.INIT_NUTPOINT);
            nutTime       = store.GetBool("pvz_user_nutTime", true);
            push          = store.GetBool("pvz_user_push", true);
            bgmMute       = store.GetBool("pvz_user_bgmMute", false);
            sfxMute       = store.GetBool("pvz_user_sfxMute", false);
            StrDailyGift  = store.GetString("pvz_user_strDailyGift", string.Empty);
            DailyGiftCnt  = store.GetInt("pvz_user_dailyGiftCnt", 0);
            // The field keeps the same list object, which String2Value receives to fill, so
            // listDailyGiftStatus keeps returning the same instance.
            PDailyGiftStatus.String2Value(m_listDailyGiftStatus, store.GetList("pvz_user_listDailyGift"));
            StageFailed   = store.GetBool("pvz_user_stageFailed", false);
            labComplteCnt = store.GetInt("pvz_user_labComplteCnt", 0);
            // The next-heart time is stored as text, and a missing key falls back to "0", the
            // full-hearts state.
            _Set(ref m_cvHeartTime, GValueParse.LongParse(store.GetString("pvz_user_heartTime", "0")));
            // A cloud load is written through to the local store by the next Save.
            changed = true;
        }
        else
        {
            // Each assignment below goes through _Set and can raise changed, which is why this
            // branch clears it only after the last one.
            Heart         = GCryptPlayerPrefs.GetInt("pvz_user_heart", PConfig.INIT_HEART);
            Clover        = GCryptPlayerPrefs.GetInt("pvz_user_clover", PConfig.INIT_CLOVER);
            Berry         = GCryptPlayerPrefs.GetInt("pvz_user_berry", PConfig.INIT_BERRY);
            Chestnut      = GCryptPlayerPrefs.GetInt("pvz_user_chestnut", PConfig.INIT_CHESTNUT);
            NutPoint      = GCryptPlayerPrefs.GetFloat("pvz_user_nutPoint", PConfig.INIT_NUTPOINT);
            nutTime       = GCryptPlayerPrefs.GetBool("pvz_user_nutTime", true);
            push          = GCryptPlayerPrefs.GetBool("pvz_user_push", true);
            bgmMute       = GCryptPlayerPrefs.GetBool("pvz_user_bgmMute", false);
            sfxMute       = GCryptPlayerPrefs.GetBool("pvz_user_sfxMute", false);
            StrDailyGift  = GCryptPlayerPrefs.GetString("pvz_user_strDailyGift", string.Empty);
            DailyGiftCnt  = GCryptPlayerPrefs.GetInt("pvz_user_dailyGiftCnt", 0);
            PDailyGiftStatus.String2Value(m_listDailyGiftStatus, GCryptPlayerPrefs.GetList("pvz_user_listDailyGift"));
            StageFailed   = GCryptPlayerPrefs.GetBool("pvz_user_stageFailed", false);
            labComplteCnt = GCryptPlayerPrefs.GetInt("pvz_user_labComplteCnt", 0);
            _Set(ref m_cvHeartTime, GValueParse.LongParse(GCryptPlayerPrefs.GetString("pvz_user_heartTime", "0")));
            changed = false;    // load 직후엔 changed false.
        }
    }

    public bool Save(bool cloud)
    {
        // The cloud branch writes every time and leaves changed as it is, so a later local Save
        // still writes any unsaved edits.
        if (cloud)
        {
            GVBCloudServiceManager store = GSingletonMono<GVBCloudServiceManager>.Inst;
            store.SetInt("pvz_user_heart", Heart);
            store.SetInt("pvz_user_clover", Clover);
            store.SetInt("pvz_user_berry", Berry);
            store.SetInt("pvz_user_chestnut", Chestnut);
            store.SetFloat("pvz_user_nutPoint", NutPoint);
            store.SetBool("pvz_user_nutTime", nutTime);
            store.SetBool("pvz_user_push", push);
            store.SetBool("pvz_user_bgmMute", bgmMute);
            store.SetBool("pvz_user_sfxMute", sfxMute);
            store.SetString("pvz_user_strDailyGift", StrDailyGift);
            store.SetInt("pvz_user_dailyGiftCnt", DailyGiftCnt);
            store.SetList("pvz_user_listDailyGift", PDailyGiftStatus.Value2String(m_listDailyGiftStatus));
            store.SetBool("pvz_user_stageFailed", StageFailed);
            store.SetInt("pvz_user_labComplteCnt", labComplteCnt);
            store.SetString("pvz_user_heartTime", _Get(ref m_cvHeartTime).ToString());
        }
        else
        {
            // The return value tells the caller whether anything was written. It is false only for
            // a local save with nothing changed.
            if (false == changed) return false;

            GCryptPlayerPrefs.SetInt("pvz_user_heart", Heart);
            GCryptPlayerPrefs.SetInt("pvz_user_clover", Clover);
            GCryptPlayerPrefs.SetInt("pvz_user_berry", Berry);
            GCryptPlayerPrefs.SetInt("pvz_user_chestnut", Chestnut);
            GCryptPlayerPrefs.SetFloat("pvz_user_nutPoint", NutPoint);
            GCryptPlayerPrefs.SetBool("pvz_user_nutTime", nutTime);
            GCryptPlayerPrefs.SetBool("pvz_user_push", push);
            GCryptPlayerPrefs.SetBool("pvz_user_bgmMute", bgmMute);
            GCryptPlayerPrefs.SetBool("pvz_user_sfxMute", sfxMute);
            GCryptPlayerPrefs.SetString("pvz_user_strDailyGift", StrDailyGift);
            GCryptPlayerPrefs.SetInt("pvz_user_dailyGiftCnt", DailyGiftCnt);
            GCryptPlayerPrefs.SetList("pvz_user_listDailyGift", PDailyGiftStatus.Value2String(m_listDailyGiftStatus));
            GCryptPlayerPrefs.SetBool("pvz_user_stageFailed", StageFailed);
            GCryptPlayerPrefs.SetInt("pvz_user_labComplteCnt", labComplteCnt);
            GCryptPlayerPrefs.SetString("pvz_user_heartTime", _Get(ref m_cvHeartTime).ToString());
            changed = false;
        }
        return true;
    }

    // 하트 충전: one heart per HEART_REFILL_TIME_SEC while below MAX_HEART.
    void FixedUpdate()
    {
        long period = PConfig.HEART_REFILL_TIME_SEC * TimeSpan.TicksPerSecond;
        long next = _Get(ref m_cvHeartTime);
        long now = DateTime.UtcNow.Ticks;

        // At or above the cap no heart is due, so the timer is set back to 0.
        if (PConfig.MAX_HEART <= Heart)
        {
            if (0 != next) _Set(ref m_cvHeartTime, 0L);
            return;
        }

        // On the first frame after hearts drop below the cap, a full period starts from now and no
        // heart is added.
        if (0 == next)
        {
            _Set(ref m_cvHeartTime, now + period);
            return;
        }

        // Every period that passed, the app closed or not, gives one heart.
        while (next <= now && Heart < PConfig.MAX_HEART)
        {
            // If the period were 300 s and next were 700 s in the past, three passes would add
            // three hearts and leave next 200 s ahead. Reaching the cap ends the loop early.
            Heart++;
            next += period;
        }
        // Reaching the cap clears the timer, so the next drop below the cap starts a fresh period.
        _Set(ref m_cvHeartTime, PConfig.MAX_HEART <= Heart ? 0L : next);
    }

    /// <summary>
    /// Schedules the reminder for when the hearts will be full again.
    /// </summary>
    public void Notification()
    {
        if (false == push || PConfig.MAX_HEART <= Heart)
            return;

        long next = _Get(ref m_cvHeartTime);
        long period = PConfig.HEART_REFILL_TIME_SEC * TimeSpan.TicksPerSecond;
        // The full time is the next heart plus one period for each further missing heart. With
        // MAX_HEART 5, Heart 2, a 300 s period and the next heart 100 s away, full is 100 + 2 ×
        // 300 = 700 s away. With no timer yet, the first heart is counted a period from now.
        long full = (0 == next ? DateTime.UtcNow.Ticks + period : next) + (PConfig.MAX_HEART - Heart - 1) * period;
        // Rounded down to whole seconds, and 0 if that time has already passed.
        long fireAfterSec = Math.Max(0, (full - DateTime.UtcNow.Ticks) / TimeSpan.TicksPerSecond);
        GSingletonMono<GVBNotificationManager>.Inst.Add(string.Empty, string.Empty, Localization.Get("UserManager_notice"), Localization.Get("UserManager_heart"), Localization.Get("UserManager_play"), string.Empty, fireAfterSec);
    }

    /// <summary>
    /// The star grade of a clear: one star for every mapStep percent of the target score mapScore,
    /// at least one and at most three (the steps the moves HUD marks on its score bar).
    /// </summary>
    public static int GetGrade(int score, int mapScore, int mapStep)
    {
        // The score is widened to long before the ×100 so large scores do not overflow, and a
        // mapScore of 0 or less is treated as 1.
        int rate = (int)((long)score * 100 / Math.Max(1, mapScore));
        // With mapScore 5000 and mapStep 30, a score of 4500 gives rate 90 and 3 stars, 3000 gives
        // 60 and 2 stars, and 1000 gives 20, which divides to 0 and is raised to 1.
        return Math.Max(1, Math.Min(3, rate / Math.Max(1, mapStep)));
    }

    private T _Get<T>(ref GCryptValue<T> cv)
    {
        // Creating the wrapper on first use lets every property be read before Load has run.
        if (null == cv) cv = new GCryptValue<T>();
        return cv.value;
    }

    private void _Set<T>(ref GCryptValue<T> cv, T value)
    {
        if (null == cv) cv = new GCryptValue<T>();
        // EqualityComparer<T>.Default compares strings by value and works for every T used here,
        // so writing an unchanged value, as FixedUpdate does each frame, raises no changed and
        // causes no save.
        if (false == EqualityComparer<T>.Default.Equals(cv.value, value))
        {
            cv.value = value;
            changed = true;
        }
    }
}
