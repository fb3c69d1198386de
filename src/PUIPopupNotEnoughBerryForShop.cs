/// <summary>
/// Play-scene popup. Declared; its behaviour comes with the play issue.
/// </summary>
public class PUIPopupNotEnoughBerryForShop : PUIBase
{
    public void Init(int nHave, int nNeed) { throw new System.NotImplementedException("PUIPopupNotEnoughBerryForShop.Init"); }
}
