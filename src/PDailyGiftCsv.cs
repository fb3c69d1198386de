using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The daily-gift table: each day's gift is a row drawn at random, found again later by its seq.
/// </summary>
public class PDailyGiftCsv : GCSVParser
{
    private List<PDailyGift> list = new List<PDailyGift>();

    public PDailyGiftCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        PDailyGift csv = new PDailyGift();
        csv.seq        = GetItem_Int(hashValue, "Seq");
        csv.itemType   = PItemManager.GetTypeByPrefabName(GetItem_Str(hashValue, "Prefab"));
        csv.count      = GetItem_Int(hashValue, "Qty");
        csv.remainTime = GetItem_Int(hashValue, "Min");
        csv.clover     = GetItem_Int(hashValue, "Clover");
        csv.desc       = GetItem_Str(hashValue, "KR");
        csv.descEn     = GetItem_Str(hashValue, "EN");
        csv.descJp     = GetItem_Str(hashValue, "JP");
        csv.descCn     = GetItem_Str(hashValue, "CN");
        csv.descBr     = GetItem_Str(hashValue, "BR");
        csv.descThai   = GetItem_Str(hashValue, "THAI");

        list.Add(csv);
    }

    /// <summary>
    /// Any row, each as likely; null when the table is empty.
    /// </summary>
    public PDailyGift GetRandom()
    {
        if (0 == list.Count)
            return null;

        return list[Random.Range(0, list.Count)];
    }

    public PDailyGift Get(int seq)
    {
        for (int i = 0; i < list.Count; i++) {
            if (seq == list[i].seq) {
                return list[i];
            }
        }
        return null;
    }
}
