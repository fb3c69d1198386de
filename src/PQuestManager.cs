using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Quest progress: AddCount adds to every quest of the quest table that counts that category and
/// key, up to the quest's target; the counts and the claimed rewards are kept by quest seq. A quest
/// that reaches its target is announced once on the map (uiPopupQuestNotify), and the map's quest
/// counter (hudQuestCount) shows the finished quests not yet claimed.
/// </summary>
public class PQuestManager : GSingletonMono<PQuestManager>
{
    public bool changed { get; set; } // 세이브 대상이 변경됨.

    private Dictionary<int, GCryptValue<int>> m_hashCount = new Dictionary<int, GCryptValue<int>>();
    private Dictionary<int, GCryptValue<bool>> m_hashReward = new Dictionary<int, GCryptValue<bool>>();
    private List<int> m_listNotify = new List<int>();    // 끝났지만 아직 알리지 않은 퀘스트.

    public void Load(bool cloud)
    {
        if (cloud)
        {
            PCommon.String2Dic(m_hashCount, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_quest_hashCount", string.Empty));
            PCommon.String2Dic(m_hashReward, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_quest_hashReward", string.Empty));
            changed = true;
        }
        else
        {
            PCommon.String2Dic(m_hashCount, GCryptPlayerPrefs.GetString("pvz_quest_hashCount", string.Empty));
            PCommon.String2Dic(m_hashReward, GCryptPlayerPrefs.GetString("pvz_quest_hashReward", string.Empty));
            changed = false;
        }
    }

    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_quest_hashCount", PCommon.Dic2String(m_hashCount));
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_quest_hashReward", PCommon.Dic2String(m_hashReward));
        }
        else
        {
            if (false == changed) return false;

            GCryptPlayerPrefs.SetString("pvz_quest_hashCount", PCommon.Dic2String(m_hashCount));
            GCryptPlayerPrefs.SetString("pvz_quest_hashReward", PCommon.Dic2String(m_hashReward));
            changed = false;
        }
        return true;
    }

    // While the map is up, its quest counter shows the quests to claim, from the map's first frame
    // on, and quests finished meanwhile (also in a level) are announced one at a time.
    void Update()
    {
        if ("Map" != SceneManager.GetActiveScene().name) return;

        PWorldMapUIManager ui = GSingletonMono<PWorldMapUIManager>.Inst;
        ui.hudQuestCount.gameObject.SetActive(true);
        ui.hudQuestCount.SetCount(GetRewardCount());

        if (0 == m_listNotify.Count || ui.uiPopupQuestNotify.gameObject.activeSelf) return;

        ui.uiPopupQuestNotify.Init(GSingletonMono<PCsvManager>.Inst.csvQuest.Get(m_listNotify[0]).desc);
        ui.uiPopupQuestNotify.gameObject.SetActive(true);
        m_listNotify.RemoveAt(0);
    }

    public void AddCount(string category, string key, int nCount = 1)
    {
        PQuestCsv csvQuest = GSingletonMono<PCsvManager>.Inst.csvQuest;
        List<int> listSeq = csvQuest.GetSeqs(category, key);
        for (int i = 0; i < listSeq.Count; ++i)
        {
            int target = csvQuest.Get(listSeq[i]).count;
            int now = GetCount(listSeq[i]);
            if (target <= now) continue;

            now = Mathf.Min(target, now + nCount);
            m_hashCount[listSeq[i]] = new GCryptValue<int>(now);
            changed = true;
            if (target <= now) m_listNotify.Add(listSeq[i]);
        }
    }

    public int GetCount(int seq)
    {
        GCryptValue<int> cv;
        return m_hashCount.TryGetValue(seq, out cv) ? cv.value : 0;
    }

    public bool IsDone(int seq)
    {
        return GSingletonMono<PCsvManager>.Inst.csvQuest.Get(seq).count <= GetCount(seq);
    }

    public bool IsRewarded(int seq)
    {
        GCryptValue<bool> cv;
        return m_hashReward.TryGetValue(seq, out cv) && cv.value;
    }

    /// <summary>
    /// How many quests are finished and not yet claimed.
    /// </summary>
    public int GetRewardCount()
    {
        PQuestCsv csvQuest = GSingletonMono<PCsvManager>.Inst.csvQuest;
        int cnt = 0;
        for (int i = 0; i < csvQuest.count; ++i)
        {
            int seq = csvQuest.GetAt(i).seq;
            if (IsDone(seq) && !IsRewarded(seq)) ++cnt;
        }
        return cnt;
    }

    /// <summary>
    /// Claims a finished quest once: its reward goes to the mailbox. False when the quest is not
    /// finished or already claimed.
    /// </summary>
    public bool Reward(int seq)
    {
        if (!IsDone(seq) || IsRewarded(seq)) return false;

        PQuestCsv.S_Quest csv = GSingletonMono<PCsvManager>.Inst.csvQuest.Get(seq);
        m_hashReward[seq] = new GCryptValue<bool>(true);
        changed = true;
        GSingletonMono<PMailBoxManager>.Inst.Add(PMailBoxManager.E_TYPE.E_QUEST, csv.itemType, csv.itemCount);
        return true;
    }
}
