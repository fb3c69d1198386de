/*
 * Builds a weighted prize table from CSV rows and picks one prize at random by those weights.
 */
using UnityEngine;
using System.Collections.Generic;

public class PRouletteCsv : GCSVParser 
{
    private float accRatio;
    private int seq;
    private List<PRoulette> list = new List<PRoulette>();
    public PRouletteCsv()
    {
        seq = 0;
        SetCallback(OnCallback);
    }
    
    public void OnCallback(Dictionary<string, string> hashValue) 
    {
        PRoulette csv = new PRoulette();
        csv.seq     = seq;
        csv.desc    = GetItem_Str(hashValue, "Goods");
        csv.count   = GetItem_Int(hashValue, "Qty");        
        float ratio = GetItem_Float(hashValue, "Prob");
        // Ratios become running totals: Prob values 20, 30 and 50 are stored as 20, 50 and 100.
        accRatio    += ratio;
        csv.ratio   = accRatio;
        csv.ani     = GetItem_Str(hashValue, "Ani");

        csv.kr      = GetItem_Str(hashValue, "KR");
        csv.en      = GetItem_Str(hashValue, "EN");
        csv.jp      = GetItem_Str(hashValue, "JP");
        csv.cn      = GetItem_Str(hashValue, "CN");
        csv.br      = GetItem_Str(hashValue, "BR");
        csv.thai    = GetItem_Str(hashValue, "THAI");

        csv.type    = PItemManager.GetTypeByName(csv.desc);

        list.Add(csv);
    }

    public PRoulette GetRandom()
    {
        // The float overload of Random.Range includes both ends, so rnd falls between 0 and 100.
        float rnd = Random.Range(0f, 100f);

        for (int i = 0; i < list.Count; i++) {
            // The first entry whose running total reaches rnd wins, so rnd 35 picks the second
            // entry above. If every total is below rnd, entry 0 is returned, and an empty list
            // throws.
            if (rnd <= list[i].ratio) {
                return list[i];
            }
        }
        return list[0];
    }

}
