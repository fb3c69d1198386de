using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle-zone reward table: a won battle gives one row drawn at random.
/// </summary>
public class PBattleZoneCsv : GCSVParser
{
    private List<PBattleZone> list = new List<PBattleZone>();

    public PBattleZoneCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        PBattleZone csv = new PBattleZone();
        csv.type  = PItemManager.GetTypeByPrefabName(GetItem_Str(hashValue, "Prefab"));
        csv.count = GetItem_Int(hashValue, "Qty");

        list.Add(csv);
    }

    public PBattleZone GetRandom()
    {
        return list[Random.Range(0, list.Count)];
    }
}
