using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Quest progress: AddCount adds to every quest of the quest table that counts that category and
/// key; the counts are kept by quest seq.
/// </summary>
public class PQuestManager : GSingletonMono<PQuestManager>
{
    public bool changed { get; set; } // 세이브 대상이 변경됨.

    private Dictionary<int, GCryptValue<int>> m_hashCount = new Dictionary<int, GCryptValue<int>>();

    public void Load(bool cloud)
    {
        if (cloud)
        {
            PCommon.String2Dic(m_hashCount, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_quest_hashCount", string.Empty));
            changed = true;
        }
        else
        {
            PCommon.String2Dic(m_hashCount, GCryptPlayerPrefs.GetString("pvz_quest_hashCount", string.Empty));
            changed = false;
        }
    }

    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_quest_hashCount", PCommon.Dic2String(m_hashCount));
        }
        else
        {
            if (false == changed) return false;

            GCryptPlayerPrefs.SetString("pvz_quest_hashCount", PCommon.Dic2String(m_hashCount));
            changed = false;
        }
        return true;
    }

    public void AddCount(string category, string key, int nCount = 1)
    {
        List<int> listSeq = GSingletonMono<PCsvManager>.Inst.csvQuest.GetSeqs(category, key);
        for (int i = 0; i < listSeq.Count; ++i)
        {
            m_hashCount[listSeq[i]] = new GCryptValue<int>(_GetCount(listSeq[i]) + nCount);
            changed = true;
        }
    }

    private int _GetCount(int seq)
    {
        GCryptValue<int> cv;
        return m_hashCount.TryGetValue(seq, out cv) ? cv.value : 0;
    }
}
