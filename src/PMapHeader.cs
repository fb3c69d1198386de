/// <summary>
/// A level's header: target score, the star steps and whether it opens with a tutorial.
/// </summary>
public class PMapHeader
{
    public int score;
    public int step;
    public bool tutorial;
}
