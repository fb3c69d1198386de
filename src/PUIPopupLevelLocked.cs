/// <summary>
/// World-map popup for a locked level. Declared; its behaviour comes with the world-map issue.
/// </summary>
public class PUIPopupLevelLocked : PUIBase
{
    public void Init(int nStageID) { throw new System.NotImplementedException("PUIPopupLevelLocked.Init"); }
}
