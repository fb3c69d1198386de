/// <summary>
/// Lab-node view of a locked node: shows the berry price; its button asks first, then calls
/// cbUnlock.
/// </summary>
public class PUILabLock : PUIBase
{
    public UILabel lbBerry;

    public System.Action cbUnlock { get; set; }

    public void Init(int nBerry)
    {
        lbBerry.text = nBerry.ToString();
    }

    // 해금 버튼.
    public void OnUnlock()
    {
        PUIPopupLabUnlockConfirm popup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupLabUnlockConfirm;
        popup.cbYes = cbUnlock;
        popup.gameObject.SetActive(true);
    }
}
