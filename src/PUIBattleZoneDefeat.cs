/// <summary>
/// Battle-zone timeline node of a lost battle: its message. Its button takes the result off the
/// list and rebuilds the timeline (onMake).
/// </summary>
public class PUIBattleZoneDefeat : PUIBase
{
    public UILabel lbMsg;

    int nIndex;
    System.Action onMake;

    public void Init(int nIndex, PBattleZoneStatus status, System.Action onMake)
    {
        this.nIndex = nIndex;
        this.onMake = onMake;

        lbMsg.text = GSingletonMono<PCsvManager>.Inst.csvBattlezoneMsg.GetMsg(status.csvMsgSeq);
    }

    // 확인 버튼.
    public void OnConfirm()
    {
        GSingletonMono<PBattleZoneManager>.Inst.RemoveStatus(nIndex);
        onMake();
    }
}
