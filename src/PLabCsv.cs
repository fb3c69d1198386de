/*
 * Builds the lab table from CSV rows: the constructor registers OnCallback with the GCSVParser
 * base, and each row passed to it becomes a PLab added to the list in arrival order.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lab table: one row per lab node, seq 0 up to PConfig.LAB_NODE_COUNT - 1.
/// </summary>
public class PLabCsv : GCSVParser
{
    private List<PLab> list = new List<PLab>();

    public PLabCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        PLab csv = new PLab();
        csv.seq      = GetItem_Int(hashValue, "Seq");
        csv.lv       = GetItem_Int(hashValue, "Lv");
        // Prob is read as a float percentage, unlike the other numeric columns, which are ints.
        csv.ratio    = GetItem_Float(hashValue, "Prob");
        csv.min      = GetItem_Int(hashValue, "Min");
        csv.clover   = GetItem_Int(hashValue, "Clover");
        csv.count    = GetItem_Int(hashValue, "Qty");
        csv.prefab   = GetItem_Str(hashValue, "Prefab");
        csv.desc     = GetItem_Str(hashValue, "KR");
        csv.descEn   = GetItem_Str(hashValue, "EN");
        csv.descJp   = GetItem_Str(hashValue, "JP");
        csv.descCn   = GetItem_Str(hashValue, "CN");
        csv.descBr   = GetItem_Str(hashValue, "BR");
        csv.descThai = GetItem_Str(hashValue, "THAI");

        list.Add(csv);
    }

    /// <summary>
    /// The row with that seq, or null.
    /// </summary>
    public PLab Get(int seq)
    {
        // Matches on the seq field, not the list index, so rows may arrive in any order; the first
        // match wins and a miss logs an error before returning null.
        for (int i = 0; i < list.Count; i++) {
            if (seq == list[i].seq) {
                return list[i];
            }
        }
        Debug.LogError("PLabCsv:Get no seq " + seq);
        return null;
    }
}
