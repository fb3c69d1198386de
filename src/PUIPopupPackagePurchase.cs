/// <summary>
/// Play-scene popup. Declared; its behaviour comes with the play issue.
/// </summary>
public class PUIPopupPackagePurchase : PUIBase
{
    public void Init(int nPackage, int nPrice) { throw new System.NotImplementedException("PUIPopupPackagePurchase.Init"); }
}
