/// <summary>
/// Lab-node view of research under way. Declared; its behaviour comes with the lab issue.
/// </summary>
public class PUILabPending : PUIBase
{
    public System.Action cbGetNow { get; set; }
    public System.Action cbPendingTimeout { get; set; }

    public void Init(string desc, int nSeconds, int nClover) { throw new System.NotImplementedException("PUILabPending.Init"); }
    public void UpdateTime(int nSeconds) { throw new System.NotImplementedException("PUILabPending.UpdateTime"); }
    public void Reset() { throw new System.NotImplementedException("PUILabPending.Reset"); }
}
