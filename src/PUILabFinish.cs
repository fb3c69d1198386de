/// <summary>
/// Lab-node view of finished research. Declared; its behaviour comes with the lab issue.
/// </summary>
public class PUILabFinish : PUIBase
{
    public System.Action cbReceive { get; set; }

    public void Init(string desc) { throw new System.NotImplementedException("PUILabFinish.Init"); }
}
