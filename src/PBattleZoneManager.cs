/*
 * Runs a timed battle-zone session as a singleton. StartBattle queues timed events, and
 * FixedUpdate fires each one once the elapsed time passes it. A fired event either lowers activity
 * or appends a random win/loss result to a status list. Activity sets the win chance, so results
 * drawn later in a session face a lower chance. State changes raise the changed flag, and
 * Save(false) writes to encrypted player prefs only while that flag is set; Load and Save share
 * the same key names for both the cloud service and local prefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PBattleZoneManager : GSingletonMono <PBattleZoneManager>
{
    /// <summary>
    /// Encrypted backing values, created lazily by their properties so each getter and setter works
    /// even before Load runs.
    /// </summary>
    private GCryptValue<int> m_cvActivity;
    private GCryptValue<bool> m_cvPlay;
    private GCryptValue<bool> m_cvOpenPopup;
    private GCryptValue<int> m_cvFacebookCount;

    /// <summary>
    /// Dirty flag: raised by state changes and cleared by Load(false) and by a local Save;
    /// Save(false) returns false without writing while it is false.
    /// </summary>
    public bool changed { get; set; }
    /// <summary>
    /// Pending timed events for the running session, each due afterSec seconds after startTime was
    /// reset; fired entries are removed.
    /// </summary>
    private List<PEventTime> m_listEvent = new List<PEventTime>();
    /// <summary>
    /// Generated battle results, kept across sessions until RemoveStatus deletes them; isNew marks
    /// results not yet seen.
    /// </summary>
    private List<PBattleZoneStatus> m_listStatus = new List<PBattleZoneStatus>();

    /// <summary>
    /// startTime counts seconds elapsed since the battle started, while timer counts down to the
    /// end of the session.
    /// </summary>
    private PRemainTime startTime = new PRemainTime();
    private PRemainTime timer = new PRemainTime();

    public int activity
    {
        get
        {
            if (m_cvActivity == null)
            {
                m_cvActivity = new GCryptValue<int>();
            }
            return m_cvActivity.value;
        }
        set
        {
            if (m_cvActivity == null)
            {
                m_cvActivity = new GCryptValue<int>();
            }
            // Only a real change marks the state dirty, so assigning the same value again does not
            // force a save.
            if (m_cvActivity.value != value)
            {
                m_cvActivity.value = value;
                changed = true;
            }
        }
    }

    public int facebookCount
    {
        get
        {
            if (m_cvFacebookCount == null)
            {
                m_cvFacebookCount = new GCryptValue<int>();
            }
            return m_cvFacebookCount.value;
        }
        set
        {
            if (m_cvFacebookCount == null)
            {
                m_cvFacebookCount = new GCryptValue<int>();
            }
            if (m_cvFacebookCount.value != value)
            {
                m_cvFacebookCount.value = value;
                changed = true;
            }
        }
    }

    public bool IsPlay
    {
        get
        {
            if (m_cvPlay == null)
            {
                m_cvPlay = new GCryptValue<bool>();
            }
            return m_cvPlay.value;
        }
        set
        {
            if (m_cvPlay == null)
            {
                m_cvPlay = new GCryptValue<bool>();
            }
            if (m_cvPlay.value != value)
            {
                m_cvPlay.value = value;
                changed = true;
            }
        }
    }

    public bool isOpenPopup
    {
        get
        {
            if (m_cvOpenPopup == null)
            {
                m_cvOpenPopup = new GCryptValue<bool>();
            }
            return m_cvOpenPopup.value;
        }
        set
        {
            if (m_cvOpenPopup == null)
            {
                m_cvOpenPopup = new GCryptValue<bool>();
            }
            if (m_cvOpenPopup.value != value)
            {
                m_cvOpenPopup.value = value;
                changed = true;
            }
        }
    }

    /// <summary>
    /// Reads every field from the cloud service or from local encrypted prefs, using the same keys
    /// Save writes. The property setters raise changed while loading, so the flag is set explicitly
    /// at the end.
    /// </summary>
    public void Load(bool cloud)
    {
        if (cloud)
        {
            isOpenPopup = GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("pvz_btz_isOpenPopup", false);
            PEventTime.String2Value(m_listEvent, GSingletonMono<GVBCloudServiceManager>.Inst.GetList("pvz_btz_listEvent"));
            PBattleZoneStatus.String2Value(m_listStatus, GSingletonMono<GVBCloudServiceManager>.Inst.GetList("pvz_btz_list"));
            activity = GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("pvz_btz_activity", PConfig.BATTLEZONE_ACTIVITY_DEFAULT);
            IsPlay = GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("pvz_btz_isPlay", false);

            string strStart = GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_btz_startTime", null);
            startTime.Attach(strStart);
            string strTimer = GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_btz_timer", null);
            timer.Attach(strTimer);
            facebookCount = GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("pvz_btz_facebookCount", 0);
            // After a cloud load the local prefs are stale, so the state stays dirty and the next
            // Save(false) writes it locally.
            changed = true;
        }
        else
        {
            isOpenPopup = GCryptPlayerPrefs.GetBool("pvz_btz_isOpenPopup", false);
            PEventTime.String2Value(m_listEvent, GCryptPlayerPrefs.GetList("pvz_btz_listEvent"));
            PBattleZoneStatus.String2Value(m_listStatus, GCryptPlayerPrefs.GetList("pvz_btz_list"));
            activity = GCryptPlayerPrefs.GetInt("pvz_btz_activity", PConfig.BATTLEZONE_ACTIVITY_DEFAULT);
            IsPlay = GCryptPlayerPrefs.GetBool("pvz_btz_isPlay", false);

            string strStart = GCryptPlayerPrefs.GetString("pvz_btz_startTime", null);
            startTime.Attach(strStart);
            string strTimer = GCryptPlayerPrefs.GetString("pvz_btz_timer", null);
            timer.Attach(strTimer);
            facebookCount = GCryptPlayerPrefs.GetInt("pvz_btz_facebookCount", 0);
            // Memory now matches local prefs, so there is nothing to write.
            changed = false;
        }
    }

    /// <summary>
    /// Returns true when values were written. The cloud branch writes unconditionally and leaves
    /// changed as it is; the local branch returns false without writing while changed is false.
    /// </summary>
    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("pvz_btz_isOpenPopup", isOpenPopup);
            GSingletonMono<GVBCloudServiceManager>.Inst.SetList("pvz_btz_listEvent", PEventTime.Value2String(m_listEvent));
            GSingletonMono<GVBCloudServiceManager>.Inst.SetList("pvz_btz_list", PBattleZoneStatus.Value2String(m_listStatus));
            GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("pvz_btz_activity", activity);
            GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("pvz_btz_isPlay", IsPlay);
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_btz_startTime", startTime.ToString());
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_btz_timer", timer.ToString());
            GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("pvz_btz_activity", activity);
            GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("pvz_btz_facebookCount", facebookCount);
        }
        else
        {
            if (changed == false)
            {
                return false;
            }
            GCryptPlayerPrefs.SetBool("pvz_btz_isOpenPopup", isOpenPopup);
            GCryptPlayerPrefs.SetList("pvz_btz_listEvent", PEventTime.Value2String(m_listEvent));
            GCryptPlayerPrefs.SetList("pvz_btz_list", PBattleZoneStatus.Value2String(m_listStatus));
            GCryptPlayerPrefs.SetInt("pvz_btz_activity", activity);
            GCryptPlayerPrefs.SetBool("pvz_btz_isPlay", IsPlay);
            GCryptPlayerPrefs.SetString("pvz_btz_startTime", startTime.ToString());
            GCryptPlayerPrefs.SetString("pvz_btz_timer", timer.ToString());
            GCryptPlayerPrefs.SetInt("pvz_btz_facebookCount", facebookCount);
            changed = false;
        }
        return true;
    }

    /// <summary>
    /// Does nothing while a session is already running, so invites gained mid-session only lengthen
    /// the next session.
    /// </summary>
    public void StartBattle()
    {
        if (!IsPlay)
        {
            IsPlay = true;
            
            
            m_listEvent.Clear();
            activity = PConfig.BATTLEZONE_ACTIVITY_DEFAULT;

            // 601초 + facebookCount*60
            int endOfSecond = PConfig.BATTLEZONE_TIME + (facebookCount * PConfig.BATTLEZONE_TIME_ADD_BY_INVITE);

            // The session grows by one bonus per invite: with 2 invites it lasts BATTLEZONE_TIME +
            // 2 * BATTLEZONE_TIME_ADD_BY_INVITE seconds.
            timer.Reset(0, 0, endOfSecond);
            // This is the zero point for the afterSec of every event queued below.
            startTime.Reset(0, 0, 0);
            Debug.Log("BZ endTime=" + endOfSecond);

            _AddNotification(timer.GetRemainSeconds());

            // Integer division drops a partial interval: with endOfSecond 600 and an interval of
            // 120, five events are queued at 120, 240, 360, 480 and 600 seconds.
            int countActivity = endOfSecond / PConfig.BATTLEZONE_ACTIVITY_DEC;
            for (int i = 1; i <= countActivity; ++i)
            {
                var e = new PEventTime();
                e.SetActivity(PConfig.BATTLEZONE_ACTIVITY_DEC * i);
                m_listEvent.Add(e);
            }

            int countResult = endOfSecond / PConfig.BATTLEZONE_BATTLE_TIME;
            for (int i = 1; i <= countResult; ++i)
            {
                var e = new PEventTime();
                e.SetResult(PConfig.BATTLEZONE_BATTLE_TIME * i);
                m_listEvent.Add(e);
            }
            changed = true;
        }
    }

    /// <summary>
    /// pos is only logged. The count feeds the next StartBattle and is reset when a session ends.
    /// </summary>
    public void AddInvite(int pos)
    {
        Debug.Log("PBtzManager:AddInvite pos=" + pos);
        ++facebookCount;
    }

    /// <summary>
    /// Returns "00:00" when no session runs; otherwise returns the remaining countdown.
    /// </summary>
    public string GetRemainBattleTime()
    {
        if (IsPlay == false)
        {
            return "00:00";
        }
        return timer.ToFormatString(false, true, true);
    }

    /// <summary>
    /// Runs even when no session is active, so the world-map HUD count stays current.
    /// </summary>
    void FixedUpdate()
    {
        // 월드맵 HUD: 확인하지 않은 결과 수.
        if ("Map" == UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
        {
            PHudCount hud = GSingletonMono<PWorldMapUIManager>.Inst.hudBattleZoneCount;
            hud.SetCount(GetNewCount());
            hud.gameObject.SetActive(0 < GetNewCount());
        }
        if (IsPlay == false)
        {
            return;
        }
        // i advances only when the current entry is kept, since RemoveAt shifts the next entry
        // into slot i. Activity events sit ahead of result events in the list, so when both are
        // due in the same step the activity drop applies first and lowers that result's win
        // chance.
        for (int i = 0; i < m_listEvent.Count; )
        {
            var e = m_listEvent[i];
            if (e.afterSec <= startTime.GetPastSeconds())
            {
                if (e.isActivity())
                {
                    // Clamped at zero, which keeps the index into BATTLEZONE_ACTIVITY_RATE from
                    // going negative.
                    activity = Mathf.Max(0, activity - 1);
                }
                else
                {
                    AddBattleResult();
                }
                m_listEvent.RemoveAt(i);
                changed = true;
            }
            else
            {
                ++i;
            }
        }
        // Checked after the event loop, so events that come due in the final step still fire
        // before the list is cleared.
        if (timer.IsExpired())
        {
            // reset 이후 IsPlay를 false로 바꾼다. 그전에 마무리 조치 해야 함.
            // event list 제거, timer reset 10분간 대기.
            m_listEvent.Clear();
            timer.Reset(0, 0, PConfig.BATTLEZONE_TIME);
            // EndOfPlay also resets invites and activity and cancels the pending notification.
            EndOfPlay();

            Debug.Log("PBattleZoneManager:FixedUpdate() timerEnd.IsExpired () isPlay=" + IsPlay);
            
            changed = true;
            return;
        }
    }

    // 결과 생성 등의 마무리 작업을 진행한다.
    private void EndOfPlay()
    {
        Debug.Log("PBattleZoneManager;EndOfPlay");
        IsPlay = false;
        facebookCount = 0;
        activity = PConfig.BATTLEZONE_ACTIVITY_DEFAULT;
        _RemoveNotification();
    }

    /// <summary>
    /// The outcome comes from the current activity, and a message is picked to match it. A reward
    /// type and count are drawn from the battlezone table only on a win, so a loss keeps the
    /// defaults.
    /// </summary>
    private void AddBattleResult()
    {
        var status = new PBattleZoneStatus();
        status.isNew = true;
        status.isWin = isWin();
        status.csvMsgSeq = GSingletonMono<PCsvManager>.Inst.csvBattlezoneMsg.GetRandomMsgSeq(status.isWin);

        if (status.isWin)
        {
            PBattleZone bz = GSingletonMono<PCsvManager>.Inst.csvBattlezone.GetRandom();
            status.type = bz.type;
            status.count = bz.count;
        }
        m_listStatus.Add(status);
        changed = true;
    }

    private bool isWin()
    {
        // Range(0, 100) with ints yields 0 to 99, and the <= test makes the rate inclusive: a rate
        // of 30 wins on 31 of the 100 values. activity must be a valid index into the rate table.
        return UnityEngine.Random.Range(0, 100) <= PConfig.BATTLEZONE_ACTIVITY_RATE[activity];
    }

    /// <summary>
    /// Marks every result as seen, which drops the HUD count to zero on the next FixedUpdate.
    /// </summary>
    public void HideNew()
    {
        for (int i = m_listStatus.Count - 1; i >= 0; --i)
        {
            m_listStatus[i].isNew = false;
        }
        changed = true;
    }

    public int GetNewCount()
    {
        int cnt = 0;
        for (int i = m_listStatus.Count - 1; i >= 0; --i)
        {
            if (m_listStatus[i].isNew == false)
            {
                continue;
            }
            ++cnt;
        }
        return cnt;
    }

    /// <summary>
    /// nSeq is a list index. Later results shift down by one after removal, and an out-of-range
    /// index throws ArgumentOutOfRangeException.
    /// </summary>
    public void RemoveStatus(int nSeq)
    {
        m_listStatus.RemoveAt(nSeq);
        changed = true;
    }

    public PBattleZoneStatus GetStatus(int nSeq)
    {
        return m_listStatus[nSeq];
    }

    public int GetStatusCount()
    {
        return m_listStatus.Count;
    }

    /// <summary>
    /// Reschedules the push for the remaining countdown of a running session; does nothing when no
    /// session runs.
    /// </summary>
    public void Notification()
    {
        if (IsPlay == false)
        {
            return;
        }
        _AddNotification(timer.GetRemainSeconds());
    }

    /// <summary>
    /// Skipped when the user has push turned off. The returned id is stored under a fixed prefs key
    /// and saved at once so _RemoveNotification can cancel it; a later call overwrites the stored
    /// id.
    /// </summary>
    private void _AddNotification(long fireAfterSec)
    {
        if (GSingletonMono<PUserManager>.Inst.push == false)
        {
            return;
        }
        String id = GSingletonMono<GVBNotificationManager>.Inst.Add(
            string.Empty,
            string.Empty,
            Localization.Get("BattleManager_result"),
            Localization.Get("BattleManager_notice"),
            Localization.Get("BattleManager_check"),
            string.Empty,
            fireAfterSec
            );
        GCryptPlayerPrefs.SetString(_GetPlayerPrefsID(), id);
        GCryptPlayerPrefs.Save();

        Debug.LogWarning("PBattleZoneManager::_AddNotification= time=" + DateTime.Now.AddSeconds(fireAfterSec));
    }

    private void _RemoveNotification()
    {
        // Cancels only when an id is stored; otherwise nothing is removed.
        string id = GCryptPlayerPrefs.GetString(_GetPlayerPrefsID(), string.Empty);
        if (string.IsNullOrEmpty(id) == false)
        {
            GSingletonMono<GVBNotificationManager>.Inst.Remove(id);
        }
        Debug.LogWarning("PBattleZoneManager::_RemoveNotification=");
    }

    private string _GetPlayerPrefsID()
    {
        return "BattleZoneNotification";
    }
}
