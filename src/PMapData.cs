using System.Collections.Generic;

/// <summary>
/// One level's data, read from its text file in Resources/Level (see Load for the format).
/// </summary>
public class PMapData
{
    /// <summary>
    /// Piece kinds on the board; (int) of a value is handed to effects (71..74 are the specials a
    /// bonus block or a unicorn change turns a pet into), and TOTAL means none.
    /// </summary>
    public enum E_TYPE
    {
        PET = 1,
        CARROT = 10,
        VACCINE,
        SEED,
        SEED_BOTTLE,
        VIRUS_BOTTLE,
        VIRUS,          // an infected pet
        ZOMBIE,
        BOMB,           // a pet with a turn counter
        MOVING,         // walks a cell along its row each turn
        ARROW,          // an arrow pet: runs across its row when matched
        Special_Horz = 71,
        Special_Vert = 72,
        Special_Bomb = 73,
        Special_Unicorn = 74,
        TOTAL,
    }

    public int score;
    public int[] step;
    public int limit;
    public EMission[] missionType = new EMission[3];
    public int[] missionCnt = new int[3];
    public int width;
    public int height;
    public int petCount;
    public PMapHeader header = new PMapHeader();
    /// <summary>
    /// The cells by row from the top, one code a cell: "x" no slot, "." a random pet, "1".."6" a pet
    /// of that colour, "H"/"V"/"B" a rocket or bomb and "U" a unicorn followed by its colour; "C" a
    /// carrot, "I" a vaccine, "S" a seed, "O" a seed bottle, "Q" a virus bottle, "M" a moving object,
    /// "Z" a zombie followed by its hits, "T" a bomb followed by its turns, and "A" an arrow pet and "D"
    /// an infected pet, each of a random colour.
    /// </summary>
    public string[][] cells;

    /// <summary>
    /// Reads "key=value" lines (width, height, limit, score, step, pets, tutorial 0/1, and up to three
    /// "mission=EMission,count"), then one line of space-separated cell codes a row. "#" starts a
    /// comment line.
    /// </summary>
    public static PMapData Load(string strText)
    {
        PMapData map = new PMapData();
        List<string[]> listRow = new List<string[]>();
        int nMission = 0;
        foreach (string strLine in strText.Split('\n'))
        {
            string line = strLine.Trim();
            if (0 == line.Length || line.StartsWith("#")) { continue; }
            int nEqual = line.IndexOf('=');
            if (0 > nEqual)
            {
                listRow.Add(line.Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries));
                continue;
            }
            string value = line.Substring(nEqual + 1).Trim();
            switch (line.Substring(0, nEqual).Trim())
            {
                case "width": map.width = int.Parse(value); break;
                case "height": map.height = int.Parse(value); break;
                case "limit": map.limit = int.Parse(value); break;
                case "score": map.header.score = int.Parse(value); break;
                case "step": map.header.step = int.Parse(value); break;
                case "pets": map.petCount = int.Parse(value); break;
                case "tutorial": map.header.tutorial = "1" == value; break;
                case "mission":
                    string[] mission = value.Split(',');
                    map.missionType[nMission] = (EMission)System.Enum.Parse(typeof(EMission), mission[0].Trim());
                    map.missionCnt[nMission] = int.Parse(mission[1]);
                    nMission++;
                    break;
            }
        }
        map.cells = listRow.ToArray();
        map.score = map.header.score;
        map.step = new int[] { map.header.step, map.header.step * 2, map.header.step * 3 };
        return map;
    }
}
