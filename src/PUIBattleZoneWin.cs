/// <summary>
/// Battle-zone timeline node. Declared; its behaviour comes with the battle-zone issue.
/// </summary>
public class PUIBattleZoneWin : PUIBase
{
    public void Init(int nIndex, PBattleZoneStatus status, System.Action onMake) { throw new System.NotImplementedException("PUIBattleZoneWin.Init"); }

    public void Term() { throw new System.NotImplementedException("PUIBattleZoneWin.Term"); }
}
