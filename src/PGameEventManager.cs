/*
 * Holds inspector-configured event data and the player's event progress. At Start it turns each
 * event's date strings into DateTime values, extends the infinity-heart target days with weekly
 * repeats, and switches OnHeart on when today falls on a target day inside the event window.
 * Progress counters live in lazily created GCryptValue wrappers behind properties whose int
 * setters clamp values below zero to zero and set changed only on a real change. Save and Load use
 * the same GCryptPlayerPrefs keys, each suffixed with EventCount so separate events keep separate
 * progress.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Globalization;

[Serializable]
public class EventList
{
    public GameObject EventRewardPopup;
    public EType Type = EType.None;
    public string StartDate = "01-01-2017";
    /// <summary>
    /// Filled from StartDate by Start; the inspector string is the source and this value is derived
    /// from it.
    /// </summary>
    public DateTime StartTime;
    public string EndDate = "01-31-2017";
    public DateTime EndTime;
    public int ClearCount = 0;
    [SerializeField]
    public EventReward[] reward = new EventReward[4];
}

[Serializable]
public class EventReward
{
    public RewardType rewardtype;
    public int rewardCount;
}

[Serializable]
public class InfinityHeart
{
    public string StartDate;
    public DateTime StartTime;
    public string EndDate;
    public DateTime EndTime;
    public bool OnHeart;
    /// <summary>
    /// Start reads indexes 0, 1 and 2 as the seed days of month, so at least three must be set in
    /// the inspector; the capacity argument does not add any entries.
    /// </summary>
    public List<int> TargetDays = new List<int>(3);
}

[Serializable]
public class StraweberryClear
{
    /// <summary>
    /// Set by the IsClearStrawberry setter only when the stored value actually changes.
    /// </summary>
    public bool changed { get; set; } // 세이브 대상이 변경됨.
    public string Name;
    [SerializeField]
    public GCryptValue<int> isClear;
    public int IsClearStrawberry
    {
        get
        {
            if (isClear == null)
            {
                isClear = new GCryptValue<int>();
            }
            return isClear.value;
        }
        set
        {
            if (isClear == null)
            {
                isClear = new GCryptValue<int>();
            }
            // Negative input becomes 0, so -3 stores 0; writing the value already held leaves
            // changed untouched.
            var clamped = Mathf.Max(0, value);
            if (isClear.value != clamped)
            {
                isClear.value = clamped;
                changed = true;
            }
        }
    }
    public EventReward[] Rewards;
}

public class PGameEventManager : GSingletonMono<PGameEventManager>
{
    public bool changed { get; set; } // 세이브 대상이 변경됨.
    [SerializeField]
    public InfinityHeart HeratEvent;
    [SerializeField]
    public StraweberryClear[] StrawberryClearList;
    public string EventCount;
    public GCryptValue<int> m_LevelClearCount;
    public GCryptValue<int> m_GetFlowerCount;
    public GCryptValue<bool> m_IsRewardLevelClear;
    public GCryptValue<bool> m_IsRewardGetFlower;
    public GCryptValue<int> m_IsClearStrawberry;
    public bool CheckStrawBerryLevel;
    [SerializeField]
    public List<EventList> EL = new List<EventList>();

    private void Start()
    {
        for (int i = 0; i < EL.Count; i++)
        {
            // Parsed with the invariant culture, so an "MM-dd-yyyy" string reads the same on every
            // device whatever its date format.
            EL[i].StartTime = Convert.ToDateTime(EL[i].StartDate, CultureInfo.InvariantCulture);
            EL[i].EndTime = Convert.ToDateTime(EL[i].EndDate, CultureInfo.InvariantCulture);
            Debug.Log("Start Date " + EL[i].StartTime.ToString());
            Debug.Log("End Date " + EL[i].EndTime.ToString());
        }
        HeratEvent.StartTime = Convert.ToDateTime(HeratEvent.StartDate, CultureInfo.InvariantCulture);
        HeratEvent.EndTime = Convert.ToDateTime(HeratEvent.EndDate, CultureInfo.InvariantCulture);
        Debug.Log("Day : " + HeratEvent.StartTime.Day);
        Debug.Log("Start Date " + HeratEvent.StartTime.ToString());
        Debug.Log("End Date " + HeratEvent.EndTime.ToString());
        // Taken once so the window test and the day match below use the same instant.
        DateTime now = System.DateTime.Now;
        // Each of the three loops adds weekly repeats of one seed up to the end date's day of
        // month. New days are appended after the seeds, so indexes 0 to 2 still hold the seeds for
        // the next loop. With seeds 3, 5, 6 and an end day of 30, the list becomes 3, 5, 6, 10,
        // 12, 13, 17, 19, 20, 24, 26, 27 after the sort.
        for (int i = 1; i <= HeratEvent.EndTime.Day; i++)
        {
            int day = HeratEvent.TargetDays[0] + 7 * i;
            if (day > HeratEvent.EndTime.Day)
            {
                break;
            }
            else
            {
                HeratEvent.TargetDays.Add(day);
            }
        }

        for (int i = 1; i <= HeratEvent.EndTime.Day; i++)
        {
            int day = HeratEvent.TargetDays[1] + 7 * i;
            if (day > HeratEvent.EndTime.Day)
            {
                break;
            }
            else
            {
                HeratEvent.TargetDays.Add(day);
            }
        }
        for (int i = 1; i <= HeratEvent.EndTime.Day; i++)
        {
            int day = HeratEvent.TargetDays[2] + 7 * i;
            if (day > HeratEvent.EndTime.Day)
            {
                break;
            }
            else
            {
                HeratEvent.TargetDays.Add(day);
            }
        }
        HeratEvent.TargetDays.Sort();
        // The window runs from the start date's midnight to the end of the end date, and days are
        // matched by day of month only, so this assumes the event stays inside a single month.
        if (DateTime.Compare(now, HeratEvent.StartTime) > 0 && DateTime.Compare(now, HeratEvent.EndTime.AddDays(1)) < 0)
        {
            for (int i = 0; i < HeratEvent.TargetDays.Count; i++)
            {
                // Inside the window OnHeart is only ever set to true here; if no day matches, it
                // keeps the value it already had.
                if (now.Day == HeratEvent.TargetDays[i])
                {
                    HeratEvent.OnHeart = true;
                }
            }
        }
        else
        {
            HeratEvent.OnHeart = false;
        }
    }

    /// <summary>
    /// Writes every key regardless of changed and of the cloud flag, and does not clear changed.
    /// With EventCount "3" the first key is pvz_event_levelClear_3.
    /// </summary>
    public void Save(bool cloud = false)
    {
        GCryptPlayerPrefs.SetInt("pvz_event_levelClear_" + EventCount, this.LevelClear);
        GCryptPlayerPrefs.SetInt("pvz_event_getFlower_" + EventCount, this.GetFlower);
        GCryptPlayerPrefs.SetBool("pvz_event_isRewardLevelClear_" + EventCount, this.IsRewardLevelClear);
        GCryptPlayerPrefs.SetBool("pvz_event_isRewardGetFlower_" + EventCount, this.IsRewardGetFlower);
        for (int i = 0; i < StrawberryClearList.Length; i++)
        {
            // Strawberry keys are indexed by position, for example pvz_event_level_e_3_0 for the
            // first entry, so reordering StrawberryClearList maps saved values onto different
            // entries.
            GCryptPlayerPrefs.SetInt("pvz_event_level_e_" + EventCount + "_" + i, StrawberryClearList[i].IsClearStrawberry);
        }



    }

    public void Load(bool cloud)
    {
        // The current value is passed as the default, so a missing key leaves the in-memory value
        // as it is; the int setters then mark changed only if a loaded value differs.
        LevelClear = GCryptPlayerPrefs.GetInt("pvz_event_levelClear_" + EventCount, LevelClear);
        GetFlower = GCryptPlayerPrefs.GetInt("pvz_event_getFlower_" + EventCount, GetFlower);
        IsRewardLevelClear = GCryptPlayerPrefs.GetBool("pvz_event_isRewardLevelClear_" + EventCount, IsRewardLevelClear);
        IsRewardGetFlower = GCryptPlayerPrefs.GetBool("pvz_event_isRewardGetFlower_" + EventCount, IsRewardGetFlower);
        for (int i = 0; i < StrawberryClearList.Length; i++)
        {
            StrawberryClearList[i].IsClearStrawberry = GCryptPlayerPrefs.GetInt("pvz_event_level_e_" + EventCount + "_" + i, StrawberryClearList[i].IsClearStrawberry);
        }

    }
    public int LevelClear
    {
        get
        {
            // The wrapper may be null when the serialized field was never assigned, so it is
            // created on first use by either accessor.
            if (m_LevelClearCount == null)
            {
                m_LevelClearCount = new GCryptValue<int>();
            }
            return m_LevelClearCount.value;
        }
        set
        {
            if (m_LevelClearCount == null)
            {
                m_LevelClearCount = new GCryptValue<int>();
            }

            var clamped = Mathf.Max(0, value);
            if (m_LevelClearCount.value != clamped)
            {
                m_LevelClearCount.value = clamped;
                changed = true;
            }
        }
    }
    public int GetFlower
    {
        get
        {
            if (m_GetFlowerCount == null)
            {
                m_GetFlowerCount = new GCryptValue<int>();
            }
            return m_GetFlowerCount.value;
        }
        set
        {
            if (m_GetFlowerCount == null)
            {
                m_GetFlowerCount = new GCryptValue<int>();
            }

            var clamped = Mathf.Max(0, value);
            if (m_GetFlowerCount.value != clamped)
            {
                m_GetFlowerCount.value = clamped;
                changed = true;
            }
        }
    }
    public bool IsRewardLevelClear
    {
        get
        {
            if (m_IsRewardLevelClear == null)
            {
                m_IsRewardLevelClear = new GCryptValue<bool>();
            }
            return m_IsRewardLevelClear.value;
        }
        set
        {
            if (m_IsRewardLevelClear == null)
            {
                m_IsRewardLevelClear = new GCryptValue<bool>();
            }

            // Unlike the int counters, the bool setters write through without a comparison and
            // never set changed.
            m_IsRewardLevelClear.value = value;
        }
    }
    public bool IsRewardGetFlower
    {
        get
        {
            if (m_IsRewardGetFlower == null)
            {
                m_IsRewardGetFlower = new GCryptValue<bool>();
            }
            return m_IsRewardGetFlower.value;
        }
        set
        {
            if (m_IsRewardGetFlower == null)
            {
                m_IsRewardGetFlower = new GCryptValue<bool>();
            }

            m_IsRewardGetFlower.value = value;
        }
    }
    /// <summary>
    /// Kept apart from the per-entry values in StrawberryClearList; Save and Load do not touch this
    /// one.
    /// </summary>
    public int IsClearStrawberry
    {
        get
        {
            if (m_IsClearStrawberry == null)
            {
                m_IsClearStrawberry = new GCryptValue<int>();
            }
            return m_IsClearStrawberry.value;
        }
        set
        {
            if (m_IsClearStrawberry == null)
            {
                m_IsClearStrawberry = new GCryptValue<int>();
            }

            var clamped = Mathf.Max(0, value);
            if (m_IsClearStrawberry.value != clamped)
            {
                m_IsClearStrawberry.value = clamped;
                changed = true;
            }
        }
    }


}
