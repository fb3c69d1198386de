/// <summary>
/// One row of the roulette table: the prize, its count, the running total of the odds, the
/// animation trigger that shows it and its name in each language.
/// </summary>
public class PRoulette
{
    public int seq;
    public string desc;
    public int count;
    public float ratio;
    public string ani;
    public string kr;
    public string en;
    public string jp;
    public string cn;
    public string br;
    public string thai;
    public PItemManager.E_TYPE type;
}
