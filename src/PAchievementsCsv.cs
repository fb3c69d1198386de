using System;
using System.Collections.Generic;

/// <summary>
/// The achievement table: the game-services id of each achievement and what it counts.
/// </summary>
public class PAchievementsCsv : GCSVParser
{
    public enum E_TYPE
    {
        Lap,        // 연구소 완료 횟수
    }

    private List<KeyValuePair<E_TYPE, string>> list = new List<KeyValuePair<E_TYPE, string>>();

    public PAchievementsCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        E_TYPE eType;
        if (Enum.TryParse(GetItem_Str(hashValue, "Type"), out eType))
            list.Add(new KeyValuePair<E_TYPE, string>(eType, GetItem_Str(hashValue, "GlobalID")));
    }

    /// <summary>
    /// The ids of the achievements that count this kind of progress.
    /// </summary>
    public List<string> GetGlobalIDs(E_TYPE eType)
    {
        List<string> result = new List<string>();
        for (int i = 0; i < list.Count; i++) {
            if (eType == list[i].Key) {
                result.Add(list[i].Value);
            }
        }
        return result;
    }
}
