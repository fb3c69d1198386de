/// <summary>
/// Kind of a dated game event (EventList.Type): reward for clearing levels, or for collecting
/// flowers.
/// </summary>
public enum EType
{
    None,
    LevelClear,
    GetFlower,
}
