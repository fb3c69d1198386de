/*
 * Keeps world-map progress in encrypted values and saves it to the cloud store or to local prefs
 * under the same keys. The local Save writes only while changed is set, and a cloud Load leaves
 * changed raised. Best grades and clear counts are keyed by stage ID, which is the stage index
 * plus one, and are stored as text. The session properties (playStageIndex, nextPopup, naviMoving
 * and the rest) are left alone by Load and Save; PUIWorldmap reads them while building and
 * animating the map.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// World-map progress: the newest unlocked stage (nowStageIndex), the stage being played, the
/// world map shown, and each stage's best grade and clear count (by stage ID). Init shows the
/// current world map.
/// </summary>
public class PWorldMapManager : GSingletonMono<PWorldMapManager>
{
    public bool changed { get; set; } // 세이브 대상이 변경됨.

    private GCryptValue<int> m_cvNowStageIndex;
    private GCryptValue<int> m_cvWorldMapID;
    /// <summary>
    /// Keyed by stage ID. A stage missing from either dictionary reads as grade 0 and count 0.
    /// </summary>
    private Dictionary<int, GCryptValue<int>> m_hashClearGrade = new Dictionary<int, GCryptValue<int>>();
    private Dictionary<int, GCryptValue<int>> m_hashClearCount = new Dictionary<int, GCryptValue<int>>();
    private PWorldMapData m_worldMapData = new PWorldMapData();

    public int playStageIndex { get; set; }
    public string eventStageIndex { get; set; }
    /// <summary>
    /// PUIWorldmap reads it in Awake and clears it in Start, so each time it is set, one clear
    /// sequence is offered.
    /// </summary>
    public bool nextPopup { get; set; }
    public bool updateScrollPos { get; set; }
    /// <summary>
    /// PUIWorldmap holds it true while the navi walks after a first clear. Reset clears it, so a
    /// map destroyed mid-walk does not leave it set.
    /// </summary>
    public bool naviMoving { get; set; }

    public int nowStageIndex
    {
        get
        {
            if (m_cvNowStageIndex == null) m_cvNowStageIndex = new GCryptValue<int>();
            return m_cvNowStageIndex.value;
        }
        set
        {
            if (m_cvNowStageIndex == null) m_cvNowStageIndex = new GCryptValue<int>();
            if (m_cvNowStageIndex.value != value)
            {
                m_cvNowStageIndex.value = value;
                changed = true;
            }
        }
    }

    /// <summary>
    /// The world map shown, from 1.
    /// </summary>
    public int worldMapID
    {
        get
        {
            // A missing value starts at world 1, while nowStageIndex starts at stage index 0.
            if (m_cvWorldMapID == null) m_cvWorldMapID = new GCryptValue<int>(1);
            return m_cvWorldMapID.value;
        }
        set
        {
            if (m_cvWorldMapID == null) m_cvWorldMapID = new GCryptValue<int>(1);
            if (m_cvWorldMapID.value != value)
            {
                m_cvWorldMapID.value = value;
                changed = true;
            }
        }
    }

    public PWorldMapData worldMapData
    {
        get { return m_worldMapData; }
    }

    /// <summary>
    /// The player's level: the stage ID of the newest unlocked stage.
    /// </summary>
    public int Lv
    {
        get { return GetStageID(nowStageIndex); }
    }

    /////////////////////////////////////////////////

    public void Load(bool cloud)
    {
        // Both branches use the same keys and defaults. A cloud load keeps changed raised so the
        // next local Save copies it down.
        if (cloud)
        {
            nowStageIndex = GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("pvz_map_nowStageIndex", 0);
            worldMapID = GSingletonMono<GVBCloudServiceManager>.Inst.GetInt("pvz_map_worldMapID", 1);
            PCommon.String2Dic(m_hashClearGrade, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_map_hashClearGrade", string.Empty));
            PCommon.String2Dic(m_hashClearCount, GSingletonMono<GVBCloudServiceManager>.Inst.GetString("pvz_map_hashClearCount", string.Empty));
            changed = true;
        }
        else
        {
            nowStageIndex = GCryptPlayerPrefs.GetInt("pvz_map_nowStageIndex", 0);
            worldMapID = GCryptPlayerPrefs.GetInt("pvz_map_worldMapID", 1);
            PCommon.String2Dic(m_hashClearGrade, GCryptPlayerPrefs.GetString("pvz_map_hashClearGrade", string.Empty));
            PCommon.String2Dic(m_hashClearCount, GCryptPlayerPrefs.GetString("pvz_map_hashClearCount", string.Empty));
            // The setters above may have raised changed, so it is cleared only after them.
            changed = false;
        }
    }

    public bool Save(bool cloud)
    {
        if (cloud)
        {
            GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("pvz_map_nowStageIndex", nowStageIndex);
            GSingletonMono<GVBCloudServiceManager>.Inst.SetInt("pvz_map_worldMapID", worldMapID);
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_map_hashClearGrade", PCommon.Dic2String(m_hashClearGrade));
            GSingletonMono<GVBCloudServiceManager>.Inst.SetString("pvz_map_hashClearCount", PCommon.Dic2String(m_hashClearCount));
        }
        else
        {
            if (false == changed) return false;

            GCryptPlayerPrefs.SetInt("pvz_map_nowStageIndex", nowStageIndex);
            GCryptPlayerPrefs.SetInt("pvz_map_worldMapID", worldMapID);
            GCryptPlayerPrefs.SetString("pvz_map_hashClearGrade", PCommon.Dic2String(m_hashClearGrade));
            GCryptPlayerPrefs.SetString("pvz_map_hashClearCount", PCommon.Dic2String(m_hashClearCount));
            changed = false;
        }
        return true;
    }

    /// <summary>
    /// Shows the world map worldMapID; a map already shown is replaced.
    /// </summary>
    public void Init()
    {
        // The map shown follows worldMapID alone, so set worldMapID before calling this to switch
        // worlds.
        GSingletonMono<PWorldMapUIManager>.Inst.uiWorldMapLoading.Load(worldMapID);
    }

    /// <summary>
    /// Drops the map shown and the moving state, so the next Init builds it again from the saved
    /// progress.
    /// </summary>
    public void Reset()
    {
        // Destroying the map object also removes its stage nodes and the navi, since PUIWorldmap
        // parents them under itself.
        PUIWorldmap uiWorldmap = GSingletonMono<PWorldMapUIManager>.Inst.uiWorldMapLoading.uiWorldmap;
        if (null != uiWorldmap)
            Destroy(uiWorldmap.gameObject);

        updateScrollPos = false;
        naviMoving = false;
    }

    /// <summary>
    /// Stage IDs count from 1 in stage order.
    /// </summary>
    public int GetStageID(int stageIndex)
    {
        // Index 0 is ID 1. Lv, the grade and count dictionaries and the reward lookup all use IDs.
        return stageIndex + 1;
    }

    public int GetStageClearGrade(int stageID)
    {
        GCryptValue<int> cv;
        return m_hashClearGrade.TryGetValue(stageID, out cv) ? cv.value : 0;
    }

    /// <summary>
    /// Keeps the best grade.
    /// </summary>
    public void UpdateStageClearGrade(int stageID, int grade)
    {
        // An equal or lower grade changes nothing, so replaying a stage cannot lower its stars.
        if (grade <= GetStageClearGrade(stageID))
            return;

        m_hashClearGrade[stageID] = new GCryptValue<int>(grade);
        changed = true;
    }

    public int GetStageClearCount(int stageID)
    {
        GCryptValue<int> cv;
        return m_hashClearCount.TryGetValue(stageID, out cv) ? cv.value : 0;
    }

    public void AddStageClearCount(int stageID)
    {
        // Each call counts one clear, so PUIWorldmap sees a count of 1 only right after a stage's
        // first clear.
        m_hashClearCount[stageID] = new GCryptValue<int>(GetStageClearCount(stageID) + 1);
        changed = true;
    }
}
