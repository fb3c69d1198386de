using System.Collections.Generic;

/// <summary>
/// The quest table (one file per language, chosen by PCsvManager): what each quest counts, by the
/// category and key that PQuestManager.AddCount names, how many it takes, its reward and its text.
/// </summary>
public class PQuestCsv : GCSVParser
{
    public class S_Quest
    {
        public int seq;
        public string category;
        public string key;
        public int count;
        public PItemManager.E_TYPE itemType;
        public int itemCount;
        public string desc;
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
        csv.count       = GetItem_Int(hashValue, "Count");
        csv.itemType    = PItemManager.GetTypeByPrefabName(GetItem_Str(hashValue, "Prefab"));
        csv.itemCount   = GetItem_Int(hashValue, "Qty");
        csv.desc        = GetItem_Str(hashValue, "Desc");

        list.Add(csv);
    }

    public int count
    {
        get { return list.Count; }
    }

    public S_Quest GetAt(int idx)
    {
        return list[idx];
    }

    public S_Quest Get(int seq)
    {
        for (int i = 0; i < list.Count; i++) {
            if (seq == list[i].seq) {
                return list[i];
            }
        }
        return null;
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
