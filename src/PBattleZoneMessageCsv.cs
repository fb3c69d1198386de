using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle-zone message table: rows marked for a won or a lost battle, with the text in each
/// language.
/// </summary>
public class PBattleZoneMessageCsv : GCSVParser
{
    private List<int> listWin = new List<int>();
    private List<int> listLose = new List<int>();

    public PBattleZoneMessageCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        int seq = GetItem_Int(hashValue, "Seq");
        if (GValueParse.BoolParse(GetItem_Str(hashValue, "Win")))
            listWin.Add(seq);
        else
            listLose.Add(seq);
    }

    /// <summary>
    /// The seq of a random message for a won or a lost battle; 0 when the table has none.
    /// </summary>
    public int GetRandomMsgSeq(bool isWin)
    {
        List<int> list = isWin ? listWin : listLose;
        if (0 == list.Count)
            return 0;

        return list[Random.Range(0, list.Count)];
    }
}
