using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The world maps' stages, as the map prefabs held them: Csv/WorldMap has one row per stage in
/// stage order (the row is the stage index), with the world that holds it, its position on that
/// map, and whether it is a reward stage or a locked stage. A reward stage's prize is the
/// RewardLevel table's row for its stage ID.
/// </summary>
public class PWorldMapData : GCSVParser
{
    public class S_Stage
    {
        public int world;
        public Vector3 pos;
        public bool reward;
        public bool lockStage;
    }

    private List<S_Stage> m_listStage;
    private Dictionary<int, KeyValuePair<PItemManager.E_TYPE, int>> m_hashReward;

    public List<S_Stage> listStage
    {
        get
        {
            if (null == m_listStage)
            {
                m_listStage = new List<S_Stage>();
                SetCallback(OnCallback);
                Parse(Resources.Load<TextAsset>("Csv/WorldMap").text);
            }
            return m_listStage;
        }
    }

    private void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Stage stage = new S_Stage();
        stage.world = GetItem_Int(hashValue, "World");
        stage.pos = new Vector3(GetItem_Float(hashValue, "X"), GetItem_Float(hashValue, "Y"));
        stage.reward = 1 == GetItem_Int(hashValue, "Reward");
        stage.lockStage = 1 == GetItem_Int(hashValue, "Lock");
        m_listStage.Add(stage);
    }

    /// <summary>
    /// The world (from 1) that holds the stage; past the last stage, the last world.
    /// </summary>
    public int GetNaviMapID(int nStageIndex)
    {
        return listStage[Mathf.Min(nStageIndex, listStage.Count - 1)].world;
    }

    public int lastWorldMapID
    {
        get { return GetNaviMapID(listStage.Count - 1); }
    }

    public bool IsLastStageOfWorld(int nStageIndex)
    {
        return nStageIndex + 1 >= listStage.Count || listStage[nStageIndex + 1].world != listStage[nStageIndex].world;
    }

    /// <summary>
    /// The stage's prize in the RewardLevel table: its count (0 for none) and item type.
    /// </summary>
    public int GetReward(int nStageID, out PItemManager.E_TYPE type)
    {
        if (null == m_hashReward)
        {
            m_hashReward = new Dictionary<int, KeyValuePair<PItemManager.E_TYPE, int>>();
            GCSVParser csv = new GCSVParser();
            csv.SetCallback(hashValue => m_hashReward[csv.GetItem_Int(hashValue, "Level")] = new KeyValuePair<PItemManager.E_TYPE, int>(
                PItemManager.GetTypeByPrefabName(csv.GetItem_Str(hashValue, "Prefab")), csv.GetItem_Int(hashValue, "Qty")));
            csv.Parse(Resources.Load<TextAsset>("Csv/RewardLevel").text);
        }

        KeyValuePair<PItemManager.E_TYPE, int> reward;
        bool found = m_hashReward.TryGetValue(nStageID, out reward);
        type = found ? reward.Key : PItemManager.E_TYPE.Total;
        return found ? reward.Value : 0;
    }
}
