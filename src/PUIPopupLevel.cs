/// <summary>
/// World-map level popup. Declared; its behaviour comes with the world-map issue.
/// </summary>
public class PUIPopupLevel : PUIBase
{
    public void Init(int nStageID, int nStageIndex, bool IsReward) { throw new System.NotImplementedException("PUIPopupLevel.Init"); }
}
