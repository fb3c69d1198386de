/// <summary>
/// Lab-node view of research under way: the reward, the time left (mm:ss) and the clover price
/// to finish now; its button asks first, then calls cbGetNow. cbPendingTimeout is called once
/// when the time left reaches zero.
/// </summary>
public class PUILabPending : PUIBase
{
    public UILabel lbDesc;
    public UILabel lbTime;
    public UILabel lbClover;

    public System.Action cbGetNow { get; set; }
    public System.Action cbPendingTimeout { get; set; }

    string desc;
    int nTotalSeconds;
    bool timeout;

    public void Init(string desc, int nSeconds, int nClover)
    {
        this.desc = desc;
        nTotalSeconds = nSeconds;
        lbDesc.text = desc;
        lbClover.text = nClover.ToString();
        Reset();
    }

    public void UpdateTime(int nSeconds)
    {
        lbTime.text = string.Format("{0:00}:{1:00}", nSeconds / 60, nSeconds % 60);
        if (0 < nSeconds)
        {
            timeout = false;
            return;
        }
        if (timeout) return;

        timeout = true;
        if (null != cbPendingTimeout) cbPendingTimeout();
    }

    // 연구 시간이 다시 시작됨.
    public void Reset()
    {
        UpdateTime(nTotalSeconds);
    }

    // 바로 받기 버튼.
    public void OnGetNow()
    {
        PUIPopupLabCloverConfirm popup = GSingletonMono<PWorldMapUIManager>.Inst.uiPopupLabCloverConfirm;
        popup.Init(desc);
        popup.cbYes = cbGetNow;
        popup.gameObject.SetActive(true);
    }
}
