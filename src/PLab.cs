/// <summary>
/// One row of the lab table: the world-map level that opens the node, the success chance in
/// percent, the research time in minutes, the clover price to finish at once, the reward (prefab
/// name and count) and its description in each language.
/// </summary>
public class PLab
{
    public int seq;
    public int lv;
    public float ratio;
    public int min;
    public int clover;
    public int count;
    public string prefab;
    public string desc;
    public string descEn;
    public string descJp;
    public string descCn;
    public string descBr;
    public string descThai;
}
