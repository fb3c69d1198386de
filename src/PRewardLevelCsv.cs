using System.Collections.Generic;

/// <summary>
/// The reward-level table: the world-map levels that carry a reward and what each gives.
/// </summary>
public class PRewardLevelCsv : GCSVParser
{
    private class S_Reward
    {
        public int level;
        public PItemManager.E_TYPE type;
        public int count;
    }

    private List<S_Reward> list = new List<S_Reward>();

    public PRewardLevelCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Reward csv = new S_Reward();
        csv.level = GetItem_Int(hashValue, "Level");
        csv.type  = PItemManager.GetTypeByPrefabName(GetItem_Str(hashValue, "Prefab"));
        csv.count = GetItem_Int(hashValue, "Qty");

        list.Add(csv);
    }
}
