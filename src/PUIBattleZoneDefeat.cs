/// <summary>
/// Battle-zone timeline node. Declared; its behaviour comes with the battle-zone issue.
/// </summary>
public class PUIBattleZoneDefeat : PUIBase
{
    public void Init(int nIndex, PBattleZoneStatus status, System.Action onMake) { throw new System.NotImplementedException("PUIBattleZoneDefeat.Init"); }

}
