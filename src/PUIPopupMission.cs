/// <summary>
/// Play-scene mission popup, shown before play. Declared; its behaviour comes with the play issue.
/// </summary>
public class PUIPopupMission : PUIBase
{
    public void Create() { throw new System.NotImplementedException("PUIPopupMission.Create"); }
}
