using UnityEngine;

/// <summary>
/// Battle-zone timeline node of a won battle: its message and the reward (icon and count). Its
/// button gives the reward, takes the result off the list and rebuilds the timeline (onMake).
/// Term gives the icon back to the pool.
/// </summary>
public class PUIBattleZoneWin : PUIBase
{
    public UILabel lbMsg;
    public UILabel lbCount;
    public Transform tmIcon;

    int nIndex;
    PBattleZoneStatus status;
    System.Action onMake;
    GameObject goIcon;

    public void Init(int nIndex, PBattleZoneStatus status, System.Action onMake)
    {
        this.nIndex = nIndex;
        this.status = status;
        this.onMake = onMake;

        lbMsg.text = GSingletonMono<PCsvManager>.Inst.csvBattlezoneMsg.GetMsg(status.csvMsgSeq);
        lbCount.text = string.Format("x{0}", status.count);
        goIcon = PItemManager.MakeBoosterIcon(status.type, tmIcon);
    }

    public void Term()
    {
        GSingletonMono<GPoolManager>.Inst.Delete(goIcon);
        goIcon = null;
    }

    // 보상 받기 버튼.
    public void OnReceive()
    {
        GSingletonMono<PItemManager>.Inst.Add(status.type, status.count);
        GSingletonMono<PBattleZoneManager>.Inst.RemoveStatus(nIndex);
        onMake();
    }
}
