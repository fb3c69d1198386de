/// <summary>
/// Lab-node view of a locked node. Declared; its behaviour comes with the lab issue.
/// </summary>
public class PUILabLock : PUIBase
{
    public System.Action cbUnlock { get; set; }

    public void Init(int nBerry) { throw new System.NotImplementedException("PUILabLock.Init"); }
}
