/// <summary>
/// Play-scene mission HUD. Declared with the members the play scene calls; its behaviour comes with
/// the play issue.
/// </summary>
public class PHudMission : PUIBase
{
    public void Init() { throw new System.NotImplementedException("PHudMission.Init"); }
    public void Complete(int nMission, int nRemain) { throw new System.NotImplementedException("PHudMission.Complete"); }
    public void Destory() { throw new System.NotImplementedException("PHudMission.Destory"); }
}
