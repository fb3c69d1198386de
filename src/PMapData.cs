/// <summary>
/// One level's data. Declared for the board; it is read from the level maps with the play issue.
/// </summary>
public class PMapData
{
    /// <summary>
    /// Piece kinds on the board; (int) of a value is handed to effects, and TOTAL means none.
    /// </summary>
    public enum E_TYPE
    {
        CARROT,
        VACCINE,
        SEED,
        SEED_BOTTLE,
        VIRUS_BOTTLE,
        Special_Horz,
        Special_Vert,
        Special_Bomb,
        Special_Unicorn,
        TOTAL,
    }

    public int score;
    public int[] step;
    public int limit;
    public EMission[] missionType;
    public int[] missionCnt;
    public int width;
    public int height;
    public int petCount;
    public PMapHeader header;
}
