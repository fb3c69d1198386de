/// <summary>
/// Mission kind of a level (PMapData.missionType). The first value means no mission.
/// </summary>
public enum EMission
{
    None,
}
