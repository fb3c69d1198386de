using UnityEngine;

/// <summary>
/// The map's notice that new lab nodes have opened (PLabManager shows it on entering the map when
/// StartNewNodes starts any); it closes like the other notices.
/// </summary>
public class PUIPopupNotification : PUIBase
{
    public UILabel lbMsg;

    public override void OnEnable()
    {
        base.OnEnable();
        lbMsg.text = Localization.Get("PopLab_newnode");
        GSingletonMono<PEscapeManager>.Inst.Push(gameObject, "OnClose");
    }

    void OnDisable()
    {
        GSingletonMono<PEscapeManager>.Inst.Pop(gameObject);
    }

    public void OnClose()
    {
        gameObject.SetActive(false);
    }
}
