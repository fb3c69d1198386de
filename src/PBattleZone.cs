/// <summary>
/// One row of the battle-zone reward table: the item a won battle gives and its count.
/// </summary>
public class PBattleZone
{
    public PItemManager.E_TYPE type;
    public int count;
}
