/*
 * Runs the lab's timed research nodes. For each of PConfig.LAB_NODE_COUNT nodes it keeps a status,
 * a PRemainTime timer and the node's lab CSV row in three lists that share one index. Entering the
 * Map scene starts the nodes the world-map level has unlocked. FixedUpdate resolves each pending
 * node whose timer has expired into FINISH or FAIL by a random roll and refreshes the map's badge
 * HUD. Per-node reminders are scheduled through GVBNotificationManager, and their guids are kept
 * in GCryptPlayerPrefs so they can be removed later.
 */
using UnityEngine;
using System.Collections.Generic;

public class PLabManager : GSingletonMono<PLabManager>
{
    private GCryptValue<bool> m_cvOpenPopup;
    List<PLabStatus> listStatus = new List<PLabStatus>();
    List<PRemainTime> listTimer = new List<PRemainTime>();
    List<PLab> listCsv = new List<PLab>();

    /////////////////////////////////////////////////

    public bool changed { get; set; } // 세이브 대상이 변경됨.

    public bool isOpenPopup
    {
        get
        {
            if (m_cvOpenPopup == null) m_cvOpenPopup = new GCryptValue<bool>();
            return m_cvOpenPopup.value;
        }
        set
        {
            if (m_cvOpenPopup == null) m_cvOpenPopup = new GCryptValue<bool>();
            if (m_cvOpenPopup.value != value)
            {
                m_cvOpenPopup.value = value;
                changed = true;
            }
        }
    }

    /////////////////////////////////////////////////

    public override void Awake()
    {
        base.Awake();
        UnityEngine.SceneManagement.SceneManager.sceneLoaded += _OnSceneLoaded;

        // Reads the lab table through PCsvManager, so that singleton must exist by now; every node
        // index gets a status, a timer and a row.
        for (int i = 0; i < PConfig.LAB_NODE_COUNT; ++i)
        {
            listStatus.Add(new PLabStatus());
            listTimer.Add(new PRemainTime());
            listCsv.Add(PCsvManager.Inst.csvLab.Get(i));
        }
    }

    public void Load(bool cloud)
    {
        if (cloud)
        {
            isOpenPopup = GSingletonMono<GVBCloudServiceManager>.Inst.GetBool("pvz_lab_isOpenPopup", false);
            PLabStatus.String2Value(listStatus, GSingletonMono<GVBCloudServiceManager>.Inst.GetList("pvz_lab_listStatus"));
            // If fewer statuses were saved than there are nodes, new ones are added, and each
            // timer is attached to its stored expire time so research keeps counting across
            // sessions.
            for (int i = 0; i < PConfig.LAB_NODE_COUNT; ++i)
            {
                var timer = listTimer[i];
                if (i >= listStatus.Count) listStatus.Add(new PLabStatus());
                timer.Attach(listStatus[i].expireTime);
            }
            // Cloud data is marked changed so the next local save writes it to device storage.
            changed = true;
        }
        else
        {
            isOpenPopup = GCryptPlayerPrefs.GetBool("pvz_lab_isOpenPopup", false);
            PLabStatus.String2Value(listStatus, GCryptPlayerPrefs.GetList("pvz_lab_listStatus"));
            for (int i = 0; i < PConfig.LAB_NODE_COUNT; ++i)
            {
                var timer = listTimer[i];
                if (i >= listStatus.Count) listStatus.Add(new PLabStatus());
                timer.Attach(listStatus[i].expireTime);
            }
            changed = false;
        }
    }

    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetBool("pvz_lab_isOpenPopup", isOpenPopup);
            for (int i = 0; i < PConfig.LAB_NODE_COUNT; ++i)
            {
                var timer = listTimer[i];
                // Copies the live timer into each status before serializing, so the saved expire
                // time matches the running timer.
                listStatus[i].expireTime = timer.ToString();
            }
            GSingletonMono<GVBCloudServiceManager>.Inst.SetList("pvz_lab_listStatus", PLabStatus.Value2String(listStatus));
        }
        else
        {
            // A local save with nothing changed writes nothing and returns false.
            if (false == changed) return false;

            GCryptPlayerPrefs.SetBool("pvz_lab_isOpenPopup", isOpenPopup);
            for (int i = 0; i < PConfig.LAB_NODE_COUNT; ++i)
            {
                var timer = listTimer[i];
                listStatus[i].expireTime = timer.ToString();
            }
            GCryptPlayerPrefs.SetList("pvz_lab_listStatus", PLabStatus.Value2String(listStatus));
            changed = false;
        }
        return true;
    }

    public PLabStatus Get(int n)
    {
        // An out-of-range n gives null here, while GetTimer and GetRemainSeconds index the list
        // directly.
        if (listStatus.Count <= n) return null;
        return listStatus[n];
    }

    public PRemainTime GetTimer(int n)
    {
        return listTimer[n];
    }

    public int GetBadgeCount()
    {
        int count = 0;
        for (int i = 0; i < listStatus.Count; ++i)
        {
            // Counts the nodes whose status reports isEnd, which is the number shown on the map
            // badge.
            if (!listStatus[i].isEnd()) continue;
            count++;
        }
        return count;
    }

    // 새로 해금된 실험실 노드들은 새로 등록되었으니 즉시 시작.
    public int StartNewNodes()
    {
        int count = 0;
        for (int i = 0; i < listStatus.Count; ++i)
        {
            PLab csv = listCsv[i];
            // With world-map level 5, for example, a row needing level 6 is skipped. Only locked
            // nodes not yet flagged new are started.
            if (GSingletonMono<PWorldMapManager>.Inst.Lv < csv.lv) continue;

            var status = listStatus[i];
            if (!status.isLock()) continue;
            if (status.isNew) continue;                     //! 이미 시작됨.

            Debug.Log(string.Format("PLabManager:StartNewNodes() n={0} type={1} new={2}", i, status.type, status.isNew));
            // The type is set directly rather than through SetStatus, so no reminder notification
            // is scheduled for these nodes here.
            status.type = PLabStatus.E_TYPE.PENDING;
            status.isNew = true;
            ResetTime(i);
            count++;
        }
        return count;
    }

    //! 월드맵 갈때 새노드가 추가된걸 팝업 한번만 보여주고 clear 한다.
    public void ClearNewNode()
    {
        for (int i = 0; i < listStatus.Count; ++i)
        {
            PLab csv = listCsv[i];
            if (GSingletonMono<PWorldMapManager>.Inst.Lv < csv.lv) continue;

            var status = listStatus[i];
            status.isNew = false;
        }
    }

    void _OnSceneLoaded(UnityEngine.SceneManagement.Scene scene, UnityEngine.SceneManagement.LoadSceneMode mode)
    {
        if ("Map" != scene.name) return;

        // The nodes announced on the last visit are no longer new; nodes opened since are started,
        // announced and kept new until the next visit.
        ClearNewNode();
        // changed is set and the popup shown only when at least one node started.
        if (0 < StartNewNodes())
        {
            changed = true;
            GSingletonMono<PWorldMapUIManager>.Inst.uiPopupNotification.gameObject.SetActive(true);
        }
    }

    void FixedUpdate()
    {
        for (int i = 0; i < listStatus.Count; ++i)
        {
            var status = listStatus[i];
            if (status.type != PLabStatus.E_TYPE.PENDING) continue;

            var timer = listTimer[i];
            if (!timer.IsExpired()) continue;

            // 끝남.
            PLab csv = listCsv[i];
            // Random.Range with floats includes both ends, so the roll from 0 to 100 is compared
            // with the row's ratio as a percentage: with ratio 30, rolls up to 30 finish and the
            // rest fail. The node leaves PENDING either way, so it is rolled only once.
            float probability = Random.Range(0f, 100.0f);
            if (probability <= csv.ratio)
            {
                SetStatus(i, PLabStatus.E_TYPE.FINISH, false);
            }
            else
            {
                SetStatus(i, PLabStatus.E_TYPE.FAIL, false);
            }
        }

        // 월드맵 HUD: 받을 노드 수.
        if ("Map" == UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
        {
            PHudCount hud = GSingletonMono<PWorldMapUIManager>.Inst.hudLabCount;
            hud.SetCount(GetBadgeCount());
            hud.gameObject.SetActive(0 < GetBadgeCount());
        }
    }

    public int GetRemainSeconds(int n)
    {
        return listTimer[n].GetRemainSeconds();
    }

    /// <summary>
    /// 연구소 콤보의 상태 조작하고 알림을 다시 등록하자.
    /// </summary>
    /// <param name="n"></param>
    /// <param name="type"></param>
    public void SetStatus(int n, PLabStatus.E_TYPE type, bool resetTime = false)
    {
        if (type == PLabStatus.E_TYPE.FINISH)
        {
            // A finish bumps the lifetime completion count, reports it as achievement progress,
            // and drops the node's pending reminder.
            GSingletonMono<PUserManager>.Inst.labComplteCnt++;
            GSingletonMono<PAchievementsManager>.Inst.UpdateProgress(PAchievementsCsv.E_TYPE.Lap, GSingletonMono<PUserManager>.Inst.labComplteCnt);

            _RemoveNotification(n);
        }
        listStatus[n].type = type;      //! 주의. GStatus | PLabStatus 가 잘 구분될것.
        // The timer is reset before the notification below, so a new PENDING reminder uses the
        // fresh remaining time.
        if (resetTime)
        {
            ResetTime(n);
        }

        if (type == PLabStatus.E_TYPE.PENDING)
        {
            _AddNotification(n, listTimer[n].GetRemainSeconds());       // 연구.
        }

        changed = true;
    }

    /// <summary>
    /// 연구되고 있는 시간.
    /// </summary>
    /// <param name="n"></param>
    public void ResetTime(int n)
    {
        // Restarts the timer from the row's min value and writes its string form into the status
        // at once, so a save made right away holds the new expire time.
        listTimer[n].Reset(0, listCsv[n].min, 0);
        listStatus[n].expireTime = listTimer[n].ToString();
    }

    /// <summary>
    /// 앱 종료할 때 호출.
    /// </summary>
    public void Notification()
    {
        for (int idx = 0, cnt = listTimer.Count; idx < cnt; idx++)
        {
            // Ended and locked nodes need no reminder; every other node gets one for its remaining
            // time.
            if (listStatus[idx].isEnd() || listStatus[idx].isLock())
            {
                continue;
            }
            _AddNotification(idx, listTimer[idx].GetRemainSeconds());
        }
    }

    void _AddNotification(int idx, long fireAfterSec)
    {
        // With push turned off nothing is scheduled, and an existing reminder is not removed
        // either.
        if (!GSingletonMono<PUserManager>.Inst.push) return;
        _RemoveNotification(idx);
        // 연구 완료.
        var guid = GSingletonMono<GVBNotificationManager>.Inst.Add(string.Empty, string.Empty, Localization.Get("LabManager_notice"), Localization.Get("LabManager_done"), Localization.Get("LabManager_get"), string.Empty, fireAfterSec);
        // Only the latest guid per node is kept; the older reminder is removed above before its guid
        // is overwritten. Save is forced so the guid survives an app kill.
        GCryptPlayerPrefs.SetString(_GetPlayerPrefsID(idx), guid);
        GCryptPlayerPrefs.Save();
        Debug.LogWarning("PLabManager::_AddNotification="+idx+" time="+System.DateTime.Now.AddSeconds(fireAfterSec).ToString());
    }

    void _RemoveNotification(int idx)
    {
        string guid = GCryptPlayerPrefs.GetString(_GetPlayerPrefsID(idx), string.Empty);
        if (string.IsNullOrEmpty(guid))
        {
            // fire 되어 지워졌을 거다.
        }
        else
        {
            GSingletonMono<GVBNotificationManager>.Inst.Remove(guid);
        }
        Debug.LogWarning("PLabManager::_RemoveNotification=" + idx);
    }

    string _GetPlayerPrefsID(int idx)
    {
        // One key per node, for example LapNotification2 for node 2.
        return "LapNotification" + idx.ToString();
    }
}
