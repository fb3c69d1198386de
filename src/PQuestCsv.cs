using System.Collections.Generic;

/// <summary>
/// The quest table (one file per language, chosen by PCsvManager): what each quest counts, by the
/// category and key that PQuestManager.AddCount names.
/// </summary>
public class PQuestCsv : GCSVParser
{
    private class S_Quest
    {
        public int seq;
        public string category;
        public string key;
    }

    private List<S_Quest> list = new List<S_Quest>();

    public PQuestCsv()
    {
        SetCallback(OnCallback);
    }

    public void OnCallback(Dictionary<string, string> hashValue)
    {
        S_Quest csv = new S_Quest();
        csv.seq         = GetItem_Int(hashValue, "Seq");
        csv.category    = GetItem_Str(hashValue, "Category");
        csv.key         = GetItem_Str(hashValue, "Key");

        list.Add(csv);
    }

    /// <summary>
    /// The seqs of the quests that count this category and key.
    /// </summary>
    public List<int> GetSeqs(string category, string key)
    {
        List<int> result = new List<int>();
        for (int i = 0; i < list.Count; i++) {
            if (category == list[i].category && key == list[i].key) {
                result.Add(list[i].seq);
            }
        }
        return result;
    }
}
