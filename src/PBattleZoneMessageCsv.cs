using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The battle-zone message table: rows marked for a won or a lost battle, with the text in each
/// language; GetMsg gives a row's text in the game's language.
/// </summary>
public class PBattleZoneMessageCsv : GCSVParser
{
    private List<int> listWin = new List<int>();
    private List<int> listLose = new List<int>();
    private Dictionary<int, Dictionary<string, string>> hashRow = new Dictionary<int, Dictionary<string, string>>();

    public PBattleZoneMessageCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        int seq = GetItem_Int(hashValue, "Seq");
        hashRow[seq] = hashValue;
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

    /// <summary>
    /// The text of message seq in the game's language (English when the language has no column);
    /// empty for an unknown seq.
    /// </summary>
    public string GetMsg(int seq)
    {
        Dictionary<string, string> row;
        if (false == hashRow.TryGetValue(seq, out row))
            return string.Empty;

        switch (Localization.language)
        {
            case "Korean": return GetItem_Str(row, "KR");
            case "Japanese": return GetItem_Str(row, "JP");
            case "Chinese": return GetItem_Str(row, "CN");
            case "Portuguese": return GetItem_Str(row, "BR");
            case "Thai": return GetItem_Str(row, "THAI");
            default: return GetItem_Str(row, "EN");
        }
    }
}
