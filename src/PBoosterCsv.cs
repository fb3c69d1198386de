/*
 * Builds the booster table from CSV rows: the constructor hands OnCallback to the GCSVParser base,
 * each row given to it becomes a PBooster appended to the list, and Get looks rows up by item
 * type.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The booster table: one row per booster, found by its item type.
/// </summary>
public class PBoosterCsv : GCSVParser
{
    private List<PBooster> list = new List<PBooster>();

    public PBoosterCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        PBooster csv = new PBooster();
        csv.prefab = GetItem_Str(hashValue, "Prefab");
        // The type is derived from the prefab name, so Prefab has to be read before this line.
        csv.type   = PItemManager.GetTypeByPrefabName(csv.prefab);
        csv.name   = GetItem_Str(hashValue, "Name");
        csv.count  = GetItem_Int(hashValue, "Qty");
        csv.price  = GetItem_Int(hashValue, "Price");
        csv.desc   = GetItem_Str(hashValue, "KR");
        csv.descEn = GetItem_Str(hashValue, "EN");
        csv.descJp = GetItem_Str(hashValue, "JP");
        csv.descCn = GetItem_Str(hashValue, "CN");
        csv.descBr = GetItem_Str(hashValue, "BR");

        list.Add(csv);
    }

    public PBooster Get(PItemManager.E_TYPE eType)
    {
        // Linear scan: with two rows of one type the earlier row wins, and no match logs an error
        // and returns null.
        for (int i = 0; i < list.Count; i++) {
            if (eType == list[i].type) {
                return list[i];
            }
        }
        Debug.LogError("PBoosterCsv:Get no booster " + eType);
        return null;
    }
}
