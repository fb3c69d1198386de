/// <summary>
/// Play-scene random skill. Declared with the members the play scene calls; its behaviour comes
/// with the play issue.
/// </summary>
public class PRandomSkillManager : GSingletonMono<PRandomSkillManager>
{
    public bool wait { get; set; }

    public void Init() { throw new System.NotImplementedException("PRandomSkillManager.Init"); }
    public void Reset() { throw new System.NotImplementedException("PRandomSkillManager.Reset"); }
    public void OnMatched() { throw new System.NotImplementedException("PRandomSkillManager.OnMatched"); }
    public void Release() { throw new System.NotImplementedException("PRandomSkillManager.Release"); }
}
