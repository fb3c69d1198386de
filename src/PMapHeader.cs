/// <summary>
/// A level's header: target score, the star step (a percentage of the target score for each star)
/// and whether it opens with a tutorial.
/// </summary>
public class PMapHeader
{
    public int score;
    public int step;
    public bool tutorial;
}
