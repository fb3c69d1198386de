/// <summary>
/// One row of the booster table: the booster's name, icon prefab, how many a purchase gives, its
/// berry price and its description in each language.
/// </summary>
public class PBooster
{
    public PItemManager.E_TYPE type;
    public string name;
    public string prefab;
    public int count;
    public int price;
    public string desc;
    public string descEn;
    public string descJp;
    public string descCn;
    public string descBr;
}
