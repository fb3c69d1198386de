/// <summary>
/// One row of the daily-gift table: the item and count, how long the free gift waits (minutes), the
/// clover price to take it at once and its description in each language.
/// </summary>
public class PDailyGift
{
    public int seq;
    public PItemManager.E_TYPE itemType;
    public int count;
    public int remainTime;
    public int clover;
    public string desc;
    public string descEn;
    public string descJp;
    public string descCn;
    public string descBr;
    public string descThai;
}
