/// <summary>
/// Battle-zone activity gauge. Declared; its behaviour comes with the battle-zone issue.
/// </summary>
public class PUIBattleZoneActivity : PUIBase
{
    public void SetValue(int nActivity) { throw new System.NotImplementedException("PUIBattleZoneActivity.SetValue"); }
}
