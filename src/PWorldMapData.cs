/// <summary>
/// World-map layout data. Declared; it comes with the world-map issue.
/// </summary>
public class PWorldMapData
{
    public int GetNaviMapID(int nStageIndex) { throw new System.NotImplementedException("PWorldMapData.GetNaviMapID"); }
}
