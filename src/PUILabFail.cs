/// <summary>
/// Lab-node view of failed research. Declared; its behaviour comes with the lab issue.
/// </summary>
public class PUILabFail : PUIBase
{
    public System.Action cbRetry { get; set; }

    public void Init(string desc) { throw new System.NotImplementedException("PUILabFail.Init"); }
}
